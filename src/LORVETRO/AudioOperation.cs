/*
 * Holds the serializable audio settings of one event step and turns them into calls: map ambience
 * goes to the map manager, while background music and clips go to the shared AudioSystem
 * singleton, each method reading only the fields it needs.
 */
using System;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 音效相关的操作
    /// </summary>
    [Serializable]
    public class AudioOperation : DefaultOperation
    {
        public int AudioId;
        /// <summary>
        /// 背景音乐的动画
        /// </summary>
        public EAudioFade InOut;

        public bool isPlay = true;

        /// <summary>
        /// 播放音效的类型
        /// </summary>
        public EAudioType AudioType;

        public float VolumeOffset;

        /// <summary>
        /// 是否循环播放音效
        /// </summary>
        public bool IsLoop;

        public AudioOperation()
        {
        }

        public AudioOperation(BaseEvent d)
            : base(d)
        {
        }

        /// <summary>
        /// 播放与暂停地图音效
        /// </summary>
        public void MapEffect()
        {
            if (isPlay)
                GameFacade.GetMapMgr().PauseMapEffect();
            else
                GameFacade.GetMapMgr().PlayMapEffect();
        }

        /// <summary>
        /// 背景音乐的淡入
        /// </summary>
        public void BgmIn()
        {
            // AudioId is cast to uint with no range check, so a negative id such as -1 arrives as
            // 4294967295; VolumeOffset is passed unchanged.
            Stars.SingletonNewFirst<AudioSystem>.Get().UpdateBgm((uint)AudioId, VolumeOffset);
        }

        /// <summary>
        /// 背景音乐的淡出
        /// </summary>
        public void BgmOut()
        {
            // Neither AudioId nor VolumeOffset is read; StopAllBgm takes no arguments, so the
            // track this operation started plays no part.
            Stars.SingletonNewFirst<AudioSystem>.Get().StopAllBgm();
        }
        /// <summary>
        /// 播放音乐
        /// </summary>
        public void PlayEffect()
        {
            // Unlike BgmIn, this also forwards IsLoop and AudioType, so the same serialized fields
            // decide looping and clip type.
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumeOffset((uint)AudioId, VolumeOffset, IsLoop, AudioType);
        }
    }
}
