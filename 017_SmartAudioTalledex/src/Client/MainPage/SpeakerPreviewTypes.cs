namespace SmartAudio.Talledex.Client.MainPage
{
    using System.Windows;

    /// <summary>
    /// The eight virtual speakers of the 7.1 layout.
    /// </summary>
    public enum SpeakerType
    {
        FrontLeft,
        FrontRight,
        Center,
        Sub,
        SurroundBackLeft,
        SurroundBackRight,
        SurroundLeft,
        SurroundRight
    }

    /// <summary>
    /// What the speaker preview does with the speakers: chosen by the shifter's buttons.
    /// </summary>
    public enum PreviewOperation
    {
        None,
        Stop,
        RotateClockwise,
        RotateCounterClockwise,
        CustomDrag,
        CustomPlacement
    }

    /// <summary>
    /// The way a drag turns around the preview's center.
    /// </summary>
    public enum DragDirection
    {
        ClockWise,
        CounterColockWise,
        Collinear
    }

    /// <summary>
    /// The shifter that drives the speaker preview.
    /// </summary>
    public interface IShifter
    {
        PreviewOperation PreviewOperation { get; }
    }

    /// <summary>
    /// The speaker preview as its speakers see it: the room's and the listener's centers and the
    /// zoom step.
    /// </summary>
    public interface ISpeakerPreview
    {
        Point PreviewCenter { get; }

        Point ListenerCenter { get; }

        double StepSize { get; }
    }
}
