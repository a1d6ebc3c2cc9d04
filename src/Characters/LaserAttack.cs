/*
 * Each frame, hits every living character outside the attacker's camp under the laser tip once,
 * using the stored attack. When the tip has no collider, a 0.5 radius circle is used. Init resets
 * the hit set, so each sweep hits a character at most once; disabling clears the attack, leaving
 * the component idle until the next Init.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 激光的落点（FuFenLazer.aim）：激光扫过期间，落点碰到的敌对角色各受一次伤害
    /// </summary>
    public class LaserAttack : MonoBehaviour
    {
        // 没有碰撞体时落点的判定半径
        private const float defaultRadius = 0.5f;

        private BeAttackParam beAttackParam;
        private string camp;
        private HashSet<Character> hitTargets = new HashSet<Character>();

        public void Init(BeAttackParam beAttackParam)
        {
            this.beAttackParam = beAttackParam;
            // The attack must carry an attacker, since its roleTag becomes the camp to spare.
            this.camp = beAttackParam.attacker.roleTag;
            hitTargets.Clear();
        }

        private void Update()
        {
            // Nothing is checked during time stop, so characters the tip passes over then are not
            // hit.
            if (beAttackParam == null || FTConfig.stopTimeFlag)
            {
                return;
            }
            foreach (Character character in RangeTargets.Find(transform, defaultRadius, camp))
            {
                if (hitTargets.Add(character))
                {
                    character.BeATK(beAttackParam);
                }
            }
        }

        private void OnDisable()
        {
            beAttackParam = null;
        }
    }
}
