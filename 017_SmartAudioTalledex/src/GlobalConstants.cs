namespace SmartAudio.Talledex
{
    /// <summary>
    /// Represents common constant values.
    /// </summary>
    public class GlobalConstants 
    {
        #region Constants

        /// <summary>
        /// Defines a constant that represents a disabled control.
        /// </summary>
        public const double DisableOpacity = 0.5;

        /// <summary>
        /// Defines the maximum number of custom profiles
        /// </summary>
        public const int MaxCustomProfiles = 10;


        /// <summary>
        /// Defines the starting key for the custom profile collection
        /// </summary>
        public const int StartingCustomProfileIndex = 12;

        /// <summary>
        /// Defines a constant that represents the default speaker configuration. 
        /// In this case, it happens to be 7.1.
        /// </summary>
        public const double DefaultSpeakerConfiguration = 8.0;

        /// <summary>
        /// Represents 359
        /// </summary>
        public const int LastAngle = 359;

        /// <summary>
        /// Represents 360 degrees
        /// </summary>
        public const int FullAngle = 360;

        /// <summary>
        /// Represents 180 degrees
        /// </summary>
        public const int HalfAngle = 180;

        /// <summary>
        /// Represents 90 degrees
        /// </summary>
        public const int QuarterAngle = 90;

        /// <summary>
        /// Represents 270 degrees.
        /// </summary>
        public const int ThreeFourthAngle = 270;
        #endregion

    }

}
