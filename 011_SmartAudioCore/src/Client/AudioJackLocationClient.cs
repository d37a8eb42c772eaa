using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;
using System.Linq;
using System.Windows;
using System.Windows.Markup;

// Suppress warning "Member is obsolete (Gets or sets the font style)" in .NET Framework 4.0 components
#pragma warning disable 0618, 0612

namespace SmartAudio.Core.Client
{
   /// <summary>
   /// Jack Location Client
   /// <para>
   /// Describes the Location from the perspective of a user, looking at the back of a PC or on top of the motherboard.
   /// A user can determine the actual color of the wire associated with the jacks through the front panel LED,
   /// or through device specs. RT queries the OS to determine the jack location through the EDID.
   /// </para>
   /// </summary>
   public class AudioJackLocationClient : AudioClient
   {
      /// <summary>
      /// Starts as AL_UNKNOWN, so LocationName shows the unknown label until a location is
      /// assigned.
      /// </summary>
      private CxIOJackLocation _jackLocation = CxIOJackLocation.AL_UNKNOWN;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="audioFactory"></param>
      public AudioJackLocationClient(CxHDAudioFactory audioFactory)
         : base("Audio Jack Location Client", audioFactory)
      {
         IsRootItem = true;
      }

      /// <summary>
      /// Jack Location
      /// </summary>
      public virtual CxIOJackLocation JackLocation
      {
         get
         {
            return _jackLocation;
         }
         // Assigning a location raises no change notification, so a bound LocationName is re-read
         // only when language changes.
         set
         {
            _jackLocation = value;
         }
      }

      /// <summary>
      /// Location name
      /// </summary>
      public virtual string LocationName
      {
         get
         {
            // Resource text is fetched on each read, so the name follows the current language.
            // Values not listed fall back to the unknown label.
            switch (_jackLocation)
            {
               case CxIOJackLocation.AL_BOTTOM: return Localization.Properties.Resources.SA_Bottom;
               case CxIOJackLocation.AL_EXTREMEFRONT: return Localization.Properties.Resources.SA_EAFRONT;
               case CxIOJackLocation.AL_LEFT: return Localization.Properties.Resources.SA_LeftChannel;
               case CxIOJackLocation.AL_REAR: return Localization.Properties.Resources.SA_EAREAR;
               case CxIOJackLocation.AL_RIGHT: return Localization.Properties.Resources.SA_RightChannel;
               case CxIOJackLocation.AL_SPECIAL: return Localization.Properties.Resources.SA_Special;
               case CxIOJackLocation.AL_TOP: return Localization.Properties.Resources.SA_Top;
               case CxIOJackLocation.AL_UNKNOWN: return Localization.Properties.Resources.SA_LBL_Unknown;
               default: return Localization.Properties.Resources.SA_LBL_Unknown;
            }
         }

         // Assignments are ignored; the name is always derived from JackLocation.
         set
         {
         }
      }

       /// <summary>
       /// Determines whether information label is shown
       /// </summary>
      public virtual bool IsShowLocationInformationLabel
      {
         // Defaults for derived clients to override. A null style here means the default look is
         // kept.
         get { return true; }
      }

      /// <summary>
      /// Gets gGUI specific style for location image
      /// </summary>
      public virtual System.Windows.Style JackLocationImageStyle
      {
         get { return null; }
      }

      /// <summary>
      /// Specifies whether location image is shown
      /// </summary>
      public virtual bool IsShowJackLocationImage
      {
         get { return true; }
      }

      /// <summary>
      /// Gets gGUI specific style for location header
      /// </summary>
      public virtual System.Windows.Style JackLocationHeaderStyle
      {
         get { return null; }
      }

      /// <summary>
      /// Is called by Model when language has been changed.
      /// Implement this method control need to react on language change.
      /// </summary>
      /// <param name="reserved"></param>
      /// <returns></returns>
      public override bool OnLanguageChanged(object reserved)
      {
         // A language change alters the resource text, so LocationName is announced before the
         // base handling.
         FirePropertyChanged("LocationName");
         return base.OnLanguageChanged(reserved);
      }
   }
}
