/*
 * Reports which SRS audio technology is installed by reading one 32-bit registry value under the
 * SRS APO key in HKEY_LOCAL_MACHINE and comparing it with known values. SRSDescription checks for
 * the sound product first, then the voice product, and returns the matching localized title. It
 * returns an empty string when neither matches or the value cannot be read. Each check reads the
 * registry again on every call.
 */
using System;
using Microsoft.Win32;
using SmartAudio.Core;
using SmartAudio.Core.WinSDKHelpers;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Torritix
{
    public class SRSClient
    {
        private const string _SRSAPORegKey = @"Software\SRS Labs\APO\";
        private const string _TechnologyBitmaskValue = "{66E88EA2-A239-4e1f-82FF-2F45359AEC94},5";
        /// <summary>
        /// Known values of the technology value; two different values both count as the sound
        /// product.
        /// </summary>
        private const Int32 _SoundTechBitmask = -568170147;
        private const Int32 _SoundTechWithTruVolumeBitmask = 1090945245;
        private const Int32 _VoiceTechBitmask = 1677057917;

        /// <summary>
        /// Description of the technology installed on the system. If the technology is not SRS then will return
        /// empty string
        /// </summary>
        public static string SRSDescription
        {
            get
            {
                if(IsPremiumSoundHDInstalled())
                {
                    return PremiumSoundHDTitle;
                }
                else if(IsPremiumVoiceProInstalled())
                {
                    return PremiumVoiceProTitle;
                }
                else
                {
                    return "";
                }
            }
        }

        public static string PremiumSoundHDTitle
        {
            get { return Resources.SRS_PremiumSoundHDTitle; }
        }

        public static string PremiumVoiceProTitle
        {
            get { return Resources.SRS_PremiumVoiceProTitle; }
        }

        public static bool IsPremiumSoundHDInstalled()
        {
            int technologyBitmask = 0;
            // True only when the read succeeds and the value equals one of the two sound values; a
            // failed read short-circuits to false.
            if(RegistryUtils.ReadInt32(RegistryHive.LocalMachine, _SRSAPORegKey, _TechnologyBitmaskValue, ref technologyBitmask)
                && (technologyBitmask == _SoundTechBitmask || technologyBitmask == _SoundTechWithTruVolumeBitmask))
            {
                return true;
            }
            return false;
        }

        public static bool IsPremiumVoiceProInstalled()
        {
            int technologyBitmask = 0;
            // Same registry read as the sound check, compared with the single voice value.
            if(RegistryUtils.ReadInt32(RegistryHive.LocalMachine, _SRSAPORegKey, _TechnologyBitmaskValue, ref technologyBitmask) && technologyBitmask == _VoiceTechBitmask)
            {
                return true;
            }
            return false;
        }

    }
}
