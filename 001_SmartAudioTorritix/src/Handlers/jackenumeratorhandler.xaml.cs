/*
 * Builds the jack display panel. Connect checks whether any jack is retaskable. If none is, it
 * lays out one horizontal row with a JackInformationHandler for each visible jack. Otherwise it
 * stacks a nested JackEnumeratorHandler for each location, and ConnectEx fills each one with that
 * location's jacks and a header bound to LocationName. Both methods clear the panel first, so a
 * repeated call rebuilds the contents instead of appending to them. RefreshJackStatus forwards a
 * status refresh to the child handlers when the window-state handler receives Shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using Orientation = System.Windows.Controls.Orientation;



namespace SmartAudio.Torritix.Handlers
{
    /// <summary>
    /// Interaction logic for JackEnumeratorHandler.xaml
    /// </summary>
    public partial class JackEnumeratorHandler : Handler
    {
        /// <summary>
        /// Source of the jacks; set by Connect, and null when the object passed in is not an
        /// AudioJackEnumerator.
        /// </summary>
        AudioJackEnumerator _jackInformationClient;
        /// <summary>
        /// Handed to each nested per-location handler; only ConnectEx assigns it, so a top-level
        /// Connect passes on whatever this field holds.
        /// </summary>
        SpeakerSetupClient _speakerSetupClient;

        public JackEnumeratorHandler()
            : base("Jack Information Handler")
        {
            InitializeComponent();

        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

        }

        public override bool Connect(object objectToConnect)
        {
            try
            {
                
                base.Connect(objectToConnect);

                _jackInformationClient = objectToConnect as AudioJackEnumerator;

                // Returning false tells the caller not to add this handler; base.Connect has
                // already run by this point.
                if (_jackInformationClient == null) return false;


                _jackEnumerator.Children.Clear();
                bool hasStackableAudioJack = false;

                // One retaskable jack is enough to switch the whole panel to the per-location
                // layout, so the scan stops at the first hit.
                foreach (IAudioJackInformation  jackInfo in _jackInformationClient.AvailableAudioJacks)
                {
                    if (jackInfo.IsJackRetaskable)
                    {
                        hasStackableAudioJack = true;
                        break;
                    }
                }

                //ensure default jacks display
                if (!hasStackableAudioJack)
                {
                    // Default layout: jacks sit side by side in one row.
                    _jackEnumerator.Orientation = Orientation.Horizontal;

                    // display grouped jacks
                    foreach (AudioJackInformationClient jackInfo in _jackInformationClient.AvailableAudioJacks)
                    {
                        // Invisible jacks get no handler, and a handler whose Connect returns
                        // false is left out.
                        if (jackInfo.IsFeatureVisible)
                        {
                            JackInformationHandler jackHandler = new JackInformationHandler();
                            if (jackHandler.Connect(jackInfo))
                            {
                                _jackEnumerator.Children.Add(jackHandler);
                            }
                        }
                    }

                }
                else
                {
                    // Location layout: groups stack vertically, each a nested
                    // JackEnumeratorHandler with a right and bottom margin of 10 to space it from
                    // the next group.
                    _jackEnumerator.Orientation = Orientation.Vertical;

                    //display by location
                    foreach (var jacInfoByLocation in _jackInformationClient.AvailableAudioJacksByLocation)
                    {
                        JackEnumeratorHandler jackEnumeratorHandler = new JackEnumeratorHandler();
                        jackEnumeratorHandler.Margin = new Thickness(0, 0, 10, 10);
                        // The nested handler is added only if ConnectEx returned true, so a
                        // location whose setup threw leaves no empty box.
                        if (jackEnumeratorHandler.ConnectEx(jacInfoByLocation, _speakerSetupClient))
                        {
                            _jackEnumerator.Children.Add(jackEnumeratorHandler);
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                SmartAudioLog.Log("JackEnumeratorHandler::Connect() Error while initializing", Severity.Error, ex);
                // Children added before the failure stay in the panel; only the result reports the
                // error.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the live child collection, so callers can read or change the displayed handlers
        /// directly.
        /// </summary>
        public UIElementCollection Children
        {
            get { return _jackEnumerator.Children; }
        }

        /// <summary>
        /// Fills this handler with one location's jacks: the key supplies the header text and
        /// optional header style, the value supplies the jacks. Connect calls this on fresh
        /// instances instead of their Connect.
        /// </summary>
        public virtual bool ConnectEx(KeyValuePair<AudioJackLocationClient, List<IAudioJackInformation>> jacInfoByLocation, SpeakerSetupClient speakerSetupClient)
        {
            try
            {
                _jackEnumerator.Children.Clear();


                
                // The binding has no Source, so it resolves LocationName against this DataContext,
                // which is the location key.
                _header.DataContext = jacInfoByLocation.Key;
                Binding binding = new Binding();
                binding.Path = new PropertyPath("LocationName");
                _header.SetBinding(TextBlock.TextProperty, binding);

                _speakerSetupClient = speakerSetupClient;
                // Without a style on the key, the header keeps its default style from the markup.
                if (jacInfoByLocation.Key.JackLocationHeaderStyle != null)
                {
                    _header.Style = jacInfoByLocation.Key.JackLocationHeaderStyle;
                }

                // display grouped jacks
                foreach (AudioJackInformationClient jackInfo in jacInfoByLocation.Value)
                {
                    if (jackInfo.IsFeatureVisible)
                    {
                        // Orientation only ever moves to vertical here: one visible jack asking
                        // for vertical turns the whole group vertical, and a later horizontal jack
                        // does not switch it back.
                        _jackEnumerator.Orientation = jackInfo.AudioJackInformationOrientation == AudioJackInformationOrientation.Vertical
                            ? Orientation.Vertical
                            : _jackEnumerator.Orientation;

                        JackInformationHandler jackHandler = new JackInformationHandler();

                        if (jackHandler.Connect(jackInfo))
                        {
                            _jackEnumerator.Children.Add(jackHandler);
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                SmartAudioLog.Log("JackEnumeratorHandler::ConnectEx() Error while initializing", Severity.Error, ex);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Only the Shown state triggers a refresh; all other states are ignored.
        /// </summary>
        void ClientManager_OnWindowStateChanged(SmartAudioWindowState windowState)
        {
            switch (windowState)
            {
                case SmartAudioWindowState.Shown:
                    RefreshJackStatus();


                    break;
            }
        }

        /// <summary>
        /// An exception from any child is logged and ends the loop, so the remaining children are
        /// not refreshed.
        /// </summary>
        void RefreshJackStatus()
        {
            try
            {
                foreach (JackInformationHandler jackHandler in _jackEnumerator.Children)
                {
                    jackHandler.RefreshJackStatus();
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("JackEnumeratorHandler::RefreshJackStatus()", Severity.Error, "Failed to refresh jack status", ex);
            }

        }
    }


}
