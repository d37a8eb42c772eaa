using System.Windows;

namespace SmartAudio.Core
{
   /// <summary>
   /// The Additional Gui Settings
   /// </summary>
   /// <remarks>GUI Settings</remarks>
   public class AdditionalGUISettings
   {
      public System.Windows.Style Style { get; set; }
      public System.Windows.Controls.ControlTemplate Template { get; set; }
      public Thickness Margin { get; set; }
      /// <summary>
      /// Margin is a value type that defaults to zero thickness, so whether one was given is
      /// carried separately here.
      /// </summary>
      public bool IsMarginAvailable { get; set; }
   };
}
