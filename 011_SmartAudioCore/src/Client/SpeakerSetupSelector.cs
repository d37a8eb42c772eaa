using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;
using SmartAudio.Localization;
using SmartAudio.Localization.Properties;
using System;
using System.Linq;

namespace SmartAudio.Core.Client
{
   /// <summary>
   /// Used to configure speaker settings
   /// </summary>
   /// <remarks>Speaker settings</remarks>
   public class SpeakerSetupSelector : ItemSelector<string, CxSpeakerConfigType>
   {
      private SpeakerSetupClient _speakerSetupCLient;

      /// <summary>
      /// The constructor.
      /// <para>Adds the speaker configurations available.</para>
      /// </summary>
      /// <param name="clientManager"></param>
      /// <param name="speakerSetupClient"></param>
      public SpeakerSetupSelector(SmartAudio.Core.Interfaces.IClientManager clientManager, SpeakerSetupClient speakerSetupClient)
         : base("SpeakerSetupSelector", clientManager.AudioFactory)
      {
         // Stereo is the only configuration offered.
         AddItem(Resources.SA_Stereo, CxSpeakerConfigType.CxSpeakerConfigType_Stereo);
         _speakerSetupCLient = speakerSetupClient;
      }

      /// <summary>
      /// Get/Set the SelectedItem
      /// <para>
      /// Assigns the speaker configuration selected by user to speaker setup client
      /// </para>
      /// <para>
      /// SpeakerSetupClient->SpeakerConfiguration:get returns Speaker configuration, 
      /// value of which is obtained from pnpx endpoint properties directly
      /// </para>
      /// </summary>
      public override string SelectedItem
      {
         get
         {
            return base.SelectedItem;
         }
         set
         {
            // A null selection is ignored without notification.
            if (value != null)
            {
               try
               {
                  // The display text is mapped back to a configuration. If that fails, the error
                  // is logged and no change is announced. The getter reads base.SelectedItem,
                  // which this setter does not assign.
                  _speakerSetupCLient.SpeakerConfiguration = LookupValueInMap(value);
                  FirePropertyChanged("SelectedItem");
               }
               catch(Exception ex)
               {
                  SmartAudioLog.Log("SpeakerSetupSelector::SelectedItem:set", Severity.FATALERROR, ex);
               }
            }
         }
      }

      /// <summary>
      /// Determines whether speaker configuration is enabled
      /// </summary>
      public bool IsEndPointEnabled
      {
         get
         {
            // Queried from the client on every read; changes raise no notification.
            return _speakerSetupCLient.IsEndPointEnabled();
         }
      }
   }
}
