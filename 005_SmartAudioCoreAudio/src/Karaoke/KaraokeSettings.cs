/*
 * Passes karaoke-related settings straight between callers and the audio driver. These are on/off
 * flags and levels for karaoke, magic voice, mic echo, key shifting and vocal cancellation, plus
 * the magic voice type and a reset. Every method follows one pattern: start from -1, make a single
 * DriverAPI call, log an error when the driver returns -1 or throws, and hand the driver's integer
 * back unchanged. The class has no fields of its own, so each getter asks the driver afresh.
 * Values are forwarded without range checks, which leaves deciding what is valid to the driver.
 */
using System;

using SmartAudio.Core.AudioDriverAPI;
using SmartAudio.HP;

namespace SmartAudio.Core.Audio.Karaoke
{
    /// <summary>
    /// The name "Karaoke" and the feature factory go to ModelBase; the methods below use only the
    /// static DriverAPI and the logger.
    /// </summary>
    public class KaraokeSettings : ModelBase
    {
        public KaraokeSettings(CxAudioFeatureFactory audioFeatureFactory)
            : base("Karaoke", audioFeatureFactory)
        {
        }

        /// <summary>
        /// Sends flag to the driver as given and returns the driver's result. A -1 means either
        /// that the driver reported failure or that the call threw; the two cases are told apart
        /// only in the log. Other negative codes pass back without a log entry.
        /// </summary>
        public int SetKaraokeFlag(int flag)
        {
            // Seeded with -1 so that an exception before assignment still returns the failure
            // value.
            int ret = -1;
            try
            {
                ret = DriverAPI.setKaraokeFlag(flag);
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.SetKaraokeFlag()", Severity.Error, "DriverAPI.setKaraokeFlag() with " + flag + " Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.SetKaraokeFlag()", Severity.Error, "DriverAPI.setKaraokeFlag() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Reads the karaoke flag from the driver on each call; nothing is cached. A driver -1 and
        /// a thrown exception both come back as -1, so -1 cannot serve as a valid flag value.
        /// </summary>
        public int GetKaraokeFlag()
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.getKaraokeFlag();
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.GetKaraokeFlag()", Severity.Error, "DriverAPI.getKaraokeFlag() Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.GetKaraokeFlag()", Severity.Error, "DriverAPI.getKaraokeFlag() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Same set pattern as SetKaraokeFlag, applied to the magic voice switch. The flag is
        /// forwarded without checking that it is 0 or 1.
        /// </summary>
        public int SetMagicVoiceFlag(int flag)
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.setMagicVoiceFlag(flag);
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.SetMagicVoiceFlag()", Severity.Error, "DriverAPI.setMagicVoiceFlag() with " + flag + " Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.SetMagicVoiceFlag()", Severity.Error, "DriverAPI.setMagicVoiceFlag() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Returns the driver's magic voice flag, or -1 when the read failed or threw.
        /// </summary>
        public int GetMagicVoiceFlag()
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.getMagicVoiceFlag();
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.GetMagicVoiceFlag()", Severity.Error, "DriverAPI.getMagicVoiceFlag() Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.GetMagicVoiceFlag()", Severity.Error, "DriverAPI.getMagicVoiceFlag() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Asks the driver to reset the karaoke page settings in one call. Nothing is reset on this
        /// side, so values a caller read earlier may be stale afterwards and should be read again.
        /// </summary>
        public int ResetKaraokeSettings()
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.resetKaraokeMagicPage();
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.ResetKaraokeSettings()", Severity.Error, "DriverAPI.resetKaraokeMagicPage() Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.ResetKaraokeSettings()", Severity.Error, "DriverAPI.resetKaraokeMagicPage() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Returns the magic voice type number the driver reports. Which number means which voice
        /// is decided by the driver, not here; -1 signals failure.
        /// </summary>
        public int GetMagicVoiceType()
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.getMagicVoiceType();
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.GetMagicVoiceType()", Severity.Error, "DriverAPI.getMagicVoiceType() Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.GetMagicVoiceType()", Severity.Error, "DriverAPI.getMagicVoiceType() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Forwards the value unchanged to setMagicVoiceType. For example, SetMagicVoiceType(3)
        /// sends 3 and returns whatever the driver answers, logging only when that answer is -1.
        /// </summary>
        public int SetMagicVoiceType(int flag)
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.setMagicVoiceType(flag);
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.SetMagicVoiceType()", Severity.Error, "DriverAPI.setMagicVoiceType() with " + flag + " Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.SetMagicVoiceType()", Severity.Error, "DriverAPI.setMagicVoiceType() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Reads the mic echo on/off flag; -1 means the read failed or threw.
        /// </summary>
        public int GetMicEchoFlag()
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.getMicEchoFlag();
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.GetMicEchoFlag()", Severity.Error, "DriverAPI.getMicEchoFlag() Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.GetMicEchoFlag()", Severity.Error, "DriverAPI.getMicEchoFlag() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Switches mic echo per flag. The echo amount is a separate call, SetMicEchoEffect, so
        /// callers set the two independently.
        /// </summary>
        public int SetMicEchoFlag(int flag)
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.setMicEchoFlag(flag);
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.SetMicEchoFlag()", Severity.Error, "DriverAPI.setMicEchoFlag() with " + flag + " Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.SetMicEchoFlag()", Severity.Error, "DriverAPI.setMicEchoFlag() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Sends an echo level with no bounds applied here, so an out-of-range level reaches the
        /// driver as is. Only a -1 answer is logged.
        /// </summary>
        public int SetMicEchoEffect(int level)
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.setMicEchoEffect(level);
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.SetMicEchoEffect()", Severity.Error, "DriverAPI.setMicEchoEffect() with " + level + " Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.SetMicEchoEffect()", Severity.Error, "DriverAPI.setMicEchoEffect() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Returns the current echo level from the driver. Because -1 is the failure value, a level
        /// of -1 cannot be told apart from an error.
        /// </summary>
        public int GetMicEchoEffect()
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.getMicEchoEffect();
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.GetMicEchoEffect()", Severity.Error, "DriverAPI.getMicEchoEffect() Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.GetMicEchoEffect()", Severity.Error, "DriverAPI.getMicEchoEffect() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Switches key shifting on or off; the shift amount itself goes through
        /// SetKeyShiftingEffect.
        /// </summary>
        public int SetKeyShiftingFlag(int flag)
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.setKeyShiftingFlag(flag);
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.SetKeyShiftingFlag()", Severity.Error, "DriverAPI.setKeyShiftingFlag() with " + flag + " Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.SetKeyShiftingFlag()", Severity.Error, "DriverAPI.setKeyShiftingFlag() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Reads the key shifting flag fresh from the driver; -1 covers both a driver failure and
        /// an exception.
        /// </summary>
        public int GetKeyShiftingFlag()
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.getKeyShiftingFlag();
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.GetKeyShiftingFlag()", Severity.Error, "DriverAPI.getKeyShiftingFlag() Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.GetKeyShiftingFlag()", Severity.Error, "DriverAPI.getKeyShiftingFlag() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Sends a key shift value; the parameter is an amount passed straight to
        /// setKeyShiftingEffect, despite its name. A negative shift other than -1 would come back
        /// from the driver unlogged if the driver echoed it.
        /// </summary>
        public int SetKeyShiftingEffect(int flag)
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.setKeyShiftingEffect(flag);
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.SetKeyShiftingEffect()", Severity.Error, "DriverAPI.setKeyShiftingEffect() with " + flag + " Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.SetKeyShiftingEffect()", Severity.Error, "DriverAPI.setKeyShiftingEffect() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Returns the driver's key shift value. If the driver allowed -1 as a shift, it would be
        /// logged and reported as a failure.
        /// </summary>
        public int GetKeyShiftingEffect()
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.getKeyShiftingEffect();
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.GetKeyShiftingEffect()", Severity.Error, "DriverAPI.getKeyShiftingEffect() Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.GetKeyShiftingEffect()", Severity.Error, "DriverAPI.getKeyShiftingEffect() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Switches vocal cancellation per flag, independent of its level set through
        /// SetVocalCancellationEffect.
        /// </summary>
        public int SetVocalCancellationFlag(int flag)
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.setVocalCancellationFlag(flag);
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.SetVocalCancellationFlag()", Severity.Error, "DriverAPI.setVocalCancellationFlag() with " + flag + " Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.SetVocalCancellationFlag()", Severity.Error, "DriverAPI.setVocalCancellationFlag() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Reads the vocal cancellation flag; a failed or throwing read yields -1.
        /// </summary>
        public int GetVocalCancellationFlag()
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.getVocalCancellationFlag();
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.GetVocalCancellationFlag()", Severity.Error, "DriverAPI.getVocalCancellationFlag() Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.GetVocalCancellationFlag()", Severity.Error, "DriverAPI.getVocalCancellationFlag() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Sends a vocal cancellation level unchecked and returns the driver's answer. An exception
        /// is logged and returns -1.
        /// </summary>
        public int SetVocalCancellationEffect(int level)
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.setVocalCancellationEffect(level);
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.SetVocalCancellationEffect()", Severity.Error, "DriverAPI.setVocalCancellationEffect() with " + level + " Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.SetVocalCancellationEffect()", Severity.Error, "DriverAPI.setVocalCancellationEffect() Failed with exception ", e);
            }
            return ret;
        }

        /// <summary>
        /// Reads the vocal cancellation level from the driver on every call, with the same -1
        /// failure convention as the other getters.
        /// </summary>
        public int GetVocalCancellationEffect()
        {
            int ret = -1;
            try
            {
                ret = DriverAPI.getVocalCancellationEffect();
                if (ret == -1)
                {
                    SmartAudioLog.Log("KaraokeSettings.GetVocalCancellationEffect()", Severity.Error, "DriverAPI.getVocalCancellationEffect() Failed and returned " + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("KaraokeSettings.GetVocalCancellationEffect()", Severity.Error, "DriverAPI.getVocalCancellationEffect() Failed with exception ", e);
            }
            return ret;
        }

    }
}
