// Stand-in for MaxxAudioWrapperLib, the Waves MaxxAudio engine's wrapper library: the engine of the simulated
// machine, its playback and capture settings and presets kept in memory.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MaxxAudioWrapperLib
{
    /// <summary>
    /// The MaxxAudio engine. Each effect switch and level belongs to the playback or the capture
    /// side; a preset of a side holds all of that side's settings. Choosing a preset loads its
    /// settings, saving stores the current settings in it. The factory presets come first and
    /// can be neither saved over nor deleted; user presets follow them.
    /// </summary>
    public class MaxxAudioWrapperClass
    {
        private static readonly string[] _renderSettings =
        {
            "MaxxBassOn", "MaxxBassLevel", "BassBoostOn", "MaxxTrebleOn", "MaxxTrebleLevel", "MaxxDialogOn",
            "MaxxDialogLevel", "MaxxStereoOn", "MaxxStereoLevel", "MaxxSpaceOn", "MaxxVolumeOn", "MaxxLevelerOn",
            "MaxxLevelerMode", "EQOn", "EQBand0", "EQBand1", "EQBand2", "EQBand3", "EQBand4", "EQBand5", "EQBand6",
            "EQBand7", "EQBand8", "EQBand9"
        };
        private static readonly string[] _captureSettings =
        {
            "MaxxNoiseReductionOn", "MaxxBeamOn", "MaxxBeamMode", "DeEsserOn", "EchoCancellationOn"
        };

        private readonly PresetBank _render;
        private readonly PresetBank _capture;

        /// <summary>
        /// An engine with the given number of factory presets on each side. Levels start at the
        /// middle of their 0 to 100 range, switches off.
        /// </summary>
        public MaxxAudioWrapperClass(uint factoryPresetCount, uint factoryCapturePresetCount)
        {
            _render = new PresetBank(_renderSettings, factoryPresetCount);
            _capture = new PresetBank(_captureSettings, factoryCapturePresetCount);
        }

        /// <summary>
        /// Whether the playback effects are processed at all.
        /// </summary>
        public bool EffectsOn { get; set; }

        /// <summary>
        /// Whether the capture effects are processed at all.
        /// </summary>
        public bool CaptureEffectsOn { get; set; }

        /// <summary>
        /// The playback device the engine tunes for (speakers, headphones and their sizes or models).
        /// </summary>
        public uint OutputMode { get; set; }

        /// <summary>
        /// The capture source the engine tunes for (internal or external microphone, line in).
        /// </summary>
        public uint CaptureMode { get; set; }

        public bool MaxxBassOn { get { return _render.Switch(); } set { _render.Set(value); } }
        public double MaxxBassLevel { get { return _render.Level(); } set { _render.Set(value); } }
        public bool BassBoostOn { get { return _render.Switch(); } set { _render.Set(value); } }
        public bool MaxxTrebleOn { get { return _render.Switch(); } set { _render.Set(value); } }
        public double MaxxTrebleLevel { get { return _render.Level(); } set { _render.Set(value); } }
        public bool MaxxDialogOn { get { return _render.Switch(); } set { _render.Set(value); } }
        public double MaxxDialogLevel { get { return _render.Level(); } set { _render.Set(value); } }
        public bool MaxxStereoOn { get { return _render.Switch(); } set { _render.Set(value); } }
        public double MaxxStereoLevel { get { return _render.Level(); } set { _render.Set(value); } }
        public bool MaxxSpaceOn { get { return _render.Switch(); } set { _render.Set(value); } }
        public bool MaxxVolumeOn { get { return _render.Switch(); } set { _render.Set(value); } }
        public bool MaxxLevelerOn { get { return _render.Switch(); } set { _render.Set(value); } }
        public bool EQOn { get { return _render.Switch(); } set { _render.Set(value); } }

        public bool MaxxNoiseReductionOn { get { return _capture.Switch(); } set { _capture.Set(value); } }
        public bool MaxxBeamOn { get { return _capture.Switch(); } set { _capture.Set(value); } }
        public bool DeEsserOn { get { return _capture.Switch(); } set { _capture.Set(value); } }
        public bool EchoCancellationOn { get { return _capture.Switch(); } set { _capture.Set(value); } }

        public eMaxxBeamMode MaxxBeamMode
        {
            get { return (eMaxxBeamMode)_capture.Level(); }
            set { _capture.Set((double)value); }
        }

        public void GetMaxxBeamMode(ref eMaxxBeamMode mode)
        {
            mode = MaxxBeamMode;
        }

        public void SetMaxxBeamMode(eMaxxBeamMode mode)
        {
            MaxxBeamMode = mode;
        }

        public void GetMaxxLeveler(ref eLevelerMode mode)
        {
            mode = (eLevelerMode)_render.Level("MaxxLevelerMode");
        }

        public void SetMaxxLeveler(eLevelerMode mode)
        {
            _render.Set((double)mode, "MaxxLevelerMode");
        }

        /// <summary>
        /// The gain of an equalizer band (0 to 9), in dB.
        /// </summary>
        public double get_EQBandGain(uint band)
        {
            return _render.Level("EQBand" + band);
        }

        public void set_EQBandGain(uint band, double gain)
        {
            _render.Set(gain, "EQBand" + band);
        }

        public uint Preset { get { return _render.Selected; } set { _render.Select(value); } }
        public uint PresetCount { get { return _render.Count; } }
        public string get_PresetName(uint index) { return _render.Name(index); }
        public bool get_IsFactoryPreset(uint index) { return _render.IsFactory(index); }
        public void SaveUserPreset(uint index) { _render.Save(index); }
        public void AppendUserPreset(string name) { _render.Append(name); }
        public void DeleteUserPreset(uint index) { _render.Delete(index); }

        public uint CapturePreset { get { return _capture.Selected; } set { _capture.Select(value); } }
        public uint CapturePresetCount { get { return _capture.Count; } }
        public string get_CapturePresetName(uint index) { return _capture.Name(index); }
        public bool get_IsFactoryCapturePreset(uint index) { return _capture.IsFactory(index); }
        public void SaveUserCapturePreset(uint index) { _capture.Save(index); }
        public void AppendUserCapturePreset(string name) { _capture.Append(name); }
        public void DeleteUserCapturePreset(uint index) { _capture.Delete(index); }

        /// <summary>
        /// One side's current settings and its presets, each preset a name and a copy of the settings.
        /// </summary>
        private class PresetBank
        {
            private readonly Dictionary<string, double> _current = new Dictionary<string, double>();
            private readonly List<KeyValuePair<string, Dictionary<string, double>>> _presets = new List<KeyValuePair<string, Dictionary<string, double>>>();
            private readonly uint _factoryCount;

            public PresetBank(string[] settings, uint factoryCount)
            {
                foreach (string setting in settings)
                {
                    _current[setting] = setting.EndsWith("On") || setting.EndsWith("Mode") || setting.StartsWith("EQBand") ? 0 : 50;
                }
                _factoryCount = factoryCount;
                for (uint index = 0; index < factoryCount; ++index)
                {
                    _presets.Add(new KeyValuePair<string, Dictionary<string, double>>("Factory " + (index + 1), new Dictionary<string, double>(_current)));
                }
            }

            public uint Selected { get; private set; }

            public uint Count
            {
                get { return (uint)_presets.Count; }
            }

            public bool Switch([CallerMemberName] string setting = null)
            {
                return _current[setting] != 0;
            }

            public double Level([CallerMemberName] string setting = null)
            {
                return _current[setting];
            }

            public void Set(bool value, [CallerMemberName] string setting = null)
            {
                Set(value ? 1 : 0, setting);
            }

            public void Set(double value, [CallerMemberName] string setting = null)
            {
                if (!_current.ContainsKey(setting))
                {
                    throw new ArgumentException("No such setting: " + setting);
                }
                _current[setting] = value;
            }

            public void Select(uint index)
            {
                CheckIndex(index);
                Selected = index;
                foreach (KeyValuePair<string, double> setting in _presets[(int)index].Value)
                {
                    _current[setting.Key] = setting.Value;
                }
            }

            public string Name(uint index)
            {
                CheckIndex(index);
                return _presets[(int)index].Key;
            }

            public bool IsFactory(uint index)
            {
                CheckIndex(index);
                return index < _factoryCount;
            }

            public void Save(uint index)
            {
                CheckUserIndex(index);
                _presets[(int)index] = new KeyValuePair<string, Dictionary<string, double>>(_presets[(int)index].Key, new Dictionary<string, double>(_current));
            }

            public void Append(string name)
            {
                _presets.Add(new KeyValuePair<string, Dictionary<string, double>>(name, new Dictionary<string, double>(_current)));
            }

            /// <summary>
            /// Deletes a user preset; where it was the chosen one, the first preset is chosen.
            /// </summary>
            public void Delete(uint index)
            {
                CheckUserIndex(index);
                _presets.RemoveAt((int)index);
                if (Selected == index)
                {
                    Select(0);
                }
                else if (Selected > index)
                {
                    --Selected;
                }
            }

            private void CheckIndex(uint index)
            {
                if (index >= Count)
                {
                    throw new ArgumentOutOfRangeException("index", "No preset " + index);
                }
            }

            private void CheckUserIndex(uint index)
            {
                CheckIndex(index);
                if (index < _factoryCount)
                {
                    throw new InvalidOperationException("Preset " + index + " is a factory preset");
                }
            }
        }
    }
}
