/*
 * Shakes an object sideways for 0.3 seconds after it is enabled, with an amplitude that fades to
 * zero. It then restores the position and disables itself. The rest position is captured on each
 * enable, so each shake is measured from where the object stood when switched on.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 可破坏物（酒桶群、陆珊瑚大石头）受击的抖动：ResourceCharacter 在受击时启用它，抖动 shakeTime 秒后复位并自行关闭，
    /// 关闭后下一次受击才会再计数
    /// </summary>
    public class BeAttackedEffect : MonoBehaviour
    {
        private const float shakeTime = 0.3f;
        private const float shakeRange = 0.05f;
        private const float shakeSpeed = 60f;

        private Vector3 originPos;
        private float timeCount;

        private void OnEnable()
        {
            originPos = transform.localPosition;
            timeCount = 0;
        }

        private void Update()
        {
            timeCount += Time.deltaTime;
            if (timeCount >= shakeTime)
            {
                transform.localPosition = originPos;
                // Disabling itself lets the next enable capture a fresh position and restart the
                // count.
                enabled = false;
                return;
            }
            // Amplitude 0.05 shrinks linearly: at 0.15 s it is half, so x swings within about
            // ±0.025 at 60 rad/s.
            float x = Mathf.Sin(timeCount * shakeSpeed) * shakeRange * (1 - timeCount / shakeTime);
            transform.localPosition = originPos + new Vector3(x, 0, 0);
        }
    }
}
