/*
 * Names the kinds of user session change, from remote connect and disconnect to logon, logoff,
 * lock and unlock, as values 0 to 8.
 */
namespace SmartAudio.Core.WinSDKHelpers
{
    public enum SessionEventType
    {
        RemoteDisconnect = 0,
        RemoteConnect = 1,
        SessionLogOff = 2,
        SessionLock = 3,
        ConsoleConnect = 4,
        ConsoleDisconnect = 5,
        SessionUnlock = 6,
        SessionLogon = 7,
        SessionRemoteControl = 8
    }
}
