namespace SmartAudio.Talledex.Client.MainPage
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using SmartAudio.Core;
    using SmartAudio.Core.Audio.Output;
    using SmartAudio.Core.AudioDriverAPI;
    using SmartAudio.Core.AudioDriverAPI.Types;

    /// <summary>
    /// The placement of the eight virtual speakers around the listener, as the driver's
    /// virtualization holds it (an angle and a distance each), and the level each one gets there.
    /// </summary>
    public class SpeakerConfiguration
    {
        /// <summary>
        /// The 7.1 layout's default angles, clockwise from the front, in degrees.
        /// </summary>
        private static readonly Dictionary<SpeakerType, double> DefaultAngles = new Dictionary<SpeakerType, double>
        {
            { SpeakerType.FrontLeft, 330 }, { SpeakerType.FrontRight, 30 }, { SpeakerType.Center, 0 },
            { SpeakerType.Sub, 0 }, { SpeakerType.SurroundBackLeft, 210 }, { SpeakerType.SurroundBackRight, 150 },
            { SpeakerType.SurroundLeft, 250 }, { SpeakerType.SurroundRight, 110 }
        };

        private VirtualizationSettings _virtualizationSettings;

        public SpeakerConfiguration(VirtualizationSettings virtualizationSettings)
        {
            _virtualizationSettings = virtualizationSettings;
            AvailableSpeakers = new Dictionary<SpeakerType, SpeakerInformation>();
            foreach (SpeakerType type in Enum.GetValues(typeof(SpeakerType)))
            {
                AvailableSpeakers.Add(type, new SpeakerInformation(this, type));
            }
        }

        public Dictionary<SpeakerType, SpeakerInformation> AvailableSpeakers { get; private set; }

        /// <summary>
        /// Puts every speaker back on the default layout and hands it to the driver.
        /// </summary>
        public void ResetToDefaults()
        {
            foreach (SpeakerInformation speaker in AvailableSpeakers.Values)
            {
                speaker.AngleFromCenter = speaker.AngleFromListener = DefaultAngles[speaker.SpeakerType];
                speaker.DistanceFromCenter = speaker.DistanceFromListener = speaker.IsSpeakerStatic ?
                    GlobalDefinitions.ShifterMinDistanceFromCenter : GlobalDefinitions.ShifterMaxDistanceFromCenter * 0.8;
            }
            WriteValuesToDriver();
            ReadLevelsFromDriver();
        }

        /// <summary>
        /// Takes the speakers' angles and distances from the driver.
        /// </summary>
        public void ReadValuesFromDriver()
        {
            audioEffectParameter audioParams = new audioEffectParameter();
            _virtualizationSettings.ReadFromDriver(ref audioParams);
            object boxed = audioParams;
            foreach (SpeakerInformation speaker in AvailableSpeakers.Values)
            {
                speaker.AngleFromCenter = speaker.AngleFromListener = (double)Field("angle", speaker).GetValue(boxed);
                speaker.DistanceFromCenter = speaker.DistanceFromListener = (double)Field("distance", speaker).GetValue(boxed);
            }
            ReadLevelsFromDriver();
        }

        /// <summary>
        /// Hands the speakers' angles and distances from the listener to the driver.
        /// </summary>
        public void WriteValuesToDriver()
        {
            object boxed = new audioEffectParameter();
            foreach (SpeakerInformation speaker in AvailableSpeakers.Values)
            {
                Field("angle", speaker).SetValue(boxed, speaker.AngleFromListener);
                Field("distance", speaker).SetValue(boxed, speaker.DistanceFromListener);
            }
            _virtualizationSettings.WriteToDriver((audioEffectParameter)boxed);
        }

        /// <summary>
        /// Asks the driver for the level (dB) that each speaker's distance gives.
        /// </summary>
        public void ReadLevelsFromDriver()
        {
            try
            {
                object distances = new audioEffectDistanceDesc { SizeOfStucture = Marshal.SizeOf(typeof(audioEffectDistanceDesc)) };
                foreach (SpeakerInformation speaker in AvailableSpeakers.Values)
                {
                    Field("distance", speaker, typeof(audioEffectDistanceDesc)).SetValue(distances, speaker.DistanceFromListener);
                }
                audioEffectDistanceDesc distanceDesc = (audioEffectDistanceDesc)distances;
                audioEffectDBDesc levels = new audioEffectDBDesc { SizeOfStucture = Marshal.SizeOf(typeof(audioEffectDBDesc)) };
                if (DriverAPI.getDBfromDistance(ref distanceDesc, ref levels) == -1)
                {
                    SmartAudioLog.Log("SpeakerConfiguration::ReadLevelsFromDriver()", Severity.Error, "DriverAPI.getDBfromDistance() Failed");
                    return;
                }
                foreach (SpeakerInformation speaker in AvailableSpeakers.Values)
                {
                    speaker.CurrentValue = (int)typeof(audioEffectDBDesc).GetField("Speaker" + speaker.DriverName + "DB").GetValue(levels);
                    speaker.FirePropertyChanged("CurrentValue");
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SpeakerConfiguration::ReadLevelsFromDriver()", Severity.Error, e);
            }
        }

        /// <summary>
        /// The field of the driver's struct that holds this speaker's angle or distance.
        /// </summary>
        private static System.Reflection.FieldInfo Field(string name, SpeakerInformation speaker, Type structType = null)
        {
            return (structType ?? typeof(audioEffectParameter)).GetField("Speaker" + speaker.DriverName + name);
        }
    }
}
