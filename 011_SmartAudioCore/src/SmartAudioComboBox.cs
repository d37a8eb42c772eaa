/*
 * Changes how a combo box reacts to the mouse. A press anywhere on a closed box opens the
 * drop-down, and the matching release is swallowed so it does not act on the list just opened.
 * While the box is open, a press outside the popup's scroll viewer closes it. It also re-reads the
 * SelectedItem binding when the data context announces an ItemsCollection change, and it returns
 * focus to the toggle button when the drop-down closes.
 */
using System;
using System.ComponentModel;

using SmartAudio.Core;

using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using System.Windows.Controls.Primitives;
using System.ComponentModel.Design;
using System.Windows;



namespace SmartAudio.Core
{
    public class SmartAudioComboBox : ComboBox
    {
        protected ScrollViewer m_sv;
        protected Popup m_p;
        protected ToggleButton m_tb;
        protected Boolean m_justOpened;

        public SmartAudioComboBox()
            : base()
        {
        }

        ~SmartAudioComboBox()
        {
        }

        public override void OnApplyTemplate()       
        {

            base.OnApplyTemplate();
            // Parts are looked up by name, and a missing part leaves its field null.
            m_sv = Template.FindName("PopupScrollViewer", this) as ScrollViewer;
            m_p = Template.FindName("ComboBoxPopup", this) as Popup;
            m_tb = Template.FindName("ComboBoxToggleButton", this) as ToggleButton;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {            
            m_justOpened = false; 
            if (m_p != null)
            {
                if (m_p.IsEnabled && !m_p.IsOpen)
                {
                    base.IsDropDownOpen = true;
                    m_justOpened = true;
                    e.Handled = true;
                }
                else if (!m_sv.IsMouseOver)
                {
                    IsDropDownOpen = false;
                    e.Handled = true;
                }
            }
            base.OnPreviewMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Hides the inherited DataContext rather than overriding it. Only assignments made through
        /// a SmartAudioComboBox reference run this setter, and each one adds another
        /// PropertyChanged subscription.
        /// </summary>
        public new object DataContext
        {
            get { return base.DataContext; }
            set 
            {
                base.DataContext = value;
                INotifyPropertyChanged notifyPropertyChangedEvents = value as INotifyPropertyChanged;
                if (notifyPropertyChangedEvents != null)
                {
                    notifyPropertyChangedEvents.PropertyChanged += new PropertyChangedEventHandler(propertyChanged_PropertyChanged);
                }
            }
        }

        private void propertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == @"ItemsCollection")
            {   //Update the selected item when the itemsvalues collection changes
                // Pushes the source value back into SelectedItem so the selection is matched again
                // against the new items. Without a binding nothing happens.
                if (GetBindingExpression(ComboBox.SelectedItemProperty) != null)
                {
                    GetBindingExpression(ComboBox.SelectedItemProperty).UpdateTarget();
                }
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        { 
            // Set by the press that opened the drop-down and cleared here, so only that one
            // release is consumed.
            if (m_justOpened) 
            {         
                e.Handled = true;
                m_justOpened = false;
            }
            base.OnPreviewMouseLeftButtonUp(e);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            m_tb.Focus();
        }

        public void EnableToggleButton(bool enable)
        {
            if (m_tb == null)
            {
               // Allows this to be called before OnApplyTemplate has cached the part.
               m_tb = Template.FindName("ComboBoxToggleButton", this) as ToggleButton;
            }
            if (m_tb != null)
            {
                m_tb.IsEnabled = enable;
            }
        }

    }
}
