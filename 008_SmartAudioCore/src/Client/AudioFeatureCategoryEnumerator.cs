/*
 * Keeps one process-wide registry of audio client categories keyed by UniqueID, plus a typed slot
 * each for the main, speaker, headphone, advanced, microphone and jacks categories. Each typed
 * setter ignores null, passes the value to RegisterNewCategory, and stores it in its slot only
 * when that registration succeeds, so a slot is filled only after its category has been added to
 * the dictionary. All state is static and shared by every caller.
 */
using System;
using System.Collections.Generic;

namespace SmartAudio.Core.Client
{
    public sealed class AudioFeatureCategoryEnumerator
    {
        #region Data Members

        /// <summary>
        /// Maps UniqueID to category and holds every category added through RegisterNewCategory,
        /// whether it came through a typed setter or a direct call.
        /// </summary>
        public static Dictionary<string, AudioClientCategory> _registeredFeatures;
        private static MainCategory _mainAudioCategory;
        private static SpeakerCategory _speakerCategory;
        private static HeaphoneCategory _headphoneCategory;
        private static AdvancedCategory _advancedCategory;
        private static MicrophoneCategory _microphoneCategory;
        private static AudioJacksCategory _jacksCategory;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the dictionary before any member is first used, so RegisterNewCategory can call
        /// Add without a null check.
        /// </summary>
        static AudioFeatureCategoryEnumerator()
        {
            _registeredFeatures = new Dictionary<string, AudioClientCategory>();
        }

        /// <summary>
        /// Registers an Audio Storage Category
        /// </summary>
        /// <param name="featureCategory">Audio Storage Category  Object</param>
        /// <returns>success status</returns>
        public static bool RegisterNewCategory(AudioClientCategory featureCategory)
        {
            try
            {
                // Add throws on a key already present, so a second category with the same UniqueID
                // is refused. Each category subclass passes a fixed ID to its base; for example,
                // every MainCategory uses "Main Category", so registering a second MainCategory
                // fails.
                _registeredFeatures.Add(featureCategory.UniqueID, featureCategory);
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("AudioFeatureCategoryEnumerator::RegisterNewCategory()",
                                  Severity.FATALERROR,
                                  "Category registration failed for " + featureCategory.ShortName,
                                  exception);
                // The exception is logged and swallowed, and callers see only false.
                return false;
            }
            return true;
        }

        #endregion

        public static Dictionary<string, AudioClientCategory> RegisteredFeatures
        {
            get { return _registeredFeatures; }
            // Replacing the dictionary leaves the typed slots holding whatever categories they
            // had.
            set { _registeredFeatures = value; }
        }

        public static MainCategory MainAudioCategory
        {
            get { return _mainAudioCategory; }

            set
            {
                // A null value is ignored without logging, and the current category stays in
                // place.
                if (value != null)
                {
                    // On failure, RegisterNewCategory has already logged a fatal error; this
                    // branch adds a warning and keeps the previous category. When a new category
                    // with a different key replaces an old one, the old entry stays in the
                    // dictionary.
                    if (RegisterNewCategory(value))
                    {
                        _mainAudioCategory = value;
                    }
                    else
                    {
                        SmartAudioLog.Log("AudioFeatureCategoryEnumerator::MainCategory:set",
                                          Severity.WARNING, "Category registration failed for " + value.ShortName);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same register-then-store steps as MainAudioCategory. Assigning the same
        /// instance again fails as a duplicate key and leaves the slot unchanged.
        /// </summary>
        public static SpeakerCategory SpeakerCategory
        {
            get { return _speakerCategory; }

            set
            {
                if (value != null)
                {
                    if (RegisterNewCategory(value))
                    {
                        _speakerCategory = value;
                    }
                    else
                    {
                        SmartAudioLog.Log("AudioFeatureCategoryEnumerator::SpeakerCategory:set",
                                          Severity.WARNING, "Category registration failed for " + value.ShortName);
                    }
                }
            }
        }

        public static HeaphoneCategory HeadPhoneCategory
        {
            get { return _headphoneCategory; }

            set
            {
                if (value != null)
                {
                    if (RegisterNewCategory(value))
                    {
                        _headphoneCategory = value;
                    }
                    else
                    {
                        SmartAudioLog.Log("AudioFeatureCategoryEnumerator::HeaphoneCategory:set",
                                          Severity.WARNING, "Category registration failed for " + value.ShortName);
                    }
                }
            }
        }

        public static AdvancedCategory AdvancedCategory
        {
            get { return _advancedCategory; }

            set
            {
                if (value != null)
                {
                    if (RegisterNewCategory(value))
                    {
                        _advancedCategory = value;
                    }
                    else
                    {
                        SmartAudioLog.Log("AudioFeatureCategoryEnumerator::AdvancedCategory:set",
                                          Severity.WARNING, "Category registration failed for " + value.ShortName);
                    }
                }
            }
        }

        public static MicrophoneCategory MicrophoneCategory
        {
            get { return _microphoneCategory; }

            set
            {
                if (value != null)
                {
                    if (RegisterNewCategory(value))
                    {
                        _microphoneCategory = value;
                    }
                    else
                    {
                        SmartAudioLog.Log("AudioFeatureCategoryEnumerator::MicrophoneCategory:set",
                                          Severity.WARNING, "Category registration failed for " + value.ShortName);
                    }
                }
            }
        }

        /// <summary>
        /// This is the last typed slot; like the others, it cannot be cleared by assigning null.
        /// </summary>
        public static AudioJacksCategory AudioJacksCategory
        {
            get { return _jacksCategory; }

            set
            {
                if (value != null)
                {
                    if (RegisterNewCategory(value))
                    {
                        _jacksCategory = value;
                    }
                    else
                    {
                        SmartAudioLog.Log("AudioFeatureCategoryEnumerator::AudioJacksCategory:set",
                                          Severity.WARNING, "Category registration failed for " + value.ShortName);
                    }
                }
            }
        }

    }

}
