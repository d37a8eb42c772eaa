using SmartAudio.Core;

namespace SmartAudio.Core.Audio.AudioDriverAPI.Types
{
    /// <summary>
    /// 产品标识符结构体
    /// </summary>
    public struct AudioPIDVID
    {
        /// <summary>
        /// 型号
        /// </summary>
        public int pid;

        /// <summary>
        /// 厂商
        /// </summary>
        public int vid;
    }
}
