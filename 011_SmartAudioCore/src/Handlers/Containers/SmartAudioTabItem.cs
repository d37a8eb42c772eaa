/*
 * A tab item that is its own DataContext, takes its header text from an attached audio client, and
 * refreshes that header whenever the client raises its language-change event. It keeps two
 * read-only dependency properties, IsPressed and IsKeyboardInitiatedFocusChange. Mouse and focus
 * handlers set them, and the lost-focus handler clears them, so templates can style those states.
 * After the template is applied, it restyles the template part "_headerImage" when the tab content
 * supplies a style. ActivateHandler passes activation to a parent that implements
 * IActivateControl, and when the parent is a TabControl it selects this tab and activates the
 * TabControl's own parent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SmartAudio.Core.Handlers.Containers
{
   //--------------------------------------------------------------------------------------------------------------------------------
   /// <summary>
   /// SmartAudioTabItem inherits from System.Windows.Controls.TabItem Framework element
   /// <para>
   /// SmartAudioTabItem as inherits from FrameworkElement Tab used for within Handler.
   ///  All the attributes given to the SmartAudioTabItem in Handler's xaml,
   ///  is created and displayed when the handler is called by SmartAudio.
   /// </para>
   /// </summary>
   public class SmartAudioTabItem : TabItem, SmartAudio.Core.Interfaces.IActivateControl
   {
      public SmartAudio.Core.Client.AudioClient _audioClient;
      public SmartAudioTabItem()
      {
         // Bindings in the template with no explicit source resolve against this item's own
         // properties, such as IsFirstTab and IsPressed.
         DataContext = this;
         IsFirstTab = false;

         IsPressed = false;
         IsKeyboardInitiatedFocusChange = false;
         // Lost focus is handled through the event rather than an override, and it resets both
         // state flags to false.
         LostFocus += new RoutedEventHandler(OnLostFocus);
      }

      public override void OnApplyTemplate()
      {
         base.OnApplyTemplate();

         // Applies style to tab image, if not default style already set
         SmartAudio.Core.Interfaces.ITabSettings tabSettings = Content as SmartAudio.Core.Interfaces.ITabSettings;

         // The template's default image style stays in place unless the content implements
         // ITabSettings and returns a non-null TabImageStyle.
         if ((tabSettings != null) && (tabSettings.TabImageStyle != null))
         {
            Image headerImage = Template.FindName("_headerImage", this) as Image;

            if (headerImage != null)
            {
               headerImage.Style = tabSettings.TabImageStyle;
            }
         }
      }

      /// <summary>
      /// Compares names case-insensitively by upper-casing both sides, and parses the value of the
      /// first matching setter. For example, a setter for Width with value "24" returns 24.0, and
      /// no match returns defaultSize. A value that is not numeric makes double.Parse throw.
      /// </summary>
      private double GetFromStyle(Style style, string property, double defaultSize)
      {
         foreach (Setter setter in style.Setters)
         {
            if (setter.Property.ToString().ToUpper() == property.ToUpper())
            {
               return double.Parse(setter.Value.ToString());
            }
         }
         return defaultSize;
      }

      ~SmartAudioTabItem()
      {
         // When an attached client still exists at finalization, this handler is detached from its
         // language-change event.
         if (_audioClient != null)
         {
            _audioClient.OnLanguageChangedHandler -= _audioClient_OnLanguageChangedHandler;
         }
      }

      public SmartAudio.Core.Client.AudioClient AudioClient
      {
         get
         {
            return _audioClient;
         }
         set
         {
            _audioClient = value;
            // The header is copied at once, so the tab shows text before any language change.
            // Assigning null leaves the current Header as it is.
            if (_audioClient != null)
            {

               _audioClient.OnLanguageChangedHandler += _audioClient_OnLanguageChangedHandler;
               Header = _audioClient.HeaderText;
            }
         }
      }

      private void _audioClient_OnLanguageChangedHandler(object reserved)
      {
         Header = _audioClient.HeaderText;
      }

      public bool IsFirstTab { get; set; }

      /// <summary>
      /// The key stays private, so only this class can write the value, while outside code reads it
      /// through IsPressedProperty. The default is false.
      /// </summary>
      private static readonly DependencyPropertyKey IsPressedPropertyKey = DependencyProperty.RegisterReadOnly(
         "IsPressed", typeof(bool), typeof(SmartAudioTabItem), new FrameworkPropertyMetadata(false)
         );

      public static readonly DependencyProperty IsPressedProperty = IsPressedPropertyKey.DependencyProperty;

      public bool IsPressed
      {
         get { return (bool)GetValue(IsPressedProperty); }
         private set { SetValue(IsPressedPropertyKey, value); }
      }

      private static readonly DependencyPropertyKey IsKeyboardInitiatedFocusChangePropertyKey = DependencyProperty.RegisterReadOnly(
         "IsKeyboardInitiatedFocusChange", typeof(bool), typeof(SmartAudioTabItem), new FrameworkPropertyMetadata(false)
         );

      public static readonly DependencyProperty IsKeyboardInitiatedFocusChangeProperty = IsKeyboardInitiatedFocusChangePropertyKey.DependencyProperty;

      public bool IsKeyboardInitiatedFocusChange
      {
         get { return (bool)GetValue(IsKeyboardInitiatedFocusChangeProperty); }
         private set { SetValue(IsKeyboardInitiatedFocusChangePropertyKey, value); }
      }

      protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
      {
         // A click routed up from an element inside the tab has a different Source, so it does not
         // mark the tab as pressed.
         if (e.Source == this)
         {
            IsPressed = true;
         }

         base.OnMouseLeftButtonDown(e);
      }

      protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
      {
         // The release clears the flag whatever its source, so a press never stays set once the
         // button is up.
         IsPressed = false;

         base.OnMouseLeftButtonUp(e);
      }

      protected void OnLostFocus(object sender, EventArgs e)
      {
         IsPressed = false;
         IsKeyboardInitiatedFocusChange = false;
      }

      protected override void OnGotFocus(RoutedEventArgs e)
      {
         // Takes the shared flag's value at the moment focus arrives. OnLostFocus resets it to
         // false.
         IsKeyboardInitiatedFocusChange = TempGlobals.g_IsKeyboardCommand;

         base.OnGotFocus(e);
      }

      /// <summary>
      /// The control argument is not used. The parent always receives this item.
      /// </summary>
      public void ActivateHandler(object control)
      {
         // Activate parent handler
         SmartAudio.Core.Interfaces.IActivateControl activateControl = Parent as SmartAudio.Core.Interfaces.IActivateControl;
         if (activateControl != null)
         {
            activateControl.ActivateHandler(this);
         }

         TabControl tabControl = Parent as TabControl;

         if (tabControl != null)
         {
            int index = tabControl.Items.IndexOf(this);
            // IndexOf returns -1 when this object is not itself in Items, and the selection is
            // then left unchanged.
            if (index != -1)
            {
               tabControl.SelectedIndex = index;
            }

            // Activation moves one level further up, passing the TabControl rather than this item.
            activateControl = tabControl.Parent as SmartAudio.Core.Interfaces.IActivateControl;
            if (activateControl != null)
            {
               activateControl.ActivateHandler(tabControl);
            }
         }
      }

      public void ActivateHandler()
      {
         ActivateHandler(this);
      }
   }
}
