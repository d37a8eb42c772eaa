using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;

namespace SmartAudio.Core
{
    /// <summary>
    /// Callback to do anysch save
    /// </summary>
    public delegate void AnyschSave();
}
