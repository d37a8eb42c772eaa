/*
 * Checks whether DTS is installed and, if so, builds the DTS equalizer and connects each of its
 * five band sliders to a matching slider binding. The constructor assigns every slider callback
 * before initializing the sliders. It then records the DTS type in a static field, which
 * PluginType reads. If DTS is missing, the 100 Hz slider is absent, or an exception is thrown,
 * this instance leaves the type unchanged; the type defaults to None.
 */
namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    using System;
    using System.Security.Permissions;
    using SmartAudio.Core;
    using SmartAudio.Core.Client;
    using SmartAudio.DTS;
    using System.Windows;

    /// <summary>
    /// Class that selects the equalizer implementation and wires its sliders
    /// </summary>
    public class EqualizerPlugin
    {
        /// <summary>
        /// Available plugin types
        /// </summary>
        public enum EqualizerType
        {
            /// <summary>
            /// The default value, and what PluginType reports until a constructor completes the DTS
            /// setup.
            /// </summary>
            None,
            DTS,
        }

        /// <summary>
        /// Type of GUI overlay device loaded
        /// </summary>
        private static EqualizerType _EqualizerType;

        /// <summary>
        /// Null unless the 100 Hz slider exists. _audioEqualizer can already be set while this
        /// stays null, if setup stops partway.
        /// </summary>
        public EqualizerFormats _sliderBindings;
        public AudioEqualizer _audioEqualizer;

        /// <summary>
        /// Gets the type of GUI overlay device loaded
        /// </summary>
        public static EqualizerType PluginType
        {
            get
            {
                return _EqualizerType;
            }
        }

        /// <summary>
        /// Sets up the DTS equalizer when DTS is installed
        /// </summary>
        public EqualizerPlugin()
        {
            // first check for DTS

            if (DTSClient.IsDtsinstalled(GlobalDefinitions.IsI2SCodecEnabled) != 0)
            {
                try
                {
                    this._audioEqualizer = new DTSEqualizer();

                    // Whether the 100 Hz slider exists decides whether the bindings are created
                    // and all five sliders are wired.
                    if (this._audioEqualizer._slider100Hz != null)
                    {
                        this._sliderBindings = new EqualizerFormats(EqualizerType.DTS);
                        this._audioEqualizer._slider100Hz._callback = this._sliderBindings._band1Binding.Callback;
                        this._audioEqualizer._slider300Hz._callback = this._sliderBindings._band2Binding.Callback;
                        this._audioEqualizer._slider1KHz._callback = this._sliderBindings._band3Binding.Callback;
                        this._audioEqualizer._slider3KHz._callback = this._sliderBindings._band4Binding.Callback;
                        this._audioEqualizer._slider10KHz._callback = this._sliderBindings._band5Binding.Callback;

                        // Runs only after all five callbacks are in place, so any callback raised
                        // during initialization reaches a binding.
                        this._audioEqualizer._slider100Hz.InitializeSliderValues();
                        this._audioEqualizer._slider300Hz.InitializeSliderValues();
                        this._audioEqualizer._slider1KHz.InitializeSliderValues();
                        this._audioEqualizer._slider3KHz.InitializeSliderValues();
                        this._audioEqualizer._slider10KHz.InitializeSliderValues();

                        // Set last, so a failure during wiring or initialization leaves the type
                        // as it was.
                        _EqualizerType = EqualizerType.DTS;
                    }
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEqualizerHandler.Connect()", Severity.Error, "Failed to initialize DTS", exception);
                }
            }
        }
    }
}
