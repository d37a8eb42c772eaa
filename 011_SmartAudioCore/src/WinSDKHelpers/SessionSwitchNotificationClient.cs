/*
 * Listens for Windows Terminal Services session changes through a hidden WinForms control and
 * republishes them as two static events. The static constructor creates the single private
 * instance the first time the class is touched. Creating that instance registers the control's
 * window handle with WTSRegisterSessionNotification for the current session only. WndProc turns
 * each WM_WTSSESSION_CHANGE code into a SessionSwitchEventArgs and raises OnSessionUnlocked for
 * connect, logon, unlock and remote-control codes, or OnSessionLocked for disconnect, logoff and
 * lock codes. The registration is undone when the handle is destroyed.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SmartAudio.Core.WinSDKHelpers
{

    /// <summary>
    /// A new one is built for each message, and WndProc assigns EventType before raising either
    /// event.
    /// </summary>
    public class SessionSwitchEventArgs : System.EventArgs
    {

        public SessionEventType EventType;

    }

    public class SessionSwitchNotificationClient : Control
    {

        /// <summary>
        /// Message sent to windows registered through WTSRegisterSessionNotification; its WParam
        /// carries one of the WTS_ codes below.
        /// </summary>
        const int WM_WTSSESSION_CHANGE = 0x02b1;
        const int WTS_CONSOLE_CONNECT = 0x1;
        const int WTS_CONSOLE_DISCONNECT = 0x2;
        const int WTS_REMOTE_CONNECT = 0x3;
        const int WTS_REMOTE_DISCONNECT = 0x4;
        const int WTS_SESSION_LOGON = 0x5;
        const int WTS_SESSION_LOGOFF = 0x6;
        const int WTS_SESSION_LOCK = 0x7;
        const int WTS_SESSION_UNLOCK = 0x8;
        const int WTS_SESSION_REMOTE_CONTROL = 0x9;
        /// <summary>
        /// Flag value that asks for changes to this process's own session only, rather than all
        /// sessions.
        /// </summary>
        const int NOTIFY_FOR_THIS_SESSION = 0;

        [DllImport("WtsApi32.dll")]
        private static extern bool WTSRegisterSessionNotification([In] IntPtr hWnd, [In, MarshalAs(UnmanagedType.U4)] int dwFlags);

        [DllImport("WtsApi32.dll")]
        private static extern bool WTSUnRegisterSessionNotification([In] IntPtr hWnd);

        /// <summary>
        /// These events are static, so subscribers never hold a reference to the notifier. The
        /// first subscription also runs the static constructor and so starts listening.
        /// </summary>
        public static event EventHandler OnSessionLocked;
        public static event EventHandler OnSessionUnlocked;

        /// <summary>
        /// Keeps the only instance alive for the life of the process, so its window keeps receiving
        /// messages.
        /// </summary>
        private static SessionSwitchNotificationClient _sessionSwitchNotifier;

        static SessionSwitchNotificationClient()
        {
            // Runs once, before any static member is first used; failures inside the instance
            // constructor are logged there and not rethrown.
            _sessionSwitchNotifier = new SessionSwitchNotificationClient();
        }

        private SessionSwitchNotificationClient()
        {
            // Reading Handle forces the underlying window to be created, which
            // WTSRegisterSessionNotification needs. A false result is turned into an exception and
            // logged below, leaving the instance without notifications.
            try
            {
                //register to get notified on user session (dis)connects
                if (!WTSRegisterSessionNotification(this.Handle, NOTIFY_FOR_THIS_SESSION))
                {
                    Marshal.ThrowExceptionForHR(
                      Marshal.GetLastWin32Error());
                }

                // We are not a visible control.
                Visible = false;

            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SessionSwitchNotificationClient::SessionSwitchNotificationClient()",Severity.FATALERROR,"Failed to register to Session Switch",ex); 
            }
        }

        /// <summary>
        /// Called when the underlying handle is destroyed.
        /// Unregisters from session notifications.
        /// </summary>
        /// <param name="e">Empty event args.</param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            try
            {
                // Unregisters before base.OnHandleDestroyed; a failure is only logged, so the base
                // call still runs.
                WTSUnRegisterSessionNotification(Handle);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SessionSwitchNotificationClient::OnHandleDestroyed()", Severity.FATALERROR, "Failed to register to unregister Switch", ex); 
            }
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Called for windows messages
        /// </summary>
        /// <param name="m">The Message</param>
        protected override void WndProc(ref Message m)
        {

            // Every other message, and this one after handling, falls through to base.WndProc at
            // the end, so normal control processing continues.
            if (m.Msg == WM_WTSSESSION_CHANGE)
            {
                SessionSwitchEventArgs sessionSwitchEvent = new SessionSwitchEventArgs();
                try
                {
                    // Exceptions here or from any subscriber are caught and logged, so a failing
                    // handler cannot stop message processing.
                    int intWParam = m.WParam.ToInt32();
                    switch (intWParam)
                    {
                        // Connect-type codes are grouped with unlock: remote and console connect,
                        // logon and remote control all raise OnSessionUnlocked, with RemoteConnect
                        // used for both remote connect and remote control.
                        case WTS_REMOTE_CONNECT:
                            sessionSwitchEvent.EventType = SessionEventType.RemoteConnect;
                            if (OnSessionUnlocked != null)
                            {
                                OnSessionUnlocked.Invoke(this, sessionSwitchEvent);
                            }
                            break;
                        case WTS_SESSION_UNLOCK:
                            sessionSwitchEvent.EventType = SessionEventType.SessionUnlock;
                            if (OnSessionUnlocked != null)
                            {
                                OnSessionUnlocked.Invoke(this, sessionSwitchEvent);
                            }
                            break;
                        case WTS_SESSION_REMOTE_CONTROL:
                            sessionSwitchEvent.EventType = SessionEventType.RemoteConnect;
                            if (OnSessionUnlocked != null)
                            {
                                OnSessionUnlocked.Invoke(this, sessionSwitchEvent);
                            }
                            break;
                        case WTS_SESSION_LOGON:
                            sessionSwitchEvent.EventType = SessionEventType.SessionLogon;
                            if (OnSessionUnlocked != null)
                            {
                                OnSessionUnlocked.Invoke(this, sessionSwitchEvent);
                            }
                            break;
                        case WTS_CONSOLE_CONNECT:
                            sessionSwitchEvent.EventType = SessionEventType.ConsoleConnect;
                            if (OnSessionUnlocked != null)
                            {
                                OnSessionUnlocked.Invoke(this, sessionSwitchEvent);
                            }
                            break;
                        // Disconnects, logoff and lock raise OnSessionLocked; codes without a case
                        // raise nothing.
                        case WTS_CONSOLE_DISCONNECT:
                            sessionSwitchEvent.EventType = SessionEventType.ConsoleDisconnect;
                            if (OnSessionLocked != null)
                            {
                                OnSessionLocked.Invoke(this, sessionSwitchEvent);
                            }
                            break;
                        case WTS_REMOTE_DISCONNECT:
                            sessionSwitchEvent.EventType = SessionEventType.RemoteDisconnect;
                            if (OnSessionLocked != null)
                            {
                                OnSessionLocked.Invoke(this, sessionSwitchEvent);
                            }
                            break;
                        case WTS_SESSION_LOGOFF:
                            sessionSwitchEvent.EventType = SessionEventType.SessionLogOff;
                            if (OnSessionLocked != null)
                            {
                                OnSessionLocked.Invoke(this, sessionSwitchEvent);
                            }
                            break;
                        case WTS_SESSION_LOCK:
                            sessionSwitchEvent.EventType = SessionEventType.SessionLock;
                            if (OnSessionLocked != null)
                            {
                                OnSessionLocked.Invoke(this, sessionSwitchEvent);
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SessionSwitchNotificationClient::WinProc", Severity.FATALERROR, "Failed to fire event for session " + sessionSwitchEvent.EventType, ex); 
                }
            }
            base.WndProc(ref m);
        }
    }
}
