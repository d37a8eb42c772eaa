/*
 * Declares the callback that receives the old and new display scaling factors and whether the
 * screen resolution changed.
 */
using System.Windows;

namespace SmartAudio.Core.WinSDKHelpers
{
    public delegate void ScalingResolutionChangedHandler(double oldScalingFactor,
                                                         double newScalingFactor, bool screenResolutionChanged);
}
