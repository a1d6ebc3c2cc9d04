/*
 * Records one hit's damage, blood colour, HP ratio, crit flag and optional knockback distance,
 * along with two effect objects. PlayEffect hides the remaining effect and sets the main effect's
 * animator speed to 1.
 */
using UnityEngine;

namespace LORVETRO
{
    internal class HarmStopTime
    {
        public int harm;
        public EBloodColor harmColor;
        public float hpRatio;
        public float beAttackedMove;
        public GameObject effectGo;
        public GameObject effectRemain;
        public bool isCRIT;

        /// <summary>
        /// beAttackedMove keeps its default of 0 here; only the second constructor sets it.
        /// </summary>
        public HarmStopTime(int harm, EBloodColor harmColor, float hpRatio, bool isCRIT)
        {
            this.harm = harm;
            this.harmColor = harmColor;
            this.hpRatio = hpRatio;
            this.isCRIT = isCRIT;
        }

        public HarmStopTime(int harm, EBloodColor harmColor, float hpRatio, float beAttackedMove, bool isCRIT)
        {
            this.harm = harm;
            this.harmColor = harmColor;
            this.hpRatio = hpRatio;
            this.beAttackedMove = beAttackedMove;
            this.isCRIT = isCRIT;
        }

        /// <summary>
        /// 激活受击特效
        /// </summary>
        public void PlayEffect()
        {
            // Each object is null-checked, so PlayEffect does nothing harmful when either effect
            // or the Animator is absent.
            if (this.effectRemain != null)
                this.effectRemain.SetActive(false);
            if (this.effectGo != null)
            {
                var animator = this.effectGo.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.speed = 1f;
                }
            }
        }
    }
}
