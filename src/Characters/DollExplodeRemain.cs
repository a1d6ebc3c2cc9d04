/*
 * Burns characters outside the releaser's camp around the object every 0.5 seconds, and hides
 * itself after 3 seconds of burning. Init stores the releaser's camp and arms the burn. Disabling
 * disarms it, so a pooled instance stays idle until Init runs again. Both timers freeze during
 * time stop.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 爆炸后地上残留的火焰（娃娃爆炸、哈德温红符石、红莲烈火）：存在期间每隔 harmInterval 秒灼烧范围内与释放者不同阵营的角色，
    /// liveTime 秒后熄灭（调用方也可以提前关掉它）
    /// </summary>
    public class DollExplodeRemain : MonoBehaviour
    {
        private const float liveTime = 3f;
        private const float harmInterval = 0.5f;
        // 没有碰撞体时的灼烧半径
        private const float defaultRadius = 1f;

        private Character releaser;
        private string camp;
        private int harm;
        private bool burning;
        private float timeCount;
        private float harmTimeCount;

        public void Init(Character releaser, int harm)
        {
            this.releaser = releaser;
            // The camp is captured once, so a later change to the releaser's tag does not change
            // the targets.
            this.camp = releaser.roleTag;
            this.harm = harm;
            burning = true;
            timeCount = 0;
            // The damage timer starts full, so the first burn lands on the first Update after
            // Init.
            harmTimeCount = harmInterval;
        }

        private void Update()
        {
            if (!burning || FTConfig.stopTimeFlag)
            {
                return;
            }
            timeCount += Time.deltaTime;
            harmTimeCount += Time.deltaTime;
            // Ticks fall at roughly 0, 0.5, 1.0 s and so on. Resetting to 0 drops any overshoot,
            // so the gaps are never shorter than 0.5 s.
            if (harmTimeCount >= harmInterval)
            {
                harmTimeCount = 0;
                foreach (Character character in RangeTargets.Find(transform, defaultRadius, camp))
                {
                    // Damage is credited to the releaser with zero knockback.
                    character.BeATK(new BeAttackParam(releaser, harm, 0f));
                }
            }
            if (timeCount >= liveTime)
            {
                gameObject.SetActive(false);
            }
        }

        private void OnDisable()
        {
            burning = false;
        }
    }
}
