using System;

namespace SmartAudio.Core
{
  #region Profiler

  /// <summary>
  /// A simple profiling logger.
  /// </summary>
  public class Profiler
  {
    /// <summary>
    /// The time at which profiling began.
    /// </summary>
    private long _startTime;

    /// <summary>
    /// The time at which profiling completed.
    /// </summary>
    private long _endTime;

    /// <summary>
    /// A message to associate with the timing information.
    /// </summary>
    private string _message;
    /// <summary>
    /// Constructor for the Profiler class.
    /// </summary>
    /// <param name="message">The message associated with the task being profiled.</param>
    /// <remarks>Creates the profiler, associates the message, and begins profiling.</remarks>
    public Profiler(string message)
    {
      // Environment.TickCount is in milliseconds and wraps about every 24.9 days, so a difference
      // taken across the wrap is negative.
      _startTime = Environment.TickCount;
      _message = message;
    }

    /// <summary>
    /// Class Destructor.
    /// </summary>
    ~Profiler()
    {
      // The finalizer runs on the finalizer thread at an unpredictable time, so the end time it
      // records may be much later than the task itself.
      EndProfiling();
    }

    /// <summary>
    /// Function Call to terminate the profiling task.
    /// This function is also called by the destructor in order to ensure proper profiling.
    /// </summary>
    public void EndProfiling()
    {
      // A later call overwrites the end time, for example when the finalizer runs after an
      // explicit call.
      _endTime = Environment.TickCount;
    }

    public void DisplayProfileInfo()
    {
    }
    
  }
  #endregion // Profiler
}
