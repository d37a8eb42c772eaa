// Stand-in for CxHDAudioAPILib, the HD audio driver's COM type library: equalizer profiles and bands, kept in memory; the
// custom profiles the program saves under the user's equalizer key (Software\Callario\SAEQ\1\<id>) are read from there.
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
        /// The band's gain, 0 at start.
        /// </summary>
        int Gain { get; set; }
    }

    /// <summary>
    /// The class of an equalizer: five factory profiles (IDs 0-4), the custom profiles saved under the user's equalizer
    /// key, and ten bands, "None" selected at start.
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
                bands[i] = new CxEQBandClass();
            }
            _bands = new ReadOnlyCollection<CxEQBand>(bands);
            UpdateEQProfiles();
        }

        /// <summary>
        /// The ID of the selected profile.
        /// </summary>
        public ushort EQProfileAsUshort
        {
            get { return _profileId; }
            set { _profileId = value; }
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
        /// ProfileName is one; the factory profiles stay.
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
                    using (RegistryKey profile = key.OpenSubKey(subKeyName))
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
    }

    /// <summary>
    /// A simulated equalizer band.
    /// </summary>
    internal sealed class CxEQBandClass : CxEQBand
    {
        public int Gain { get; set; }
    }
}
