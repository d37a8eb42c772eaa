/*
 * Groups six SRS sound controls under one non-root audio client. The constructor builds each one
 * around the same SRSClient, so they all act on one shared SRS state. Callers reach the controls
 * and the client through read-only properties. The label properties look up localized strings on
 * every read. On a language change the client raises a notification for each label so bound views
 * fetch the new text, then defers to the base handling.
 */
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Localization.Properties;

namespace SmartAudio.SRS.Client
{
    public class SRSPremiumSoundHDClient : AudioClient
    {
        private SRSClient                   _srsClient;
        private SRSSpaceSound               _srsSpace;
        private SRSTruBassSpeakerSizeSound  _srsTruBassSpeakerSizeSound;
        private SRSTruBassSound             _srsTruBassSound;
        private SRSTruVolume                _srsTruVolume;
        private SRSDialogClaritySound       _srsDialogClarity;
        private SRSDefinitionSound          _srsDefinitionSound;

        #region -- AudioObject Code ------

        /// <summary>
        /// The speaker-size and TruVolume controls receive the whole client manager, while the rest
        /// get only its audio factory. The speaker-size control uses the manager's jack enumerator
        /// to track plug events.
        /// </summary>
        public SRSPremiumSoundHDClient(IClientManager clientManager, SRSClient srsClient) : base("SRS Premium Sound HD", clientManager.AudioFactory)
        {
            IsRootItem              = false;
            _clientManager          = clientManager;
            _srsClient              = srsClient;
            _srsSpace               = new SRSSpaceSound((CxHDAudioFactory)clientManager.AudioFactory, _srsClient);
            _srsTruBassSpeakerSizeSound = new SRSTruBassSpeakerSizeSound(clientManager, _srsClient);
            _srsTruBassSound        = new SRSTruBassSound(clientManager.AudioFactory, _srsClient);
            _srsTruVolume           = new SRSTruVolume(clientManager, _srsClient);
            _srsDialogClarity       = new SRSDialogClaritySound(clientManager.AudioFactory, _srsClient);
            _srsDefinitionSound     = new SRSDefinitionSound(clientManager.AudioFactory, _srsClient);
        }

        /// <summary>
        /// Does nothing, since this class adds no event handlers of its own that would need
        /// removing.
        /// </summary>
        ~SRSPremiumSoundHDClient()
        {
        }

        /// <summary>
        /// The raised names must match the label property names exactly, because bound views
        /// re-read a property by the name raised.
        /// </summary>
        public override bool OnLanguageChanged(object reserved)
        {
            FirePropertyChanged("PresetsLabel");
            FirePropertyChanged("SpaceLabel");
            FirePropertyChanged("DefinitionLabel");
            FirePropertyChanged("DialogClarityLabel");
            FirePropertyChanged("TruBassLabel");
            FirePropertyChanged("SpeakerSizeLabel");
            FirePropertyChanged("TruVolumeLabel");

            return base.OnLanguageChanged(reserved);
        }

        #endregion

        #region -- All subObjects -----

        /// <summary>
        /// Each label getter reads SRSLocalizableStrings at call time with no caching, so it
        /// reflects whatever language is current.
        /// </summary>
        public string PresetsLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.PresetsLabel; }
        }

        public string SpaceLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.SpaceLabel; }
        }

        public string DefinitionLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.DefinitionLabel; }
        }

        public string DialogClarityLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.DialogClarityLabel; }
        }

        public string TruBassLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.TruBassLabel; }
        }

        public string SpeakerSizeLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.SpeakerSizeLabel; }
        }

        public string TruVolumeLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.TruVolumeLabel; }
        }

        /// <summary>
        /// Hands out the same client instance the sub-objects were built with, so callers see the
        /// state those controls change.
        /// </summary>
        public SRSClient SRSClient
        {
            get { return _srsClient; }
        }

        public SRSSpaceSound SRSSpace
        {
            get { return _srsSpace; }
        }

        public SRSTruBassSpeakerSizeSound SRSTruBassSpeakerSizeSound
        {
            get { return _srsTruBassSpeakerSizeSound; }
        }

        public SRSTruBassSound SRSTruBassSound
        {
            get { return _srsTruBassSound; }
        }

        public SRSTruVolume SRSTruVolume
        {
            get { return _srsTruVolume; }
        }

        public SRSDialogClaritySound SRSDialogClarity
        {
            get { return _srsDialogClarity; }
        }

        public SRSDefinitionSound SRSDefinitionSound
        {
            get { return _srsDefinitionSound; }
        }

        #endregion

        #region -- Header Text -----
        /// <summary>
        /// The header comes from the general resources rather than SRSLocalizableStrings, and this
        /// class's language handler does not raise it.
        /// </summary>
        public override string HeaderText
        {
            get
            {
                return Resources.SA_BTNSRS;
            }
        }
        #endregion

    }
}
