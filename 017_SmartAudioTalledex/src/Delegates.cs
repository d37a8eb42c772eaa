namespace SmartAudio.Talledex
{
    using CxHDAudioAPILib;
    using SmartAudio.Talledex.Client.MainPage;
    using SmartAudio.Talledex.Controls;

    /// <summary>
    /// A device change passed on to the UI thread.
    /// </summary>
    public delegate void DeviceCommandHandler(string pwstrDeviceId, NewEndPointChange newState);

    /// <summary>
    /// Saves the custom equalizer profiles on the UI thread.
    /// </summary>
    public delegate void AnyschSave();

    /// <summary>
    /// The custom equalizer profile at this index was made current.
    /// </summary>
    public delegate void SelectCustomEQHandler(int index);

    /// <summary>
    /// The headset's equalizer button was pressed.
    /// </summary>
    public delegate void EQHWButtonSwitch();

    /// <summary>
    /// The speaker preview moves its speakers one step on.
    /// </summary>
    public delegate void MoveToNextHandler();

    /// <summary>
    /// Turns one speaker of the preview a step, counter-clockwise or clockwise.
    /// </summary>
    public delegate void AnimateHandlerEx(Speaker speaker, bool counterClockWise);

    /// <summary>
    /// The user committed a value on the slider.
    /// </summary>
    public delegate void CommitValueHandler(FormattedSlider slider, double value);

    /// <summary>
    /// Gives the slider's tooltip content.
    /// </summary>
    public delegate object GetToolTipText();

    /// <summary>
    /// Another item of a check box list was selected.
    /// </summary>
    public delegate void SelectedChangedHandler(CheckboxListItem item);
}
