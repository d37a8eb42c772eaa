using System;

namespace SmartAudio.HP.Client.JackHandling
{
    /// <summary>
    /// Delegate method to notify that jacks should  be updated
    /// </summary>
    internal delegate void OnRefreshJacks();
}
