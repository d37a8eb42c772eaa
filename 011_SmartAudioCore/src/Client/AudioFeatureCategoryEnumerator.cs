/*
 * Keeps one process-wide dictionary of audio client categories keyed by each category's UniqueID,
 * plus a typed slot for each of six known categories. Assigning a typed property first calls
 * RegisterNewCategory. The typed field changes only when the dictionary accepts the category;
 * otherwise a warning is logged and the previous value stays. Nothing here removes entries, so a
 * registered UniqueID stays taken for the life of the process and a second category with the same
 * key is rejected. All members are static, so every caller shares this one registry.
 */
using System;
using System.Collections.Generic;
namespace SmartAudio.Core.Client
{

    public sealed class AudioFeatureCategoryEnumerator
    {
        /// <summary>
        /// Holds every category accepted so far, whether it came through a typed property or a
        /// direct RegisterNewCategory call. It is the same object that RegisteredFeatures returns
        /// and replaces.
        /// </summary>
        public  static Dictionary<string, AudioClientCategory> _registeredFeatures;

        /// <summary>
        /// Each of these fields changes only after its category was added to the dictionary. Each
        /// stays null until a successful assignment.
        /// </summary>
        private static MainCategory _mainAudioCategory;
        private static SpeakerCategory _speakerCategory;
        private static HeaphoneCategory _headphoneCategory;
        private static AdvancedCategory _advancedCategory;
        private static MicrophoneCategory _microphoneCategory;
        private static AudioJacksCategory _jacksCategory;

        /// <summary>
        /// Runs before the first use of any static member, so the dictionary exists before any
        /// registration is tried.
        /// </summary>
        static AudioFeatureCategoryEnumerator()
        {
            _registeredFeatures = new Dictionary<string, AudioClientCategory>();
        }
        /// <summary>
        /// This property exposes _registeredFeatures.
        /// </summary>
        public static Dictionary<string, AudioClientCategory> RegisteredFeatures { get { return _registeredFeatures; } set { _registeredFeatures = value; } }

        /// <summary>
        /// Adds the category under its UniqueID and reports whether that worked. Dictionary.Add
        /// throws on a duplicate or null key; that exception is caught, logged as a fatal error
        /// with the category's ShortName, and turned into false, so callers check a flag instead of
        /// handling an exception.
        /// </summary>
        public static bool RegisterNewCategory(AudioClientCategory featureCategory)
        {
            try
            {
                // For example, if two categories both have the UniqueID "Speakers", the first is
                // stored and the second returns false.
                _registeredFeatures.Add(featureCategory.UniqueID, featureCategory);
            }
            catch (System.Exception exp)
            {
                SmartAudioLog.Log("AudioFeatureCategoryEnumerator::RegisterNewCategory()", Severity.FATALERROR, "Category registration failed for " + featureCategory.ShortName, exp);
                return false;
            }

            return true;
        }
        public static MainCategory MainAudioCategory
        {
            get { return _mainAudioCategory; }
            // A null assignment is ignored and keeps the current category. A rejected registration
            // adds this warning to the fatal error RegisterNewCategory already logged. Assigning
            // the same instance again is also rejected, because its key is already present.
            set
            {
                if (null == value)
                    return;

                if (RegisterNewCategory(value) == true)
                {
                    _mainAudioCategory = value;
                }
                else
                {
                    SmartAudioLog.Log("AudioFeatureCategoryEnumerator::MainCategory:set", Severity.WARNING, "Category registration failed for " + value.ShortName);
                }
            }
        }
        public static SpeakerCategory SpeakerCategory
        {
            get { return _speakerCategory; }
            // Same rule as MainAudioCategory: the field changes only if the dictionary accepted
            // the value.
            set
            {
                if (null == value)
                    return;

                if (RegisterNewCategory(value) == true)
                {
                    _speakerCategory = value;
                }
                else
                {
                    SmartAudioLog.Log("AudioFeatureCategoryEnumerator::SpeakerCategory:set", Severity.WARNING, "Category registration failed for " + value.ShortName);
                }
            }
        }
        public static HeaphoneCategory HeadPhoneCategory
        {
            get { return _headphoneCategory; }
            // A headphone category whose UniqueID matches any category already registered, of any
            // kind, is rejected here.
            set
            {
                if (null == value)
                    return;

                if (RegisterNewCategory(value) == true)
                {
                    _headphoneCategory = value;
                }
                else
                {
                    SmartAudioLog.Log("AudioFeatureCategoryEnumerator::HeaphoneCategory:set", Severity.WARNING, "Category registration failed for " + value.ShortName);
                }
            }
        }
        public static AdvancedCategory AdvancedCategory
        {
            get { return _advancedCategory; }
            set
            {
                if (null == value)
                    return;

                if (RegisterNewCategory(value) == true)
                {
                    _advancedCategory = value;
                }
                else
                {
                    SmartAudioLog.Log("AudioFeatureCategoryEnumerator::AdvancedCategory:set", Severity.WARNING, "Category registration failed for " + value.ShortName);
                }
            }
        }
        public static MicrophoneCategory MicrophoneCategory
        {
            get { return _microphoneCategory; }
            // Null is ignored; a duplicate key leaves the previous microphone category in place.
            set
            {
                if (null == value)
                    return;

                if (RegisterNewCategory(value) == true)
                {
                    _microphoneCategory = value;
                }
                else
                {
                    SmartAudioLog.Log("AudioFeatureCategoryEnumerator::MicrophoneCategory:set", Severity.WARNING, "Category registration failed for " + value.ShortName);
                }
            }
        } //end of MicrophoneCategory
        public static AudioJacksCategory AudioJacksCategory
        {
            get { return _jacksCategory; }
            // Same registration rule as the other typed setters.
            set
            {
                if (null == value)
                    return;

                if (RegisterNewCategory(value) == true)
                {
                    _jacksCategory = value;
                }
                else
                {
                    SmartAudioLog.Log("AudioFeatureCategoryEnumerator::AudioJacksCategory:set", Severity.WARNING, "Category registration failed for " + value.ShortName);
                }
            }
        } //end of AudioJacksCategory

    }  //end of AudioFeatureCategoryEnumerator 
} //end of namespeace
