/*
 * A tab item that takes its header text from an AudioClient and refreshes it on language changes.
 * It styles its header image from content that implements ITabSettings. It tracks IsPressed and
 * IsKeyboardInitiatedFocusChange as read-only dependency properties for templates to trigger on.
 * ActivateHandler selects this tab in its parent TabControl and passes activation up through
 * parents that implement IActivateControl.
 */
using System;
using SmartAudio.Localization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Controls
{
  public class SmartAudioTabItem : TabItem, IActivateControl
  {
    public AudioClient _audioClient;
    public SmartAudioTabItem()
        : base()
    {
      // The tab is its own DataContext, so template bindings resolve against its properties.
      this.DataContext = this;
      IsFirstTab = false;
      IsPressed = false;
      IsKeyboardInitiatedFocusChange = false;
      this.LostFocus += OnLostFocus;
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // Set the style of the Image on the Tab
      ITabSettings obj = this.Content as ITabSettings;
      if (obj != null)
      {
        // The header image is only restyled when the content supplies a non-null style and the
        // template contains an Image named _headerImage.
        if (obj.TabImageStyle != null)
        {
          Image tipsTabItemIcon = this.Template.FindName("_headerImage", this) as Image;
          if (tipsTabItemIcon != null)
            tipsTabItemIcon.Style = obj.TabImageStyle;
        }
      }
    }

    private double GetFromStyle(Style style, string property, double defaultSize)
    {
      foreach (Setter setter in style.Setters)
      {
        // Property names are compared case-insensitively through ToUpper. A matching setter's
        // value must parse as a double, otherwise double.Parse throws. If no setter matches,
        // defaultSize is returned.
        if (setter.Property.ToString().ToUpper() == property.ToUpper())
          return double.Parse(setter.Value.ToString());
      }
      return defaultSize;
    }

    //-----------------------------------------------------------------------
    #region Destructor and Properties
    //-----------------------------------------------------------------------
    ~SmartAudioTabItem()
    {
      // Runs during finalization and detaches the language handler that the AudioClient setter
      // attached.
      if (null != _audioClient)
      {
        _audioClient.OnLanguageChangedHandler -= _audioClient_OnLanguageChangedHandler;
      }
    }

    //-----------------------------------------------------------------------
    public AudioClient AudioClient
    {
      get { return _audioClient; }
      set
      {
        _audioClient = value;
        if (null != _audioClient)
        {
          // The header is set immediately from HeaderText and then re-read on each language change
          // through this subscription.
          _audioClient.OnLanguageChangedHandler += _audioClient_OnLanguageChangedHandler;
          Header = _audioClient.HeaderText;
        }
      }
    }

    //-----------------------------------------------------------------------
    private void _audioClient_OnLanguageChangedHandler(object reserved)
    {
      Header = _audioClient.HeaderText;
    }

    //-----------------------------------------------------------------------
    public bool IsFirstTab { get; set; }
    //-----------------------------------------------------------------------
    public bool IsPressed
    {
      // The value is read through the public identifier but can only be written through the
      // private key, so outside code cannot set it.
      get
      {
        return (bool)GetValue(IsPressedProperty);
      }
      private set
      {
        SetValue(IsPressedPropertyKey, value);
      }
    }
    //-----------------------------------------------------------------------
    public bool IsKeyboardInitiatedFocusChange
    {
      get
      {
        return (bool)GetValue(IsKeyboardInitiatedFocusChangeProperty);
      }
      private set
      {
        SetValue(IsKeyboardInitiatedFocusChangePropertyKey, value);
      }
    }
    //-----------------------------------------------------------------------
    private static readonly DependencyPropertyKey IsPressedPropertyKey =
      DependencyProperty.RegisterReadOnly("IsPressed",
      typeof(bool),
      typeof(SmartAudioTabItem),
      new FrameworkPropertyMetadata(false));

    /// <summary>
    /// Both keys must be declared before the public identifier fields below, because static
    /// initializers run in textual order and those fields read the keys.
    /// </summary>
    private static readonly DependencyPropertyKey IsKeyboardInitiatedFocusChangePropertyKey =
      DependencyProperty.RegisterReadOnly("IsKeyboardInitiatedFocusChange",
      typeof(bool),
      typeof(SmartAudioTabItem),
      new FrameworkPropertyMetadata(false));
    //-----------------------------------------------------------------------
    /// <summary>
    /// Identifies the <see cref="IsPressed"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsPressedProperty = IsPressedPropertyKey.DependencyProperty;
    //-----------------------------------------------------------------------
    /// <summary>
    /// Identifies the <see cref="IsKeyboardInitiatedFocusChange"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsKeyboardInitiatedFocusChangeProperty = IsKeyboardInitiatedFocusChangePropertyKey.DependencyProperty;
    //-----------------------------------------------------------------------
    #endregion
    //-----------------------------------------------------------------------
    #region EventHandler
    //-----------------------------------------------------------------------
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      // Only presses whose source is the tab itself count, so clicks routed from elements inside
      // the tab's content leave IsPressed false.
      if (e.Source == this)
        IsPressed = true;
      
      base.OnMouseLeftButtonDown(e);
    }
    //-----------------------------------------------------------------------
    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
    {
      // Releasing the button anywhere over the tab clears the pressed state.
      IsPressed = false;
      base.OnMouseLeftButtonUp(e);
    }
    //-----------------------------------------------------------------------
    protected void OnLostFocus(object sender, EventArgs e)
    {
      // Losing focus clears both states, so a press or keyboard focus flag cannot stay set after
      // focus moves away.
      IsPressed = false;
      IsKeyboardInitiatedFocusChange = false;
    }
    //-----------------------------------------------------------------------
    protected override void OnGotFocus(RoutedEventArgs e)
    {
      // The flag is copied from the global TempGlobals.g_IsKeyboardCommand at the moment focus
      // arrives, and it keeps that value until focus is lost.
      IsKeyboardInitiatedFocusChange = TempGlobals.g_IsKeyboardCommand;
      base.OnGotFocus(e);
    }
    //-----------------------------------------------------------------------
    public void ActivateHandler(Object control)
    {
      // A parent that implements IActivateControl is notified first, with this tab as the
      // argument.
      IActivateControl aCt = this.Parent as IActivateControl;
      if (aCt != null)
        aCt.ActivateHandler(this);

      TabControl tabctrl = this.Parent as TabControl;
      if (tabctrl != null)
      {
        // IndexOf returns -1 when this tab is not among the TabControl's items, and the selection
        // is then left alone.
        int index = tabctrl.Items.IndexOf(this);
        if (index != -1)
          tabctrl.SelectedIndex = index;
        // Activation continues one level up by passing the TabControl itself. This lets nested tab
        // controls select their enclosing tabs in turn.
        aCt = tabctrl.Parent as IActivateControl;
        if (aCt != null)
          aCt.ActivateHandler(tabctrl);
      }
    }

    public void ActivateHandler()
    {
      ActivateHandler(this);
    }

    #endregion EventHandler
    //-----------------------------------------------------------------------

  }
}
