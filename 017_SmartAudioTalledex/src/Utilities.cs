namespace SmartAudio.Talledex
{
    using System;
    using System.Windows;

    /// <summary>
    /// Scale and geometry helpers of the Talledex pages.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Maps a value of the range [fromMinimum, fromMaximum] linearly onto [toMinimum, toMaximum].
        /// </summary>
        public static double ConvertRange(double fromMinimum, double fromMaximum, double toMinimum, double toMaximum, double value)
        {
            return toMinimum + (value - fromMinimum) * (toMaximum - toMinimum) / (fromMaximum - fromMinimum);
        }

        /// <summary>
        /// The point at this distance from the center in the direction of the angle, in degrees
        /// clockwise from straight up (screen coordinates, y grows downward).
        /// </summary>
        public static Point GetPointFromAngle(double angle, Point center, double distance)
        {
            double radians = angle * Math.PI / 180.0;
            return new Point(center.X + distance * Math.Sin(radians), center.Y - distance * Math.Cos(radians));
        }
    }
}
