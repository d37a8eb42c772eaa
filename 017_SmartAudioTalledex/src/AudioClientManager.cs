/*
 * Handles audio device plug and unplug notifications from two sources, the HD audio factory's
 * device-change events and the endpoint enumerator's state changes, and turns them into driver
 * authentication calls and UI updates. Each handler drops a repeat of the same change kind that
 * arrives within two seconds of the last accepted one, updates the shared handshake,
 * PlugDeviceAction and OnlineStatus flags, and then queues work on the WPF dispatcher. On the
 * dispatcher, _OnDeviceChanged forwards the change through Fire_OnDeviceChanged unless a channel
 * switch is pending. The state handlers show or hide the tray icon and main window and queue
 * HandShakeFunc, which asks the driver about the device once per connection.
 */
namespace SmartAudio.Talledex
{
    using CxHDAudioAPILib;
    using Localization;
    using SmartAudio.Core;
    using SmartAudio.Core.Audio;
    using SmartAudio.HP;
    using SmartAudio.Core.AudioDriverAPI;
    using SmartAudio.Core.Client;
    using SmartAudio.Core.Interfaces;
    using SmartAudio.Talledex.Client.EffectsPage;
    using SmartAudio.Talledex.Client.InformationPage;
    using SmartAudio.Talledex.Client.KaraokePage;
    using SmartAudio.Talledex.Client.MainPage;
    using SmartAudio.Talledex.Client.MixerPage;
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;

    public sealed class AudioClientManager : ApplicationControllerBase
    {
        private GlobalSessionData _globalSessionData;
        private CxHDAudioFactory _hdAudioFactory;
        private CxAudioFeatureFactory _audioFeatureFactory;
        private MainPageClient _mainPageClient;
        private MixerPageClient _mixerPageclient;
        private EffectsPageClient _effectsPageClient;
        private KaraokePageClient _karaokePageClient;
        private InformationPageClient _informationPageClient;
        private IModelTrace _modelTrace;
        private SmartAudioSettings _smartAudioSettings;
        /// <summary>
        /// 0 means no handshake has been done for the current connection. Otherwise it holds the
        /// IsTargetCallarioDevice result.
        /// </summary>
        private int handshake;
        /// <summary>
        /// Set true when a plug-in is authenticated. _OnDeviceChanged reads it once, waits a second
        /// and clears it, so only the first forwarded change after a plug-in is delayed.
        /// </summary>
        bool PlugDeviceAction;
        /// <summary>
        /// True after a plug-in authentication and false after an unplug. While false, the state
        /// handlers clear the driver's cached presence value.
        /// </summary>
        bool OnlineStatus;
        long _lastEvent = DateTime.Now.Ticks;

        /// <summary>
        /// Holds the tick of the last accepted event for each change kind, so each kind is
        /// debounced separately.
        /// </summary>
        private EventCounter<CxWindowsDeviceChange> _eventCounter = new EventCounter<CxWindowsDeviceChange>("Audio Enumerator");
        private EventCounter<NewEndPointChange> _eventCounterWin7 = new EventCounter<NewEndPointChange>("Audio Enumerator");

        public AudioClientManager()
        {
            this.ApplicationName = "Talledex";
            _globalSessionData = new GlobalSessionData();
        }

        private void AudioClientManager_OnDeviceChanged(string pwstrDeviceId, NewEndPointChange newState)
        {
            // Only additions and activations reset the karaoke service, and only when a target
            // device is present. A failure is logged and does not stop the dispatch below.
            if ((newState == NewEndPointChange.DEVICE_ADDED) || (newState == NewEndPointChange.DEVICE_STATE_ACTIVE))
            {
                if (DriverAPI.AreTargetCallarioDevicesPresent)
                {
                    try
                    {
                        DriverAPI.resetKaraokeService();
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("AudioClientManager::EndPointEnumerator_OnDeviceChanged()", Severity.Error, ex);
                    }
                }
            }
            switch (newState)
            {
                case NewEndPointChange.DEVICE_STATE_ACTIVE:
                case NewEndPointChange.DEVICE_STATE_UNPLUGGED:
                case NewEndPointChange.DEVICE_STATE_DISABLED:
                case NewEndPointChange.DEVICE_ADDED:
                case NewEndPointChange.DEVICE_REMOVED:
                    // The five listed states are handed to OnDeviceStateChanged on the UI thread
                    // at Send priority. Other states are ignored here.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Send,
                    new DeviceCommandHandler(OnDeviceStateChanged),
                    pwstrDeviceId,
                    newState);
                    break;
            }
        }

        private void Current_Exit(object sender, System.Windows.ExitEventArgs e)
        {
            try
            {
                // Any exception from releasing the driver library is discarded, so application
                // exit continues.
                DriverAPI.releaseLibrary();
            }
            catch (Exception)
            {
            }

        }

        void _hdAudioFactory_OnDeviceChanged(CxHDAudioAPILib.CxWindowsDeviceChange newChange,int line)
        {
            // A value of -1 means no earlier event of this kind. For example, if ARRIVAL_COMPLETE
            // was accepted at 10.0 s, another at 11.5 s returns early, while one at 12.5 s is
            // handled. A dropped event does not move the stored tick, so the window counts from
            // the last accepted event.
            long lastTime = _eventCounter.GetTick(newChange);
            if(lastTime != -1)
            {
                TimeSpan ts = new TimeSpan(DateTime.Now.Ticks - lastTime);
                if (ts.TotalSeconds < 2)
                    return;
            }

            _eventCounter.Add(newChange,DateTime.Now.Ticks);
            SmartAudioLog.Log("SmartAudio.Talledex.AudioClientManager::_hdAudioFactory_OnDeviceChanged()",Severity.Warning,"Line " + line + " NewChange " + newChange + " Time " + DateTime.Now.TimeOfDay);

            switch (newChange)
            {
                case CxWindowsDeviceChange.CX_WINDOWS_DEVICE_ARRIVAL_COMPLETE:
                    // Arrival-complete is ignored when the driver already reports PLUG_IN, so a
                    // repeated arrival does not authenticate the device again.
                    if (DriverAPI.GetCurrentOnlineStatus() == (int)DriverAPI.eDeviceStatus.PLUG_IN)
                        return;
                    PlugDeviceAction = true;
                    OnlineStatus = true;
                    // The cached presence value is set to -1 before authenticating, so later
                    // presence reads go back to the driver after the plug-in.
                    DriverAPI._areTargetCallarioDevicesPresent = -1;
                  DriverAPI.Authenticate(true,DriverAPI.eDeviceStatus.PLUG_IN);
                  // The device id is passed as an empty string, and the factory's arrival is
                  // reported as DEVICE_ADDED to the UI-thread handler.
                  System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new DeviceCommandHandler(_OnDeviceChanged), "", NewEndPointChange.DEVICE_ADDED);
                    break;
                case CxWindowsDeviceChange.CX_WINDOWS_DEVICE_REMOVAL_COMPLETE:
                case CxWindowsDeviceChange.CX_WINDOWS_DEVICE_CHANGE_COMPLETE:
                    // Removal and change completions take the unplug path: handshake state is
                    // cleared and the driver is authenticated as UNPLUG_OUT.
                    handshake = 0;
                    PlugDeviceAction = false;
                    OnlineStatus = false;
                    DriverAPI.Authenticate(false,DriverAPI.eDeviceStatus.UNPLUG_OUT);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new DeviceCommandHandler(_OnDeviceChanged), "", NewEndPointChange.DEVICE_REMOVED);
                    break;
            }
        }

        void _OnDeviceChanged(string pwstrDeviceId, NewEndPointChange newState)
        {
            // When the driver reports a channel-switch action, this notification is consumed by
            // clearing that status instead of being forwarded. One switch therefore swallows one
            // device notification.
            if (DriverAPI.GetSwitchChannelAction() == false)
            {
                if (PlugDeviceAction)
                {
                    // This runs on the dispatcher thread, so the UI thread is blocked for one
                    // second before the first change after a plug-in is forwarded.
                    Thread.Sleep(1000);
                    PlugDeviceAction = false;
                }
                Fire_OnDeviceChanged(pwstrDeviceId, newState);
            }
            else
                DriverAPI.SetSwtichChannelStatus(false);
        }

        private void EndPointEnumerator_OnDeviceChanged(string pwstrDeviceId, NewEndPointChange newState)
        {
            // Presence is read once, so the karaoke reset, window hiding, tray icon and handshake
            // all act on the same value even if the driver's value changes meanwhile.
            bool isTargetDevicePresent = DriverAPI.AreTargetCallarioDevicesPresent;
            try
            {
                if ((newState == NewEndPointChange.DEVICE_ADDED) || (newState == NewEndPointChange.DEVICE_STATE_ACTIVE))
                {
                    if (isTargetDevicePresent)
                    {
                        try
                        {
                            DriverAPI.resetKaraokeService();
                        }
                        catch (Exception ex)
                        {
                            SmartAudioLog.Log("AudioClientManager::EndPointEnumerator_OnDeviceChanged()", Severity.Error, ex);
                        }
                    }
                }
            }
            catch(Exception e)
            {
                SmartAudioLog.Log("AudioClientManager::EndPointEnumerator_OnDeviceChanged()", Severity.Error, e);
            }

            // With no target device present, a visible main window is hidden, and the tray icon
            // setting follows presence.
            if (System.Windows.Application.Current.MainWindow.IsVisible && isTargetDevicePresent == false)
            {
                System.Windows.Application.Current.MainWindow.Visibility = Visibility.Hidden;
            }
            _smartAudioSettings.ShowSystemTrayIcon = isTargetDevicePresent;

            // When offline, the cached presence is set to -1 so the next
            // AreTargetCallarioDevicesPresent read is not served from the stale value.
            if (!OnlineStatus)
            {
                DriverAPI._areTargetCallarioDevicesPresent = -1;
            }

            if (_smartAudioSettings.ShowSystemTrayIcon)
            {
                // The handshake is queued rather than run inline. The two arguments are
                // placeholders that HandShakeFunc does not read.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new HandShakeHandler(HandShakeFunc), 0, 0);
            }
        }

        public delegate void HandShakeHandler(int param1, int param2);

        /// <summary>
        /// Unlike the factory handler, this one dispatches every state that passes the debounce,
        /// including DEVICE_STATE_NOT_PRESENT and states with no case. It also leaves the cached
        /// presence value as it is.
        /// </summary>
        private void HDAudioEndPointEnumerator_OnEndPointStateChanged(string pwstrDeviceId, CxHDAudioAPILib.NewEndPointChange newState)
        {
            long lastTime = _eventCounterWin7.GetTick(newState);
            if (lastTime != -1)
            {
                TimeSpan ts = new TimeSpan(DateTime.Now.Ticks - lastTime);
                if (ts.TotalSeconds < 2)
                    return;
            }

            _eventCounterWin7.Add(newState,DateTime.Now.Ticks);

            switch (newState)
            {
                case NewEndPointChange.DEVICE_ADDED:
                case NewEndPointChange.DEVICE_STATE_ACTIVE:
                    // An addition or activation is authenticated only if the driver is not already
                    // in PLUG_IN, but the change is still dispatched either way.
                    if (DriverAPI.GetCurrentOnlineStatus() != (int)DriverAPI.eDeviceStatus.PLUG_IN)
                    {
                        PlugDeviceAction = true;
                        OnlineStatus = true;
                        DriverAPI.Authenticate(true,DriverAPI.eDeviceStatus.PLUG_IN);
                    }
                    break;
                case NewEndPointChange.DEVICE_STATE_UNPLUGGED:
                case NewEndPointChange.DEVICE_REMOVED:
                    // Clearing handshake lets the next connection run IsTargetCallarioDevice
                    // again.
                    handshake = 0;
                    PlugDeviceAction = false;
                    OnlineStatus = false;
                    DriverAPI.Authenticate(false, DriverAPI.eDeviceStatus.UNPLUG_OUT);
                    break;
                case NewEndPointChange.DEVICE_STATE_NOT_PRESENT:
                    break;
            }

            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new DeviceCommandHandler(_OnDeviceChanged), "", newState);
        }

        void OnDeviceStateChanged(string pwstrDeviceId, NewEndPointChange newState)
        {
            // Does the same presence, window and tray work as EndPointEnumerator_OnDeviceChanged,
            // without the karaoke reset.
            bool isTargetDevicePresent = DriverAPI.AreTargetCallarioDevicesPresent;
            if (System.Windows.Application.Current.MainWindow.IsVisible && isTargetDevicePresent == false)
            {
                System.Windows.Application.Current.MainWindow.Visibility = Visibility.Hidden;
            }
            _smartAudioSettings.ShowSystemTrayIcon = isTargetDevicePresent;

            if (!OnlineStatus)
            {
                DriverAPI._areTargetCallarioDevicesPresent = -1;
            }

            if (_smartAudioSettings.ShowSystemTrayIcon)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new HandShakeHandler(HandShakeFunc), 0, 0);
            }
        }

        /// <summary>
        /// Calls the driver only while handshake is 0. If IsTargetCallarioDevice itself returns 0,
        /// the next queued call asks again, and any nonzero result is kept until an unplug resets
        /// it.
        /// </summary>
        void HandShakeFunc(int param1, int param2)
        {
            if (handshake == 0)
            {
                handshake = DriverAPI.IsTargetCallarioDevice();
            }
        }



        /// <summary>
        /// The overrides below give fixed values to the base controller: the chrome window style,
        /// title and tooltip from GlobalDefinitions, tray support and demo mode both on.
        /// </summary>
        public override SmartAudioWindowStyle ApplicationWindowStyle
        {
            get
            {
                return SmartAudioWindowStyle.ChromeWindow;
            }
        }

        public override string ApplicationName
        {
            get
            {
                return GlobalDefinitions.AppTitle;
            }
        }
        public override string ApplicationTooltip
        {
            get
            {
                return GlobalDefinitions.AppTooltip;
            }
        }

        public override bool IsSystemTrayOptionAvailable
        {
            get
            {
                return true;
            }
        }

        public override bool EnforceDemoMode
        {
            get
            {
                return true;
            }
        }
    }
}
