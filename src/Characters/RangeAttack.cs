/*
 * Damages characters outside the attacker's camp in the effect's area at Init. When stay is set,
 * it keeps checking every frame, so characters that enter later are hit too. Each character is hit
 * at most once per Init. Disabling clears stay, so a reused instance checks again only after a new
 * Init.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 范围攻击特效（落雷、划流、三角攻击……）：Init 时对范围内的敌对角色造成伤害；
    /// stay 为 true 时特效存在期间一直判定，之后进入范围的角色也各受一次伤害（特效按自己的停留时间消失）
    /// </summary>
    public class RangeAttack : MonoBehaviour
    {
        // 没有碰撞体时的判定半径
        private const float defaultRadius = 1f;

        private BeAttackParam beAttackParam;
        private string camp;
        private bool stay;
        private HashSet<Character> hitTargets = new HashSet<Character>();

        public void Init(BeAttackParam beAttackParam, bool stay = false)
        {
            this.beAttackParam = beAttackParam;
            this.camp = beAttackParam.attacker.roleTag;
            this.stay = stay;
            hitTargets.Clear();
            // The first check runs even during time stop, because Init does not test stopTimeFlag.
            Attack();
        }

        private void Update()
        {
            // Time stop only pauses the follow-up checks.
            if (stay && !FTConfig.stopTimeFlag)
            {
                Attack();
            }
        }

        private void OnDisable()
        {
            stay = false;
        }

        private void Attack()
        {
            foreach (Character character in RangeTargets.Find(transform, defaultRadius, camp))
            {
                if (hitTargets.Add(character))
                {
                    // Every target receives the same attack object.
                    character.BeATK(beAttackParam);
                }
            }
        }
    }
}
