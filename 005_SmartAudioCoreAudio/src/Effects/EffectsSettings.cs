/*
 * Wraps driver calls for the equalizer and the environment effect. Each method calls one or two
 * DriverAPI functions, logs a -1 result or an exception, and returns the driver's code, with -1
 * also standing for an exception. The properties go through these methods on every access and
 * cache the last values in three fields that start at -1. Environment index and room size reach
 * the driver only as a pair, so setting one needs a value for the other. When the other field is
 * still -1, its getter is called first to fetch the driver's current pair.
 */
namespace SmartAudio.Core.Audio.Effects
{
    #region Using Directives

    using System;
    using System.Runtime.InteropServices;

    using SmartAudio.Core.AudioDriverAPI;
    using SmartAudio.Core.AudioDriverAPI.Types;
    using SmartAudio.HP;

    #endregion

    public class EffectsSettings : ModelBase
    {
        #region Private Members

        /// <summary>
        /// Last room size read from or sent to the driver; -1 means none is known yet, which makes
        /// the CurrentEnvironment setter fetch the pair before sending.
        /// </summary>
        private int _currentRoomSize = -1;

        /// <summary>
        /// Last environment index read or sent; -1 makes the CurrentRoomSize setter fetch the
        /// driver's pair first.
        /// </summary>
        private int _currentEnvironment = -1;

        /// <summary>
        /// Last equalizer type read or set; it is overwritten on every read of
        /// CurrentEqualizerProfile, so it is only a copy of the latest result.
        /// </summary>
        private int _currentEqualizerProfile = -1;

        #endregion

        #region Constructors and Destructors

        public EffectsSettings(CxAudioFeatureFactory cxFeatureFactory)
            : base("Effects Settings", cxFeatureFactory)
        {
            
        }

        #endregion

        #region Public Methods

        public int SetEQType(int eqType)
        {
            // Stays -1 if the driver call throws, so callers see the same value for a driver
            // failure and for an exception.
            var returnValue = -1;
            try
            {
                returnValue = DriverAPI.setEQType(eqType);

                if (returnValue == -1)
                {
                    SmartAudioLog.Log(
                        "EffectsSettings.SetEQType()",
                        Severity.Debug_Exceptions,
                        "DriverAPI.setEQType()+ with type=" + eqType + " Failed and returned " + returnValue);
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("EffectsSettings.SetEQType()", Severity.Debug_Exceptions, 
                    "DriverAPI.setEQType() Failed with exception ", exc);
            }

            return returnValue;
        }

        public int GetEqualizerBandSettings(int eqType, ref eqSettingDesc eqSetting)
        {         
            var returnValue = -1;
            try
            {
                // Marshal.SizeOf gives the descriptor's unmanaged size, which is written into the
                // descriptor before it is passed by ref to the driver.
                eqSetting.SizeOfStucture = Marshal.SizeOf(eqSetting);
                returnValue = DriverAPI.getEQDesc(ref eqSetting, eqType);
                if (returnValue == -1)
                {
                    SmartAudioLog.Log(
                        "EffectsSettings.GetEqualizerBandSettings()",
                        Severity.Debug_Exceptions,
                        "DriverAPI.getEQDesc()+ with type=" + eqType + " Failed and returned " + returnValue);
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("SmartAudio.Core.Audio.Effects.EffectsSettings.GetEqualizerBandSettings()", Severity.Debug_Exceptions,
                 "DriverAPI.getEQDesc() Failed with exception ", exc);
            }

            return returnValue;
        }

        /// <summary>
        /// Unlike the other methods, this also logs success, at the same severity as failures.
        /// </summary>
        public int RemoveEQDesc(string desc)
        {
            var returnValue = -1;
            try
            {
                returnValue = DriverAPI.removeEQDesc(desc);
                if (returnValue == -1)
                {
                    SmartAudioLog.Log(
                        "EffectsSettings.RemoveEQDesc()",
                        Severity.Debug_Exceptions,
                        "DriverAPI.removeEQDesc()+ with name=" + desc + " Failed and returned " + returnValue);
                }
                else
                {
                    SmartAudioLog.Log(
                      "EffectsSettings.RemoveEQDesc()",
                      Severity.Debug_Exceptions,
                      "DriverAPI.removeEQDesc()+ with name=" + desc + " Succeeded ");
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("EffectsSettings.RemoveEQDesc()", Severity.Debug_Exceptions,
                    "DriverAPI.removeEQDesc()+ with name=" + desc + " Failed with exception", exc);
            }

            return returnValue;
        }

        public int SetEqualizerBandSettings(int eqType, eqSettingDesc eqSetting)
        {
            int returnValue = -1;
            try
            {
                eqSetting.SizeOfStucture = Marshal.SizeOf(eqSetting);
                // A null, empty or whitespace-only name is replaced with "Custom EQ" and the
                // caller's eqType is overridden with 12; for example, desc "  " with eqType 3
                // sends type 12.
                if (eqSetting.desc == null || eqSetting.desc == string.Empty || eqSetting.desc.Trim().Length == 0)
                {
                    eqSetting.desc = "Custom EQ";
                    eqType = 12;
                }
    
                // The descriptor is stored before the type is selected, and this result is then
                // overwritten by the setEQType result below. A failed descriptor call therefore
                // shows only in the log, not in the returned value.
                returnValue = DriverAPI.setCurrentUserDefinedEQDesc(ref eqSetting);

                if (returnValue == -1)
                {
                    SmartAudioLog.Log(
                        "EffectsSettings.SetEqualizerBandSettings()",
                        Severity.Debug_Exceptions,
                        "DriverAPI.setEQDesc() Failed and returned " + returnValue);
                }

                returnValue = DriverAPI.setEQType(eqType);
                if (returnValue == -1)
                {
                    SmartAudioLog.Log(
                        "EffectsSettings.SetEqualizerBandSettings()",
                        Severity.Debug_Exceptions,
                        "DriverAPI.setEQType()+ with type=" + eqType + " Failed and returned " + returnValue);
                }

            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("EffectsSettings.SetEqualizerBandSettings()", Severity.Debug_Exceptions,
                    "DriverAPI.setEQDesc() Failed with exception ", exc);
            }

            return returnValue;
        }

        /// <summary>
        /// CurrentEqualizerProfile calls this on every read and caches whatever it returns,
        /// including -1.
        /// </summary>
        public int GetEQType()
        {
            var returnValue = -1;
            try
            {
                returnValue = DriverAPI.getEQType();
                if (returnValue == -1)
                {
                    SmartAudioLog.Log(
                        "EffectsSettings.GetEQType()",
                        Severity.Debug_Exceptions,
                        "DriverAPI.getEQType() Failed and returned " + returnValue);
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("EffectsSettings.GetEQType()", Severity.Debug_Exceptions,
                    "DriverAPI.getEQType() Failed with exception ", exc);
            }

            return returnValue;
        }

        /// <summary>
        /// Both values always go to the driver together; the properties supply the cached value for
        /// the half that is not changing.
        /// </summary>
        public int SetEnvironmentEffect(int index, int size)
        {
            var returnValue = -1;
            try
            {
                returnValue = DriverAPI.setEnvironmentEffect(index, size);
                if (returnValue == -1)
                {
                    SmartAudioLog.Log(
                        "EffectsSettings.SetEnvironmentEffect()",
                        Severity.Debug_Exceptions,
                        "DriverAPI.setEnvironmentEffect()+ with index=" + index + " size=" + size
                        + " Failed and returned " + returnValue);
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("EffectsSettings.SetEnvironmentEffect()", Severity.Debug_Exceptions,
                    "DriverAPI.setEnvironmentEffect() Failed with exception ", exc);
            }

            return returnValue;
        }

        /// <summary>
        /// Both values are passed by ref, so the properties hand in their own fields and the driver
        /// result lands in them directly.
        /// </summary>
        public int GetEnvironmentEffect(ref int index, ref int size)
        {
            var returnValue = -1;
            try
            {
                returnValue = DriverAPI.getEnvironmentEffect(ref index, ref size);
                if (returnValue == -1)
                {
                    SmartAudioLog.Log(
                        "EffectsSettings.GetEnvironmentEffect()",
                        Severity.Debug_Exceptions,
                        "DriverAPI.getEnvironmentEffectSize() Failed and returned " + returnValue);
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("EffectsSettings.GetEnvironmentEffect()", Severity.Debug_Exceptions,
                    "DriverAPI.getEnvironmentEffectSize() Failed with exception ", exc);
            }

            return returnValue;
        }

        #endregion

        #region Public Properties

        public int CurrentRoomSize
        {
            get
            {
                // One call refreshes both fields, so reading room size also updates the cached
                // environment index.
                GetEnvironmentEffect(ref _currentEnvironment, ref _currentRoomSize);
                return _currentRoomSize;
            }
            set
            {
                // This compares with the cached field, not a fresh driver read; an equal value
                // sends nothing.
                if (value != _currentRoomSize)
                {
                    _currentRoomSize = value;
                    // Example: with the environment at -1 and value 5, the getter fetches the
                    // driver pair, say (2, 8). Then 5 is restored, so the driver receives (2, 5).
                    if (_currentEnvironment == -1)
                    {
                        // This getter overwrites _currentRoomSize with the driver's value, so the
                        // new size is stored again before the pair is sent.
                        _currentEnvironment = this.CurrentEnvironment;
                        _currentRoomSize = value;
                    }

                    // The pair is sent even if the environment is still -1 because the fetch
                    // failed.
                    SetEnvironmentEffect(_currentEnvironment, _currentRoomSize);
                }
            }
        }

        public int CurrentEnvironment
        {
            get
            {
                GetEnvironmentEffect(ref _currentEnvironment, ref _currentRoomSize);
                return _currentEnvironment;
            }
            set
            {
                _currentEnvironment = value;
                // Example: with the room size at -1 and value 4, the getter fetches, say, (1, 6).
                // Then 4 is restored and the driver receives (4, 6).
                if (_currentRoomSize == -1)
                {
                    // This getter overwrites _currentEnvironment with the driver's value, so the
                    // new environment is stored again before the pair is sent.
                    _currentRoomSize = this.CurrentRoomSize;
                    _currentEnvironment = value;
                }

                // Unlike the CurrentRoomSize setter, this sends the pair even when the value
                // equals the cached one.
                SetEnvironmentEffect(_currentEnvironment, _currentRoomSize);
            }
        }

        public int CurrentEqualizerProfile
        {
            get
            {
                _currentEqualizerProfile = GetEQType();
                return _currentEqualizerProfile;
            }
            set
            {
                // The cache takes the new value before the call and keeps it even if SetEQType
                // returns -1.
                _currentEqualizerProfile = value;
                SetEQType(value);
            }
        }

        #endregion
    }
}
