/*
 * Combo box that opens its drop-down on a left press anywhere on the control and swallows the
 * matching release, using named parts of its template. OnApplyTemplate caches the popup, its
 * scroll viewer and the toggle button. The preview mouse handlers use these parts to open or close
 * the list, and m_justOpened links a press to its release. The control also refreshes its
 * SelectedItem binding when the data context reports a new ItemsCollection.
 */
using System;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.ComponentModel;

namespace SmartAudio.Core.Controls
{
    public class SmartAudioComboBox : ComboBox
    {
        protected ScrollViewer m_sv = null;// * get the ScrollViewer component hosted in the re-styled ComboBox's Popup *
        protected Popup m_p = null;        // * get the Popup component hosted in the re-styled ComboBox's Template *
        protected ToggleButton m_tb = null;// * get the ToggleButton component hosted in the re-styled ComboBox's Template *
        protected bool m_justOpened = false;// * record the ' in between' that Preview(Mouse/Lbuttondown/buttonup) events *

        public SmartAudioComboBox()
        {
        }

        ~SmartAudioComboBox()
        {
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each lookup yields null if the template has no part of that name.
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
                    //open it and eat the event...
                    IsDropDownOpen = true;
                    // Marks this press so that OnPreviewMouseLeftButtonUp consumes its release,
                    // which would otherwise act on the list that just opened.
                    m_justOpened = true;
                    e.Handled = true;
                }
                else if (!m_sv.IsMouseOver)
                {
                    //close it down...
                    IsDropDownOpen = false;
                    e.Handled = true;
                }
            }

            base.OnPreviewMouseLeftButtonDown(e);
        }
        /// <summary>
        /// Hides rather than overrides the base property, so only assignments through a
        /// SmartAudioComboBox reference add the handler. Each such assignment adds another handler.
        /// </summary>
        public new Object DataContext
        {
            get { return base.DataContext; }
            set
            {
                base.DataContext = value;

                if (value is INotifyPropertyChanged notification)
                    notification.PropertyChanged += propertyChanged_PropertyChanged;
            }            
        }

        private void propertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-reads the bound SelectedItem after the items change, so the selection is matched
            // against the new list.
            if (e.PropertyName == "ItemsCollection" && GetBindingExpression(SelectedItemProperty) != null)
                GetBindingExpression(SelectedItemProperty).UpdateTarget();
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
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
            // Finds the button here when OnApplyTemplate has not cached it. If the template has no
            // such part, the call does nothing.
            if (m_tb == null)
                m_tb = Template.FindName("ComboBoxToggleButton", this) as ToggleButton;    
           
            if(m_tb != null)
                m_tb.IsEnabled = enable;
        }
    }
    
}
