using System.Collections.Generic;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// The base of the audio enhancement engine clients (DTS, SoundResearch, Callario): the
    /// enhancement sliders an engine offers, and the state the pages share about the enhancement.
    /// An engine fills the sliders it has and leaves the others null; the switch and the operating
    /// mode are the engine's own, reached through EngineEnabled and EngineMode.
    /// </summary>
    public abstract class AudioEnhancement
    {
        /// <summary>
        /// The operating modes of the output. OFF is what GetCurrentOpMode reports while the
        /// enhancements are off; NonVoip and Voip are the voice modes the recording page switches
        /// between (speech and calls).
        /// </summary>
        public enum OpModes
        {
            OFF,
            MUSIC,
            MOVIE,
            SPEECH,
            VOIP,
            NonVoip = SPEECH,
            Voip = VOIP
        }

        /// <summary>
        /// A playback endpoint the engine can work on: its name as the engine knows it, and the
        /// name the page shows for it.
        /// </summary>
        public class Endpoint
        {
            public string endPointName;
            public string displayName;

            public override string ToString()
            {
                return displayName;
            }
        }

        /// <summary>
        /// True while the enhanced output is the headphone one; the equalizer pages then use the
        /// headphone custom preset (15) instead of the speaker one (14).
        /// </summary>
        public static bool _isHeadphone;

        public EnhancementSlider _sliderBass;
        public EnhancementSlider _sliderTreble;
        public EnhancementSlider _sliderClarity;
        public EnhancementSlider _sliderCenter;
        public EnhancementSlider _sliderFocus;

        /// <summary>
        /// The playback endpoints the engine can work on, when it can work on more than one
        /// (_multipleEndpointsAllowed); the page then lists them to choose from.
        /// </summary>
        public List<Endpoint> _endpointNameList = new List<Endpoint>();
        public bool _multipleEndpointsAllowed;

        /// <summary>
        /// The version of the enhancement engine in use, which picks the copyright line of the
        /// about box; 0 until an engine client sets it.
        /// </summary>
        public static int EnhancementVersion { get; protected set; }

        /// <summary>
        /// The engine's on/off switch.
        /// </summary>
        protected abstract bool EngineEnabled { get; set; }

        /// <summary>
        /// The engine's operating mode, kept while the engine is off; never OFF.
        /// </summary>
        protected abstract OpModes EngineMode { get; set; }

        /// <summary>
        /// Whether the enhancements are on.
        /// </summary>
        public bool IsEnhancementsEnabled
        {
            get { return EngineEnabled; }
            set { ToggleEnhancements(value); }
        }

        public bool IsMusicMode
        {
            get { return EngineMode == OpModes.MUSIC; }
        }

        public bool IsVoiceMode
        {
            get { return EngineMode == OpModes.SPEECH || EngineMode == OpModes.VOIP; }
        }

        public bool IsMovieMode
        {
            get { return EngineMode == OpModes.MOVIE; }
        }

        /// <summary>
        /// Turns the enhancements on or off.
        /// </summary>
        public void ToggleEnhancements(bool enable)
        {
            EngineEnabled = enable;
        }

        /// <summary>
        /// The mode the engine works in, OFF while the enhancements are off.
        /// </summary>
        public OpModes GetCurrentOpMode()
        {
            return EngineEnabled ? EngineMode : OpModes.OFF;
        }

        /// <summary>
        /// Switches the engine to the mode given. OFF is no mode of the engine: the switch turns
        /// the enhancements off, so the mode stays as it was.
        /// </summary>
        public void ChangeOperatingMode(OpModes mode)
        {
            if (mode != OpModes.OFF)
            {
                EngineMode = mode;
            }
        }

        /// <summary>
        /// Makes the endpoint given the one the enhancements apply to.
        /// </summary>
        public virtual void ChangeCurrentEndpoint(AudioEndPointClient endpoint)
        {
            _isHeadphone = endpoint != null && endpoint.IsHeadphone;
        }

        /// <summary>
        /// Puts the engine back to its defaults: music mode, enhancements on.
        /// </summary>
        public virtual void SetAllDefaults()
        {
            EngineMode = OpModes.MUSIC;
            EngineEnabled = true;
        }
    }
}
