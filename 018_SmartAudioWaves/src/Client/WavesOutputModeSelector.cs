/*
 * Chooses the wrapper's output mode from the current speaker settings and keeps the wrapper in
 * step with them. SelectedItem derives a mode on every read from the SpeakerProperty given to the
 * constructor: the speaker type picks the family, and the size or model picks the member.
 * RefreshOutputMode writes that mode to WavesAPI.OutputMode when it differs. It runs at
 * construction, on restore to defaults, and when the client's SpeakerProperty reports a type, size
 * or model change. The Are...Selected properties sort the derived mode into internal, external and
 * headphone groups, using bound values in the enum to test the model ranges.
 */
using System;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using System.Windows;
using System.ComponentModel;
using SmartAudio.Core.Interfaces;
using MaxxAudioWrapperLib;

namespace SmartAudio.Waves.Client
{
    public class WavesOutputModeSelector : AudioClient
    {
        #region Types and Constants

        /// <summary>
        /// Values are cast to uint and passed to the wrapper unchanged as OutputMode, so
        /// renumbering a member changes what the wrapper receives. The *_First and *_Last members
        /// are range bounds only: SelectedItem never returns them, and the range checks below
        /// exclude them.
        /// </summary>
        public enum eWavesOutputModes
        {
            /// <summary>
            /// Values 0 to 6 are the generic modes, alternating headphones and external speakers by
            /// size after InternalSpeakers.
            /// </summary>
            InternalSpeakers = 0,
            HeadphonesSmall,
            ExternalSpeakersSmall,
            HeadphonesMedium,
            ExternalSpeakersMedium,
            HeadphonesLarge,
            ExternalSpeakersLarge,

            /// <summary>
            /// Headphone-model block: 19 is the lower bound, the models run 20 to 36 in declaration
            /// order, and 37 is the upper bound.
            /// </summary>
            Skullcandy_First = 19, // use in testing below
            Skullcandy_50_50 = 20,
            Skullcandy_Aviator,
            Skullcandy_Chops_Buds,
            Skullcandy_Chops_In_Ear,
            Skullcandy_Fix_Buds,
            Skullcandy_Fix_In_Ear,
            Skullcandy_Heavy_Medal,
            Skullcandy_Hesh,
            Skullcandy_Icon_2,
            Skullcandy_Ink_d,
            Skullcandy_Lowrider,
            Skullcandy_Merge,
            Skullcandy_Mix_Master,
            Skullcandy_Riff,
            Skullcandy_Skullcrushers,
            Skullcandy_Smokin_Buds,
            Skullcandy_Uprock,
            Skullcandy_Last = 37, // use in testing above

            /// <summary>
            /// Speaker-model block: 39 and 43 bound the models 40, 41 and 42.
            /// </summary>
            Torritix_Speakers_First = 39, // use in testing below
            Torritix_AY410 = 40,
            Torritix_AX210,
            Torritix_AX510,
            Torritix_Speakers_Last = 43, // use in testing above
        }
        #endregion

        private WavesClient _WavesClient;
        /// <summary>
        /// This is the source that SelectedItem reads, while change notifications come from
        /// _WavesClient.SpeakerProperty.
        /// </summary>
        private SpeakerProperty _SpeakerProperty;

        public WavesOutputModeSelector(IClientManager clientManager, WavesClient wavesClient, SpeakerProperty speakerProperty) : base("WavesOutputModeSelector", clientManager.AudioFactory)
        {
            IsRootItem = false;
            _WavesClient = wavesClient;
            _clientManager = clientManager;
            _SpeakerProperty = speakerProperty;

            // Syncs once before subscribing, so the wrapper matches the current speaker settings
            // even if no change event ever arrives.
            RefreshOutputMode();

            _WavesClient.SpeakerProperty.SubscribeToPropertyChanges(PlaybackModeChanged);
        }

        ~WavesOutputModeSelector()
        {
            if (_WavesClient != null)
            {
                _WavesClient.UnsubscribeFromPropertyChanges(PlaybackModeChanged);
            }
        }
        
        /// <summary>
        /// Only the four speaker-setting properties trigger a resync. Other properties, and other
        /// senders, are ignored.
        /// </summary>
        void PlaybackModeChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _WavesClient.SpeakerProperty)
            {
                if (e.PropertyName == "SpeakerType" ||
                    e.PropertyName == "SpeakerSize" ||
                    e.PropertyName == "SpeakerModel" ||
                    e.PropertyName == "HeadphoneModel")
                {
                    RefreshOutputMode();
                }
            }
            return;
        }

        /// <summary>
        /// Restore stores no mode of its own. It re-derives the mode from the speaker settings as
        /// they now stand and reports success.
        /// </summary>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            RefreshOutputMode();
            return true;
        }

        /// <summary>
        /// Writes only when there is a real difference, so repeated triggers with unchanged
        /// settings cause no wrapper write and no events. Listeners that only watch EffectsEnable
        /// are reached through its IsFeatureON event, even though that flag itself did not change.
        /// </summary>
        private void RefreshOutputMode()
        {
            uint currentOutputModeEnum = _WavesClient.WavesAPI.OutputMode;
            // SelectedItem is computed from the speaker settings, not read from the wrapper, so
            // this comparison finds when the wrapper's mode no longer matches them.
            eWavesOutputModes outputModeEnum = (eWavesOutputModes)SelectedItem;
            if (currentOutputModeEnum != (uint)outputModeEnum)
            {
                _WavesClient.WavesAPI.OutputMode = (uint)outputModeEnum;
                FirePropertyChanged("SelectedItem");
                _WavesClient.EffectsEnable.FirePropertyChanged("IsFeatureON"); // To force EQ to update its display
            }

            return;
        }

        #region Public methods and properties

        /// <summary>
        /// Read-only and recomputed on every access. HeadphonesMedium is the fallback for an
        /// unknown type, an unmatched model and an exception. Examples: Headphones with Large gives
        /// HeadphonesLarge (5), and ExternalSpeakers with Small gives ExternalSpeakersSmall (2).
        /// </summary>
        public eWavesOutputModes SelectedItem
        {
            get
            {
                eWavesOutputModes outputModeEnum = eWavesOutputModes.HeadphonesMedium;
                try
                {
                    // Read once so that every branch tests the same value.
                    SpeakerProperty.eSpeakerTypes speakerType = _SpeakerProperty.SpeakerType;
                    if (speakerType == SpeakerProperty.eSpeakerTypes.Speakers)
                    {
                        outputModeEnum = eWavesOutputModes.InternalSpeakers;
                    }
                    else if (speakerType == SpeakerProperty.eSpeakerTypes.Headphones)
                    {
                        switch (_SpeakerProperty.SpeakerSize)
                        {
                            case SpeakerProperty.eSpeakerSizes.Small:
                                outputModeEnum = eWavesOutputModes.HeadphonesSmall;
                                break;
                            case SpeakerProperty.eSpeakerSizes.Medium:
                                outputModeEnum = eWavesOutputModes.HeadphonesMedium;
                                break;
                            case SpeakerProperty.eSpeakerSizes.Large:
                                outputModeEnum = eWavesOutputModes.HeadphonesLarge;
                                break;
                            // An unknown size is logged and falls back to the Medium mode of the
                            // same family.
                            default:
                                SmartAudioLog.Log("WavesOutputModeSelector::SelectedItem.get()", Severity.Error, "Invalid Speaker Size for Headphones: " + _SpeakerProperty.SpeakerSize);
                                outputModeEnum = eWavesOutputModes.HeadphonesMedium;
                                break;
                        }
                    }
                    else if (speakerType == SpeakerProperty.eSpeakerTypes.ExternalSpeakers)
                    {
                        switch (_SpeakerProperty.SpeakerSize)
                        {
                            case SpeakerProperty.eSpeakerSizes.Small:
                                outputModeEnum = eWavesOutputModes.ExternalSpeakersSmall;
                                break;
                            case SpeakerProperty.eSpeakerSizes.Medium:
                                outputModeEnum = eWavesOutputModes.ExternalSpeakersMedium;
                                break;
                            case SpeakerProperty.eSpeakerSizes.Large:
                                outputModeEnum = eWavesOutputModes.ExternalSpeakersLarge;
                                break;
                            default:
                                SmartAudioLog.Log("WavesOutputModeSelector::SelectedItem.get()", Severity.Error, "Invalid Speaker Size for External Speakers: " + _SpeakerProperty.SpeakerSize);
                                outputModeEnum = eWavesOutputModes.ExternalSpeakersMedium;
                                break;
                        }
                    }
                    else if (speakerType == SpeakerProperty.eSpeakerTypes.CustomHeadphones)
                    {
                        // Each headphone model maps to the enum member of the same name through
                        // explicit cases, so the numeric values of the two enums need not match.
                        switch (_SpeakerProperty.HeadphoneModel)
                        {
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_50_50:
                                outputModeEnum = eWavesOutputModes.Skullcandy_50_50;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Aviator:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Aviator;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Chops_Buds:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Chops_Buds;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Chops_In_Ear:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Chops_In_Ear;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Fix_Buds:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Fix_Buds;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Fix_In_Ear:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Fix_In_Ear;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Heavy_Medal:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Heavy_Medal;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Hesh:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Hesh;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Icon_2:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Icon_2;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Ink_d:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Ink_d;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Lowrider:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Lowrider;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Merge:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Merge;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Mix_Master:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Mix_Master;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Riff:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Riff;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Skullcrushers:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Skullcrushers;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Smokin_Buds:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Smokin_Buds;
                                break;
                            case SpeakerProperty.eHeadphoneModels.Skullcandy_Uprock:
                                outputModeEnum = eWavesOutputModes.Skullcandy_Uprock;
                                break;

                            // A model with no case here falls back to the generic HeadphonesMedium
                            // mode.
                            default:
                                SmartAudioLog.Log("WavesOutputModeSelector::SelectedItem.get()", Severity.Error, "Invalid Speaker Size for Custom Headphones: " + _SpeakerProperty.HeadphoneModel);
                                outputModeEnum = eWavesOutputModes.HeadphonesMedium;
                                break;
                        }
                    }
                    else if (speakerType == SpeakerProperty.eSpeakerTypes.CustomSpeakers)
                    {
                        // Speaker models also map by name. An unmatched model falls back to
                        // HeadphonesMedium, not to an external-speaker mode.
                        switch (_SpeakerProperty.SpeakerModel)
                        {
                            case SpeakerProperty.eSpeakerModels.Torritix_AY410:
                                outputModeEnum = eWavesOutputModes.Torritix_AY410;
                                break;
                            case SpeakerProperty.eSpeakerModels.Torritix_AX210:
                                outputModeEnum = eWavesOutputModes.Torritix_AX210;
                                break;
                            case SpeakerProperty.eSpeakerModels.Torritix_AX510:
                                outputModeEnum = eWavesOutputModes.Torritix_AX510;
                                break;
                            default:
                                SmartAudioLog.Log("WavesOutputModeSelector::SelectedItem.get()", Severity.Error, "Invalid Speaker Size for Custom Speakers: " + _SpeakerProperty.SpeakerModel);
                                outputModeEnum = eWavesOutputModes.HeadphonesMedium;
                                break;
                        }
                    }
                    else
                    {
                        // An unrecognised type is logged, and the initial HeadphonesMedium is
                        // returned.
                        SmartAudioLog.Log("WavesOutputModeSelector::SelectedItem.get()", Severity.Error, "Invalid Speaker Type: " + speakerType);
                    }
                }
                catch (Exception e)
                {
                    // After an exception, the getter returns whatever mode was assigned before the
                    // throw, or HeadphonesMedium if none was.
                    SmartAudioLog.Log("WavesOutputModeSelector::SelectedItem.get()", Severity.Error, e);
                }

                return outputModeEnum;
            }
        }

        /// <summary>
        /// Each Are...Selected property calls SelectedItem afresh, so its answer reflects the
        /// speaker settings at the moment of the call.
        /// </summary>
        public bool AreInternalSpeakersSelected
        {
            get
            {
                return SelectedItem == eWavesOutputModes.InternalSpeakers;
            }
        }

        public bool AreTorritixSpeakersSelected
        {
            get
            {
                eWavesOutputModes selected = SelectedItem;
                // The strict comparisons exclude the bounds 39 and 43, so only 40 to 42 match; a
                // new speaker model must be numbered between them.
                return (selected > eWavesOutputModes.Torritix_Speakers_First) && (selected < eWavesOutputModes.Torritix_Speakers_Last);
            }
        }

        public bool ArePelbeniaHeadphonesSelected
        {
            get
            {
                eWavesOutputModes selected = SelectedItem;
                // The bounds 19 and 37 are excluded, so 20 to 36 match; a new headphone model must
                // stay between them.
                return (selected > eWavesOutputModes.Skullcandy_First) && (selected < eWavesOutputModes.Skullcandy_Last);
            }
        }

        public bool AreExternalSpeakersSelected
        {
            get
            {
                switch (SelectedItem)
                {
                    case eWavesOutputModes.ExternalSpeakersSmall:
                    case eWavesOutputModes.ExternalSpeakersMedium:
                    case eWavesOutputModes.ExternalSpeakersLarge:
                        return true;
                }

                // Generic external sizes match directly. Otherwise the speaker-model range
                // decides, so a custom speaker model also counts as external speakers.
                return AreTorritixSpeakersSelected;
            }
        }

        public bool AreHeadphonesSelected
        {
            get
            {
                switch (SelectedItem)
                {
                    case eWavesOutputModes.HeadphonesSmall:
                    case eWavesOutputModes.HeadphonesMedium:
                    case eWavesOutputModes.HeadphonesLarge:
                        return true;
                }
                // In the same way, a custom headphone model counts as headphones. InternalSpeakers
                // counts as neither.
                return ArePelbeniaHeadphonesSelected;
            }
        }

        #endregion
    }
}
