/*
 * Asks the user before a headphone volume goes above a fixed threshold, and keeps the answer for
 * as long as the volume stays above it. The manager is reached through a lazily created singleton,
 * so the allow flag and the last checked volume are shared by all callers. HeadPhoneLimitCheck
 * returns true when the caller may apply the volume, and false when the user refused in the
 * dialog.
 */
using SmartAudio.Core;
using SmartAudio.Core.Shared;
using SmartAudio.HP.Client.MixerPage;
using SmartAudio.Localization.Properties;
using System.Windows;

namespace SmartAudio.HP.Client.MixerPage
{
    class HeadPhoneLimiterMgr
    {
        #region Singleton
        /// <summary>
        /// Marked volatile so the unlocked null check in Singleton reads a fully published
        /// instance; the second check inside the lock stops two threads from each creating one.
        /// </summary>
        private static volatile HeadPhoneLimiterMgr _Instance = null;
        private static object _InstanceLock = new object();
        internal static HeadPhoneLimiterMgr Singleton
        {
            get
            {
                if (_Instance == null)
                {
                    lock (_InstanceLock)
                    {
                        if (_Instance == null)
                        {
                            _Instance = new HeadPhoneLimiterMgr();
                        }
                    }
                }
                return _Instance;
            }
        }
        #endregion

        /// <summary>
        /// Set when the user allows a level above the threshold; any call that does not cross the
        /// threshold clears it.
        /// </summary>
        private bool _bAllowed = false;
        /// <summary>
        /// Set while the dialog is open, so any check made during that time returns true without
        /// prompting or changing state.
        /// </summary>
        private bool _bIsShowMessage = false;
        /// <summary>
        /// The volume from the previous check, used to spot an upward crossing of the threshold and
        /// not just any value above it.
        /// </summary>
        private double _PreviousCheckVolume = 0;

        public HeadPhoneLimiterMgr() { }

        public bool HeadPhoneLimitCheck(double nVolume)
        {
            bool HeadphoneSetVolume = true;

            if (!_bIsShowMessage)
            {
                uint nThreshold = GlobalDefinitions.HeadphoneLimitThreshold;
                // A prompt is only shown on a rise from at or below the threshold to above it. For
                // example, with a threshold of 60, a move from 55 to 70 prompts, but a move from
                // 70 to 75 does not.
                if (nVolume > nThreshold && _PreviousCheckVolume <= nThreshold)
                {
                    if (!_bAllowed)
                    {
                        _bIsShowMessage = true;

                        MetroMessageBox window = new MetroMessageBox(Resources.SA_HEADPHONE_LIMITER_BOX_TEXT1, Resources.SA_HEADPHONE_LIMITER_BOX_TEXT2,
                            Resources.SA_ALLOW, Resources.SA_DONT_ALLOW);
                        if (window.ShowDialog() == true)
                        {
                            _bAllowed = true;
                            _PreviousCheckVolume = nVolume;
                        }
                        else
                        {
                            HeadphoneSetVolume = false;
                            // On refusal the stored volume drops back to the threshold, so the
                            // next request above it counts as a new crossing and prompts again.
                            _PreviousCheckVolume = nThreshold;
                        }

                        _bIsShowMessage = false;
                    }
                }
                else
                {
                    // No crossing, so the allowance is cleared and the volume is stored as the new
                    // baseline.
                    _bAllowed = false;
                    _PreviousCheckVolume = nVolume;
                }
            }

            return HeadphoneSetVolume;
        }

        public uint HeadPhoneLimitThreshold
        {
            get
            {
                return GlobalDefinitions.HeadphoneLimitThreshold;
            }
        }
    }
}
