/*
 * Destroys its GameObject on the first Update in which the AudioSource is missing or not playing.
 * Playback therefore has to start before that first Update.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 配音物体的标记（AudioSystem 据此判断配音是否播完）：声音停下后删除物体
    /// </summary>
    public class DestroyAudio : MonoBehaviour
    {
        private AudioSource source;

        private void Awake()
        {
            source = GetComponent<AudioSource>();
        }

        private void Update()
        {
            if (source == null || !source.isPlaying)
            {
                Destroy(gameObject);
            }
        }
    }
}
