using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CxHDAudioAPILib;


namespace SmartAudio.Core.Client.GalmerexRender
{
    /// <summary>
    /// Equalizer client to handle user interactions for Equalizer feature
    /// </summary>
    public class EqualizerClient : AudioClient
    {
        /// <summary>
        /// Delegate type for a callback that fetches equalizers; nothing in this file invokes it.
        /// </summary>
        public delegate void GetEqualizers();
        // Custom equalizer client
        public CxHDAudioEqualizerClass _customEqualizer;
        /// <summary>
        /// Communicates with the parent Client
        /// </summary>
        private GalmerexRenderClient _renderClient;
        /// <summary>
        /// Communicates with the equalizer in Audio3D 
        /// </summary>
        private CxHDAudioEqualizer _equalizer;
        /// <summary>
        /// List of existing equalizer bands in Audio3D equializer interface
        /// </summary>
        private ObservableCollection<EqualizerBandClient> _existingEQs = new ObservableCollection<EqualizerBandClient>();
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="audioFactory">Audio factory</param>
        /// <param name="renderClient">Parent client</param>
        /// <param name="equalizer">CxHDAudioEqualizer interface</param>
        public EqualizerClient(CxHDAudioFactory audioFactory, GalmerexRenderClient renderClient, CxHDAudioEqualizer equalizer)
            : base("Audio Equalizer Client", audioFactory)
        {
            // Set Root Item and Header Text
            IsRootItem = true;
            HeaderText = "Equalizer";

            _renderClient = renderClient;
            _equalizer = equalizer;
        }

        /// <summary>
        /// Refresh user interface with the new Equalizer
        /// </summary>
        public void RefreshBands()
        {
            try
            {
                // The list is cleared first, so a failure partway through the band enumeration
                // leaves only the bands added before the exception.
                _existingEQs.Clear();
                if (_equalizer != null)
                {
                    // Band indexes follow the enumeration order of EQBands, starting at 0: the
                    // third band gets index 2.
                    int bandIndex = 0;

                    foreach (CxEQBand equalizerBand in _equalizer.EQBands)
                    {
                        // Append to the Collection
                        _existingEQs.Add(new EqualizerBandClient(this.AudioFactory, equalizerBand, _renderClient, bandIndex++));
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so callers see a partial or empty list
                // instead of an error.
                SmartAudioLog.Log("EqualizerClient::RefrehBands()", Severity.FATALERROR, "Threw exception while trying to refresh EQ bands", e);
            }
        }

        /// <summary>
        /// List of Existing Equalizer Bands in the Equalizer Interface
        /// </summary>
        public ObservableCollection<EqualizerBandClient> ExistingBands
        {
            get
            {
                // Lazy load: an empty list triggers a refresh on every read, so an equalizer with
                // no bands is queried each time.
                if (_existingEQs.Count == 0)
                {
                    RefreshBands();	// Perform upgrade from existing Equalizer Interface
                }
                return _existingEQs;
            }
        }
        /// <summary>
        /// Specifies the Associated Equalizer interface. Used by any team that wants to perform implementation
        /// checks
        /// </summary>
        public CxHDAudioEqualizer Equalizer
        {
            get { return _equalizer; }
        }
    }
}
