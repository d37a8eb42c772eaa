// Stand-in for CxHDAudioAPILib, the HD audio driver's COM type library: equalizer profiles and ten bands. As the driver
// does, it keeps the current curve in the custom slot of the endpoint type it is set to (HKLM
// Software\Callario\SAEQ\1\14 for speakers, \15 for headphones: the slot's values and its Band1..Band10 subkeys with
// Gainx1001/Gainx1002); picking a profile loads its curve there, a factory one from the simulated device's own data, a
// custom one from the key the program saved it under (HKCU Software\Callario\SAEQ\1\<id>), which are also listed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Win32;

namespace CxHDAudioAPILib
{
    /// <summary>
    /// An equalizer: the selected profile.
    /// </summary>
    public interface ICxHDAudioEqualizer
    {
        /// <summary>
        /// The ID of the selected profile (0 is "None").
        /// </summary>
        ushort EQProfileAsUshort { get; set; }
    }

    /// <summary>
    /// The name the program uses for an equalizer: its profile list and bands.
    /// </summary>
    public interface CxHDAudioEqualizer : ICxHDAudioEqualizer
    {
        /// <summary>
        /// Number of profiles.
        /// </summary>
        uint NumberOfEQs { get; }

        /// <summary>
        /// The kind of endpoint the equalizer is applied to.
        /// </summary>
        double EndPointType { get; set; }

        /// <summary>
        /// The bands (CxEQBand items).
        /// </summary>
        IEnumerable EQBands { get; }

        /// <summary>
        /// Name and ID of the profile at the index (0 .. NumberOfEQs - 1).
        /// </summary>
        void EQProfileNameAndID(ushort index, out string name, out uint id);

        /// <summary>
        /// Removes the profile with this name and ID.
        /// </summary>
        void DeleteCustomEQ(string name, ushort id);

        /// <summary>
        /// Makes the driver read its profile list again.
        /// </summary>
        void UpdateEQProfiles();
    }

    /// <summary>
    /// One equalizer band.
    /// </summary>
    public interface CxEQBand
    {
        /// <summary>
        /// The band's gain.
        /// </summary>
        int Gain { get; set; }
    }

    /// <summary>
    /// The class of an equalizer: five factory profiles (IDs 0-4), the custom profiles saved under the user's equalizer
    /// key, and ten bands kept in the custom slot, "None" selected at start.
    /// </summary>
    public class CxHDAudioEqualizerClass : CxHDAudioEqualizer
    {
        /// <summary>
        /// Where the program saves custom profiles, one subkey per profile ID, under the current user.
        /// </summary>
        private const string CustomProfilesKey = @"Software\Callario\SAEQ\1";

        /// <summary>
        /// Custom profiles have IDs from here on.
        /// </summary>
        private const uint FirstCustomProfileID = 100;

        /// <summary>
        /// The values of a slot beside its bands, and those of each band, as the driver keeps them.
        /// </summary>
        private static readonly string[] SlotValueNames = { "AttackTime", "Cancel", "Channel", "ClippingCtrlVol", "ClippingCtrlVolLeft",
            "ClippingCtrlVolRight", "DRCEnable", "LinearGain", "MaxInputLevel", "MaxOutputLevel", "NumBands", "ReleaseTime", "Threshold" };
        private static readonly string[] BandValueNames = { "BWx1001", "BWx1002", "Flags1", "Flags2", "Freq1", "Freq2" };

        /// <summary>
        /// The simulated device's curves of the factory profiles, by ID.
        /// </summary>
        private static readonly int[][] FactoryCurves =
        {
            new int[10],
            new int[10],
            new[] { 4, 3, 2, 0, -1, -1, 0, 2, 3, 4 },
            new[] { 5, 4, 2, 0, 0, 1, 2, 3, 2, 1 },
            new[] { -3, -2, 0, 2, 4, 4, 3, 1, 0, -2 }
        };

        private readonly List<KeyValuePair<uint, string>> _profiles = new List<KeyValuePair<uint, string>>();
        private readonly ReadOnlyCollection<CxEQBand> _bands;
        private ushort _profileId;
        private double _endPointType;

        /// <summary>
        /// An equalizer with the factory profiles, the saved custom ones and ten bands.
        /// </summary>
        public CxHDAudioEqualizerClass()
        {
            string[] names = { "None", "Flat", "Music", "Movies", "Voice" };
            for (int i = 0; i < names.Length; i++)
            {
                _profiles.Add(new KeyValuePair<uint, string>((uint)i, names[i]));
            }
            CxEQBand[] bands = new CxEQBand[10];
            for (int i = 0; i < bands.Length; i++)
            {
                bands[i] = new CxEQBandClass(this, i);
            }
            _bands = new ReadOnlyCollection<CxEQBand>(bands);
            UpdateEQProfiles();
        }

        /// <summary>
        /// The ID of the selected profile; setting it loads a factory profile's curve, or a saved custom profile's, into
        /// the bands.
        /// </summary>
        public ushort EQProfileAsUshort
        {
            get { return _profileId; }
            set
            {
                _profileId = value;
                int[] curve = value < FactoryCurves.Length ? FactoryCurves[value] : null;
                if (value >= FirstCustomProfileID)
                {
                    using (RegistryKey saved = Registry.CurrentUser.OpenSubKey(CustomProfilesKey + "\\" + value + "\\"))
                    {
                        curve = saved == null ? null : ReadCurve(saved);
                    }
                }
                if (curve != null)
                {
                    WriteCurve(curve);
                }
            }
        }

        /// <summary>
        /// Number of profiles.
        /// </summary>
        public uint NumberOfEQs
        {
            get { return (uint)_profiles.Count; }
        }

        /// <summary>
        /// The kind of endpoint the equalizer is applied to (stored).
        /// </summary>
        public double EndPointType
        {
            get { return _endPointType; }
            set { _endPointType = value; }
        }

        /// <summary>
        /// The ten bands.
        /// </summary>
        public IEnumerable EQBands
        {
            get { return _bands; }
        }

        /// <summary>
        /// Name and ID of the profile at the index; an index past the end throws.
        /// </summary>
        public void EQProfileNameAndID(ushort index, out string name, out uint id)
        {
            if (index >= _profiles.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            name = _profiles[index].Value;
            id = _profiles[index].Key;
        }

        /// <summary>
        /// Removes the profile with this name and ID, and the saved custom profile's key; nothing happens when there is
        /// none.
        /// </summary>
        public void DeleteCustomEQ(string name, ushort id)
        {
            if (_profiles.RemoveAll(profile => profile.Key == id && profile.Value == name) > 0 && id >= FirstCustomProfileID)
            {
                Registry.CurrentUser.DeleteSubKeyTree(CustomProfilesKey + "\\" + id, false);
            }
        }

        /// <summary>
        /// Reads the custom profiles again from the user's equalizer key: each subkey with a ProfileID from 100 on and a
        /// ProfileName is one; the factory profiles stay. A profile's key is opened by the name the program saves it
        /// under, with a trailing backslash (Mono's registry keeps a key so named apart until it is written out).
        /// </summary>
        public void UpdateEQProfiles()
        {
            _profiles.RemoveAll(profile => profile.Key >= FirstCustomProfileID);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CustomProfilesKey))
            {
                if (key == null)
                {
                    return;
                }
                foreach (string subKeyName in key.GetSubKeyNames())
                {
                    using (RegistryKey profile = key.OpenSubKey(subKeyName + "\\"))
                    {
                        object id = profile.GetValue("ProfileID");
                        string name = profile.GetValue("ProfileName") as string;
                        if (id is int && (uint)(int)id >= FirstCustomProfileID && name != null)
                        {
                            _profiles.Add(new KeyValuePair<uint, string>((uint)(int)id, name));
                        }
                    }
                }
            }
            _profiles.Sort((a, b) => a.Key.CompareTo(b.Key));
        }

        /// <summary>
        /// The current curve: the gains of the custom slot of the endpoint type set, 0 where none is kept.
        /// </summary>
        internal int[] CurrentCurve()
        {
            using (RegistryKey slot = Registry.LocalMachine.OpenSubKey(SlotKey))
            {
                return slot == null ? new int[_bands.Count] : ReadCurve(slot);
            }
        }

        /// <summary>
        /// Makes the curve the current one: writes the custom slot of the endpoint type set, with its values and bands.
        /// </summary>
        internal void WriteCurve(int[] curve)
        {
            using (RegistryKey slot = Registry.LocalMachine.CreateSubKey(SlotKey))
            {
                foreach (string name in SlotValueNames)
                {
                    slot.SetValue(name, name == "NumBands" ? curve.Length : 0);
                }
                slot.SetValue("SpeakerApplication", string.Empty);
                for (int i = 0; i < curve.Length; i++)
                {
                    using (RegistryKey band = slot.CreateSubKey("Band" + (i + 1)))
                    {
                        foreach (string name in BandValueNames)
                        {
                            band.SetValue(name, 0);
                        }
                        band.SetValue("Gainx1001", curve[i]);
                        band.SetValue("Gainx1002", curve[i]);
                    }
                }
            }
        }

        /// <summary>
        /// The custom slot of the endpoint type set: 15 for headphones, else 14.
        /// </summary>
        private string SlotKey
        {
            get { return CustomProfilesKey + (_endPointType == 1 ? "\\15" : "\\14"); }
        }

        /// <summary>
        /// The band gains (Gainx1001) under a slot or a saved profile, 0 where a band has none.
        /// </summary>
        private int[] ReadCurve(RegistryKey key)
        {
            int[] curve = new int[_bands.Count];
            for (int i = 0; i < curve.Length; i++)
            {
                using (RegistryKey band = key.OpenSubKey("Band" + (i + 1)))
                {
                    curve[i] = band == null ? 0 : (int)band.GetValue("Gainx1001", 0);
                }
            }
            return curve;
        }
    }

    /// <summary>
    /// A simulated equalizer band: its gain is the equalizer's current curve at its index.
    /// </summary>
    internal sealed class CxEQBandClass : CxEQBand
    {
        private readonly CxHDAudioEqualizerClass _equalizer;
        private readonly int _index;

        public CxEQBandClass(CxHDAudioEqualizerClass equalizer, int index)
        {
            _equalizer = equalizer;
            _index = index;
        }

        public int Gain
        {
            get { return _equalizer.CurrentCurve()[_index]; }
            set
            {
                int[] curve = _equalizer.CurrentCurve();
                curve[_index] = value;
                _equalizer.WriteCurve(curve);
            }
        }
    }
}
