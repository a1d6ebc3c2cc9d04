/*
 * Per-sound record holding the audio id, its AudioSource and fade state. The constructor sets only
 * the id and source, so status, volumes and rates keep their defaults until the caller fills them.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// AudioSystem 中正在播放的声音：音量渐入渐出的状态与速度
    /// </summary>
    public class AudioInfo
    {
        public uint audioId;
        public AudioSource source;
        public AudioStatus status;
        /// <summary>
        /// 配置音量（未乘系统音量）
        /// </summary>
        public float originVolume;
        /// <summary>
        /// 渐入的目标音量
        /// </summary>
        public float targetVolume;
        /// <summary>
        /// 每秒渐入/渐出的音量
        /// </summary>
        public float rateIn;
        public float rateOut;

        public AudioInfo(uint audioId, AudioSource source)
        {
            this.audioId = audioId;
            this.source = source;
        }
    }
}
