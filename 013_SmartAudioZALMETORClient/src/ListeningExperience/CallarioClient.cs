using System;
using SA3_SSP_CallarioController;
using SA3_SSP_CallarioController.Objects;
using SmartAudio.Core.Client;

namespace SmartAudio.Callario
{
    /// <summary>
    /// The Callario audio enhancement engine client: the engine's switch and operating mode,
    /// through the Callario SSP controller. Its bass, center and focus sliders have no engine
    /// control of their own.
    /// </summary>
    public class CallarioClient : AudioEnhancement
    {
        /// <summary>
        /// The output modes in the order of the engine's operating modes.
        /// </summary>
        private static readonly OpModes[] _engineModes = { OpModes.MUSIC, OpModes.MOVIE, OpModes.SPEECH, OpModes.VOIP };

        private readonly CallarioController _controller = new CallarioController();

        public CallarioClient()
        {
            _sliderBass = new EnhancementSlider("Bass");
            _sliderCenter = new EnhancementSlider("Center");
            _sliderFocus = new EnhancementSlider("Focus");
        }

        /// <summary>
        /// Whether the Callario enhancement engine is installed on the machine.
        /// </summary>
        public static bool IsCallarioInstalled()
        {
            return CallarioController.IsInstalled;
        }

        protected override bool EngineEnabled
        {
            get { return _controller.Enabled; }
            set { _controller.Enabled = value; }
        }

        protected override OpModes EngineMode
        {
            get { return _engineModes[(int)_controller.OperatingMode]; }
            set { _controller.OperatingMode = (CallarioOperatingMode)Array.IndexOf(_engineModes, value); }
        }
    }
}
