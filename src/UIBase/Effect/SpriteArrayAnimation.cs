/*
 * Each Update advances one sprite per elapsed frameTime and wraps at the end of the array. While
 * stop is set, both the frame and the accumulated time stay frozen.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 序列帧动画：按帧间隔循环切换 SpriteRenderer 的图片，stop 为 true 时停在当前帧（时停）
    /// </summary>
    public class SpriteArrayAnimation : MonoBehaviour
    {
        public Sprite[] sprites;

        //每帧时长
        public float frameTime = 0.1f;

        public bool stop;

        private SpriteRenderer spriteRenderer;
        private int frame;
        private float timeCount;

        private void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        private void Update()
        {
            if (stop || sprites == null || sprites.Length == 0)
            {
                return;
            }
            timeCount += Time.deltaTime;
            // Catches up after long frames: with frameTime 0.1 and 0.25 s elapsed it steps twice
            // and keeps 0.05. The renderer shows its starting sprite until the first step, which
            // shows index 1.
            while (timeCount >= frameTime)
            {
                timeCount -= frameTime;
                frame = (frame + 1) % sprites.Length;
                spriteRenderer.sprite = sprites[frame];
            }
        }
    }
}
