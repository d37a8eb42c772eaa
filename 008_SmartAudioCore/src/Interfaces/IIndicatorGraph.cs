using System;

namespace SmartAudio.Core.Interfaces
{
    /// <summary>
    /// Declares a graph that takes new points one by one, animates, and starts or stops its
    /// indicator with one flag.
    /// </summary>
    public interface IIndicatorGraph
    {
        Boolean EnableAnimation { get; set; }
        Boolean PerformAnimation();
        Boolean AddLatestPoint( double newPoint );
        void StartIndicator(Boolean startStop);
    }
}
