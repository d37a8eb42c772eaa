// Stand-in for CxHDAudioAPILib, the HD audio driver's COM type library: equalizer profiles and bands, kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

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
    /// One equalizer band; the program uses no member of it.
    /// </summary>
    public interface CxEQBand
    {
    }

    /// <summary>
    /// The class of an equalizer: five factory profiles (IDs 0-4) and five bands, "None" selected at start.
    /// </summary>
    public class CxHDAudioEqualizerClass : CxHDAudioEqualizer
    {
        private readonly List<KeyValuePair<uint, string>> _profiles = new List<KeyValuePair<uint, string>>();
        private readonly ReadOnlyCollection<CxEQBand> _bands;
        private ushort _profileId;
        private double _endPointType;

        /// <summary>
        /// An equalizer with the factory profiles and five bands.
        /// </summary>
        public CxHDAudioEqualizerClass()
        {
            string[] names = { "None", "Flat", "Music", "Movies", "Voice" };
            for (int i = 0; i < names.Length; i++)
            {
                _profiles.Add(new KeyValuePair<uint, string>((uint)i, names[i]));
            }
            _bands = new ReadOnlyCollection<CxEQBand>(new CxEQBand[]
            {
                new CxEQBandClass(), new CxEQBandClass(), new CxEQBandClass(), new CxEQBandClass(), new CxEQBandClass()
            });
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
        /// The five bands.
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
        /// Removes the profile with this name and ID; nothing happens when there is none.
        /// </summary>
        public void DeleteCustomEQ(string name, ushort id)
        {
            _profiles.RemoveAll(profile => profile.Key == id && profile.Value == name);
        }

        /// <summary>
        /// The simulated list is always current, so there is nothing to read again.
        /// </summary>
        public void UpdateEQProfiles()
        {
        }
    }

    /// <summary>
    /// A simulated equalizer band.
    /// </summary>
    internal sealed class CxEQBandClass : CxEQBand
    {
    }
}
