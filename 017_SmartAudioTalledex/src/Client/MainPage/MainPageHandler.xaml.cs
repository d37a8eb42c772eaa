/*
 * Hosts the main tab, connecting its output, voice and shifter child controls to a MainPageClient
 * and tying the shifter's opacity to the virtualization check box. Connect runs
 * OnInitializeHandler, which also starts a background thread that polls the driver for
 * virtualization reports. Each status report is marshalled to the UI thread, where it becomes the
 * client's EQ-button event. The thread runs until the application's Exit event sets the stop flag
 * and aborts it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.AudioDriverAPI;
using SmartAudio.Core.Client;
using System.Windows.Threading;

namespace SmartAudio.Talledex.Client.MainPage
{
    /// <summary>
    /// Interaction logic for MainPageHandler.xaml
    /// </summary>
    public partial class MainPageHandler : SmartAudio.Core.Audio.Controls.TabHandler
    {
        private const int STATUS_USER_ONLINE = 1;
        private const int SUBTYPE_VIRTUALIZATION_STATUS = 1;

        private MainPageClient _mainPage;
        /// <summary>
        /// Parameterless delegate used to pass OnReceivedReport to Dispatcher.Invoke.
        /// </summary>
        public delegate void ChangeVirtualizationFlag();
        private Thread m_receiveReportThread;
        /// <summary>
        /// Set only by StopThread and checked at the top of each loop pass in receiveHIDReport.
        /// </summary>
        private bool m_ThreadStop = false;

        public MainPageHandler()
            : base("Main Page", "MainTab")
        {
            try
            {
                this.InitializeComponent();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(e);
            }
          }

        /// <summary>
        /// Runs on its own thread; state 0 means the user was last seen offline. While offline it
        /// polls every 200 ms, and on the first pass after coming online it waits 3 s before
        /// reading a report; later passes read reports back to back. A return of
        /// SUBTYPE_VIRTUALIZATION_STATUS is forwarded synchronously to the UI thread. Any
        /// exception, including the one Abort raises, ends the loop and is logged.
        /// </summary>
        public void receiveHIDReport()
        {
            int rt = 0;
            int state = 0;
            try
            {
                while (!m_ThreadStop)
                {
                    if (SmartAudio.Core.AudioDriverAPI.DriverAPI.GetCurrentOnlineStatus() != STATUS_USER_ONLINE)
                    {
                        state = 0;
                        Thread.Sleep(200);
                        continue;
                    }

                    if (state == 0)
                    {
                        Thread.Sleep(3000);
                    }

                    state = 1;
                    rt = SmartAudio.Core.AudioDriverAPI.DriverAPI.ReceiveVirtualizationReport();

                    if (rt == SUBTYPE_VIRTUALIZATION_STATUS)
                    {                    
                       Dispatcher.Invoke(new ChangeVirtualizationFlag(OnReceivedReport), DispatcherPriority.Normal);
                    }
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(e);
            }
        
        }
        private void OnReceivedReport()
        {
            _mainPage.CommitEQHardwareSwitch();
        }

        /// <summary>
        /// Returns false only when the client is not a MainPageClient; other failures are logged
        /// and the method still returns true.
        /// </summary>
        public bool OnInitializeHandler(object sender, AudioClient audioClient)
        {
            try
            {
                _mainPage = audioClient as MainPageClient;

                if (_mainPage == null)
                {
                    return false;
                }

                _outputSettings.Connect(_mainPage);
                _voiceSettings.Connect(_mainPage);

                _virtualizationFlag.DataContext = _mainPage.VirtualizationSetting;
                _virtualizationFlag.Style = FindResource("VirtualizationCheckBox") as Style;

                _mainPage.ClientManager.ApplicationController.OnDeviceChanged += VirtualizationPage_OnDeviceChanged;
                // The initial IsChecked value is set before the Checked and Unchecked handlers are
                // attached, so UpdateControls is called directly below instead of through them.
                _virtualizationFlag.IsChecked = _mainPage.VirtualizationSetting.IsFeatureON;

                _shifter.Connect(_mainPage);

                UpdateControls();

                _virtualizationFlag.Checked += _virtualizationFlag_Checked;
                _virtualizationFlag.Unchecked += _virtualizationFlag_Unchecked;

                // A new report thread is started each time this method runs.
                m_receiveReportThread = new Thread(receiveHIDReport);
                m_receiveReportThread.Start();

                Application.Current.Exit += new ExitEventHandler(StopThread);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("Failed to initialize handler", e);
            }

            return true;
        }

        /// <summary>
        /// Gives the loop one second to see the flag and leave, then aborts the thread whether or
        /// not it has exited.
        /// </summary>
        private void StopThread(object sender, ExitEventArgs e)
        {
            m_ThreadStop = true;
            Thread.Sleep(1000);
            m_receiveReportThread.Abort();
            m_receiveReportThread = null;
        }

        private void VirtualizationPage_OnDeviceChanged(string pwstrDeviceId, NewEndPointChange newState)
        {
        }

        void _virtualizationFlag_Unchecked(object sender, RoutedEventArgs e)
        {
            UpdateControls();
        }

        private void _virtualizationFlag_Checked(object sender, RoutedEventArgs e)
        {
            UpdateControls();
        }

        private void UpdateControls()
        {
            // A null IsChecked counts as unchecked: true gives full opacity 1.0, while false or
            // null dims the shifter to 0.5.
            _shifter.Opacity = _virtualizationFlag.IsChecked.GetValueOrDefault() && _virtualizationFlag.IsChecked.HasValue ? 1.0 : 0.5;
        }

        public override bool Connect(object objectToConnect)
        {
            base.Connect(objectToConnect);

            return OnInitializeHandler(this, AudioClient);
        }

        /// <summary>
        /// Re-raises IsFeatureON so the bound check box re-reads the client's value before the
        /// shifter opacity is recomputed.
        /// </summary>
        public override void Refresh()
        {
            _outputSettings.Refresh();
            _voiceSettings.Refresh();
            _mainPage.VirtualizationSetting.FirePropertyChanged("IsFeatureON");
            UpdateControls();
        }
    }
}
