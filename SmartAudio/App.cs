using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Mediator;
using SmartAudio.Localization.Properties;

namespace SmartAudio3
{
    /// <summary>
    /// The model half of the start: the mediator, the driver, the client manager with its
    /// registrations, and the application controller with its configuration, settings and
    /// feature tree. It names no WPF type, so it also runs where WPF does not.
    /// </summary>
    public static class SmartAudioStart
    {
        /// <summary>
        /// The receiver of the notices the command line sends the running program.
        /// </summary>
        public static CommandLineNotices Notices { get; private set; }

        public static ClientManager CreateClientManager(string[] args)
        {
            // The mediator binds to the thread that creates it: the UI thread.
            if (AudioMediator.Instance == null)
            {
                new AudioMediator();
            }

            CxHDAudioFactoryClass audioFactory = new CxHDAudioFactoryClass();
            ClientManager clientManager = new ClientManager(audioFactory);
            clientManager.CmdLine = new CommandLine();

            clientManager.QueryAssembly(typeof(SmartAudioStart).Assembly);
            string wavesAssembly = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmartAudio.Waves.dll");
            if (File.Exists(wavesAssembly))
            {
                clientManager.QueryAssembly(Assembly.LoadFrom(wavesAssembly));
            }

            IApplicationController controller = clientManager.ApplicationDescriptor == null ? null : clientManager.ApplicationDescriptor.CreateInstance() as IApplicationController;
            if (controller == null)
            {
                SmartAudioLog.Log("SmartAudioStart::CreateClientManager()", Severity.FATALERROR, "No application is registered");
                return null;
            }
            clientManager.ApplicationController = controller;
            controller.LoadConfiguration(audioFactory, clientManager);
            controller.LoadSettings(audioFactory, clientManager);

            // Parsed once the mediator and the settings exist, so that the switches acting through
            // them take effect; the notices it sends are received from here on.
            Notices = new CommandLineNotices(clientManager.Mediator, audioFactory);
            clientManager.CmdLine.Parse(args);
            if (clientManager.Settings.OverrideCurrentLocale)
            {
                controller.SelectLanguage(clientManager.Settings.SelectedLocale);
            }

            clientManager.CreateAvailableFeatureFactories();
            controller.Initialize(audioFactory, clientManager);
            return clientManager;
        }

        /// <summary>
        /// The handler registered for the client, created and connected to it. The page handlers'
        /// Connect don't call the base, so the handler is given its client here.
        /// </summary>
        public static IHandler CreateHandler(ClientManager clientManager, AudioClient client)
        {
            HandlerDescriptor descriptor = clientManager.GetHandler(client.UniqueID, client.Handler);
            IHandler handler = descriptor == null ? null : descriptor.CreateInstance() as IHandler;
            if (handler != null)
            {
                handler.Connect(client);
                handler.AudioClient = client;
            }
            return handler;
        }

        /// <summary>
        /// What the application does when it exits: the user's settings are saved.
        /// </summary>
        public static void Exit(ClientManager clientManager)
        {
            clientManager.Settings.Save();
        }
    }

    /// <summary>
    /// The notices CommandLine.Parse sends the running program through the mediator: master mute
    /// and the microphone's noise cancelling and voice mode are set on the driver, a plug message
    /// waits for the notification-area icon. The mediator holds these methods weakly, so the start
    /// keeps this object.
    /// </summary>
    public class CommandLineNotices
    {
        private readonly CxHDAudioFactory _audioFactory;

        public CommandLineNotices(AudioMediator mediator, CxHDAudioFactory audioFactory)
        {
            _audioFactory = audioFactory;
            mediator.Register(Messages.ChangePlaybackMasterMute, param => MuteEndpoints(true, (bool)param));
            mediator.Register(Messages.ChangeCaptureMasterMute, param => MuteEndpoints(false, (bool)param));
            mediator.Register(Messages.ToggleOBNRsetting, param => SetMicrophoneSSP((bool)param ? CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON : CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_OFF));
            mediator.Register(Messages.ToggleSSPmode, param => SetMicrophoneSSP((GlobalDefinitions.SspValues)param == GlobalDefinitions.SspValues.OnlyMyVoice
                                                                                ? CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_ONLYMYVOICE : CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MULTIVOICE));
            mediator.Register(Messages.DisplayTrayNotification, param => TrayMessage = (GlobalDefinitions.TrayMessage)param == GlobalDefinitions.TrayMessage.Plugged
                                                                                ? Resources.SA_MSG_WhichDevicePlugged : Resources.SA_XAML_TT_Device_Unplugged);
        }

        /// <summary>
        /// The plug message the icon shows as a balloon; null when none was sent.
        /// </summary>
        public string TrayMessage { get; private set; }

        /// <summary>
        /// Every playback (or capture) endpoint of the driver muted or unmuted.
        /// </summary>
        private void MuteEndpoints(bool playback, bool mute)
        {
            foreach (CxHDAudioEndPoint endpoint in _audioFactory.get_FilteredEndpointEnumerator(true, (uint)GlobalDefinitions.GUI_FilterFlags))
            {
                if (playback ? endpoint is CxHDAudioRenderDevice : endpoint is CxHDAudioCaptureDevice)
                {
                    endpoint.MasterVolume.Mute = mute;
                }
            }
        }

        /// <summary>
        /// The default microphone's noise cancelling and voice mode, as the recording page sets them.
        /// </summary>
        private void SetMicrophoneSSP(CxAudioSmartSSPStatus status)
        {
            foreach (CxHDAudioEndPoint endpoint in _audioFactory.get_FilteredEndpointEnumerator(true, (uint)GlobalDefinitions.GUI_FilterFlags))
            {
                if (endpoint is CxHDAudioCaptureDevice && endpoint.DefaultEndPoint)
                {
                    _audioFactory.DeviceIOConfig.SetAudioSmartSSP(endpoint.DeviceID, false, status);
                }
            }
        }
    }

    /// <summary>
    /// The program: builds the main window from the feature tree and runs it.
    /// </summary>
    public class SmartAudioApp : Application
    {
        private ClientManager _clientManager;
        private string[] _args;
        private System.Windows.Forms.NotifyIcon _notifyIcon;

        public bool IsDemoMode { get; set; }

        [STAThread]
        public static int Main(string[] args)
        {
            SmartAudioApp app = new SmartAudioApp();
            app._args = args;
            app._clientManager = SmartAudioStart.CreateClientManager(args);
            if (app._clientManager == null)
            {
                return 1;
            }
            CommandLine cmdLine = app._clientManager.CmdLine;
            app.IsDemoMode = cmdLine.IsDemoMode;

            bool runInTray = app._clientManager.Settings.RunInSystemTray;
            if (cmdLine.ExitIfShouldNotRunInNotificationArea && !runInTray)
            {
                return 0;
            }

            Window window = app.CreateMainWindow();
            if (window == null)
            {
                return 1;
            }

            if (app._clientManager.Settings.ShowSystemTrayIcon || cmdLine.ShouldAlwaysRun)
            {
                app.ShowNotifyIcon();
            }
            app.Exit += (sender, e) => app.OnExit();

            bool hidden = cmdLine.HideMainWindowOnStartup
                          || ((cmdLine.ForceRunInNotificationAreaOnStartup || runInTray) && !cmdLine.ShortcutLaunch);
            if (!hidden)
            {
                window.Show();
            }

            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            return app.Run();
        }

        /// <summary>
        /// The handler of the controller's Handler, connected to the feature tree, with a handler
        /// for every client below it added to its parent's handler.
        /// </summary>
        private Window CreateMainWindow()
        {
            IApplicationController controller = _clientManager.ApplicationController;
            HandlerDescriptor descriptor = _clientManager.GetHandler(controller.FeatureEnumerator.UniqueID, controller.Handler);
            Window window = descriptor == null ? null : descriptor.CreateInstance() as Window;
            if (window == null)
            {
                SmartAudioLog.Log("SmartAudioApp::CreateMainWindow()", Severity.FATALERROR, "No main window for " + controller.Handler);
                return null;
            }

            MainWindow = window;
            _clientManager.MainWindow = window;
            window.Title = controller.ApplicationName;
            ((IHandler)window).Connect(controller.FeatureEnumerator);
            AddChildHandlers(window, controller.FeatureEnumerator);

            IApplicationTitleBar titleBar = window as IApplicationTitleBar;
            if (titleBar != null)
            {
                titleBar.OnMinimizeWindow += OnMinimizeWindow;
                titleBar.OnCloseWindow += OnCloseWindow;
                titleBar.OnDragWindow += sender => window.DragMove();
            }
            window.Closed += (sender, e) => Shutdown();
            _clientManager.OnActivateMainWindow += OnActivateMainWindow;
            _clientManager.OnRestartApplication += OnRestartApplication;
            return window;
        }

        private void AddChildHandlers(object parentHandler, AudioClient parentClient)
        {
            foreach (AudioClient client in parentClient.ChildItemObjects)
            {
                try
                {
                    IHandler handler = SmartAudioStart.CreateHandler(_clientManager, client);
                    if (handler == null)
                    {
                        SmartAudioLog.Log("SmartAudioApp::AddChildHandlers()", Severity.WARNING, "No handler for " + client.UniqueID);
                        continue;
                    }

                    IAddChild parent = parentHandler as IAddChild;
                    if (parent != null)
                    {
                        parent.AddChild(handler);
                    }
                    AddChildHandlers(handler, client);
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SmartAudioApp::AddChildHandlers()", Severity.FATALERROR, "Failed to show " + client.UniqueID, ex);
                }
            }
        }

        /// <summary>
        /// The notification-area icon, with the controller's tooltip and the plug message the
        /// command line sent as its balloon; a double-click brings the window back.
        /// </summary>
        private void ShowNotifyIcon()
        {
            _notifyIcon = new System.Windows.Forms.NotifyIcon();
            _notifyIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly().Location);
            _notifyIcon.Text = _clientManager.ApplicationController.ApplicationTooltip;
            _notifyIcon.DoubleClick += (sender, e) => OnActivateMainWindow();
            _notifyIcon.Visible = true;
            if (SmartAudioStart.Notices.TrayMessage != null)
            {
                _notifyIcon.ShowBalloonTip(5000, _notifyIcon.Text, SmartAudioStart.Notices.TrayMessage, System.Windows.Forms.ToolTipIcon.Info);
            }
        }

        private void OnExit()
        {
            if (_notifyIcon != null)
            {
                _notifyIcon.Dispose();
            }
            SmartAudioStart.Exit(_clientManager);
        }

        private void OnMinimizeWindow(object window)
        {
            if (_clientManager.Settings.RunInSystemTray)
            {
                MainWindow.Hide();
                _clientManager.WindowState = SmartAudioWindowState.MinimizedToTray;
            }
            else
            {
                MainWindow.WindowState = WindowState.Minimized;
                _clientManager.WindowState = SmartAudioWindowState.Minimized;
            }
        }

        private void OnCloseWindow(object window)
        {
            if (_clientManager.Settings.RunInSystemTray)
            {
                MainWindow.Hide();
                _clientManager.WindowState = SmartAudioWindowState.MinimizedToTray;
            }
            else
            {
                Shutdown();
            }
        }

        private void OnActivateMainWindow()
        {
            MainWindow.Show();
            MainWindow.WindowState = WindowState.Normal;
            MainWindow.Activate();
            _clientManager.WindowState = SmartAudioWindowState.ReActivated;
        }

        private void OnRestartApplication()
        {
            Process.Start(Assembly.GetEntryAssembly().Location, string.Join(" ", _args));
            Shutdown();
        }
    }
}
