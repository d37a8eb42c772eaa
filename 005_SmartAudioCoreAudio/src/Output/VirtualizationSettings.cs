/*
 * Controls the driver's virtual audio channel switch and moves the angle/distance effect parameter
 * block to and from the driver. IsVirtualizationON maps the driver's integer flag to a bool,
 * treating only 1 as on, and keeps the last value read or set. ReadFromDriver and WriteToDriver
 * both stamp the marshalled structure size into the block before the driver call and log the -1
 * and -2 return codes. Only WriteToDriver catches exceptions.
 */
using System;
using System.Runtime.InteropServices;

using SmartAudio.Core.AudioDriverAPI;
using SmartAudio.HP;
using Types = SmartAudio.Core.AudioDriverAPI.Types;

namespace SmartAudio.Core.Audio.Output
{
    public class VirtualizationSettings: ModelBase
    {
        public VirtualizationSettings(CxAudioFeatureFactory featureFactory)
            : base("Virtualization Settings",featureFactory)
        {
        }

        /// <summary>
        /// Last on/off state read or written; refreshed by every get.
        /// </summary>
        bool _isVirtualizationON;

        public bool IsVirtualizationON
        {
            get
            {
                int flag = -1;
                try
                {
                    flag = DriverAPI.getVirtualAudioChannelFlag();
                    if (flag == -1)
                    {
                        SmartAudioLog.Log("VirtualizationSettings.IsVirtualizationON {get} ", Severity.Error, "DriverAPI.getVirtualAudioChannelFlag() Failed with error " + flag);
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("VirtualizationSettings.IsVirtualizationON {get} ", Severity.Error, "DriverAPI.getVirtualAudioChannelFlag() Failed with exception ", e);
                }
                // Any flag other than 1, including -1 after a failure or exception, reads as off
                // and is cached as false.
                return (_isVirtualizationON = (flag == 1)) != false;
            }

            set
            {
                // Cached before the driver call, so the field holds the requested value even if
                // the call fails.
                _isVirtualizationON = value;
                int flag = _isVirtualizationON ? 1 : 0;
                int ret  = 0;
                try
                {
                    ret = DriverAPI.setVirtualAudioChannelFlag(flag);
                    if (ret == -1)
                    {
                        SmartAudioLog.Log("VirtualizationSettings.IsVirtualizationON  {get} ", Severity.Error, "DriverAPI.setVirtualAudioChannelFlag() with " + ret + " failed with " + flag);
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("VirtualizationSettings.IsVirtualizationON {set} ", Severity.Error, "DriverAPI.setVirtualAudioChannelFlag() Failed with exception ", e);
                }
            }
        }

        /// <summary>
        /// Exceptions from the driver call are not caught here and reach the caller.
        /// </summary>
        public void ReadFromDriver(ref Types.audioEffectParameter audioParams)
        {
            // Replaces whatever the caller passed with a fresh block, so no caller-supplied fields
            // are sent; the driver fills it in.
            audioParams = new Types.audioEffectParameter();
            // The size must be set before the call; a mismatch is reported by the driver as -2.
            audioParams.SizeOfStucture = Marshal.SizeOf((object)audioParams);
            int ret = DriverAPI.getAudioEffectAngelDistance(ref audioParams);
            if (ret == -1)
            {
                SmartAudioLog.Log("VirtualizationSettings.ReadFromDriver()", Severity.Error, "DriverAPI.getAudioEffectAngelDistance() Failed with " + ret);
            }
            else if (ret == -2)
            {
                SmartAudioLog.Log("VirtualizationSettings.ReadFromDriver()", Severity.Error, "DriverAPI.getAudioEffectAngelDistance() Failed with Size error" + ret);
            }
        }

        public void WriteToDriver(Types.audioEffectParameter audioParams)
        {
            try
            {
                // Overwritten before sending, so a caller need not set SizeOfStucture itself.
                audioParams.SizeOfStucture = Marshal.SizeOf((object)audioParams);
                int ret = DriverAPI.setAudioEffectAngelDistance(ref audioParams);
                if (ret == -1)
                {
                    SmartAudioLog.Log("VirtualizationSettings.WriteToDriver()", Severity.Warning, "DriverAPI.setAudioEffectAngelDistance() Failed ");
                }
                else if (ret == -2)
                {
                    SmartAudioLog.Log("VirtualizationSettings.ReadFromDriver()", Severity.Error, "DriverAPI.getAudioEffectAngelDistance() Failed with Size error" + ret);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("VirtualizationSettings.WriteToDriver()", Severity.Error, "DriverAPI.setAudioEffectAngelDistance() Failed ", e);
            }
        }
    }
}
