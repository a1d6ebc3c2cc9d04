/*
 * Base for trigger attack objects whose own tag is their camp. Each trigger contact is dropped
 * during time stop unless ignoreStopTime is set, and dropped for untagged colliders. A character
 * is then handled once per activation through SameCamp or DifferentCamp; anything else goes to
 * Other with the collider's tag and transform. By default an enemy contact damages and hides the
 * object, and the other hooks do nothing until overridden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 分阵营的攻击物（PropAttack 的基类）。物体自己的 tag 就是阵营（"Player"/"Enemy"，同 PropCharacter 的判定）：
    /// 触发器碰到角色时，角色的 roleTag 与之相同调 SameCamp，不同调 DifferentCamp；碰到其他东西调 Other(tag, transform)
    /// </summary>
    public class CampAttack : MonoBehaviour
    {
        // 攻击力
        public int atk;
        // 击退距离
        public float beAttackedMove;
        // 激活后的计时（子类用来控制存在时间）
        public float timeCount;
        // 时停中仍然生效
        public bool ignoreStopTime;

        // 本次激活已经碰过的角色（一个角色有多个碰撞体，只算一次）
        private HashSet<Character> hitTargets = new HashSet<Character>();

        private void OnEnable()
        {
            // Enabling resets the timer and the hit set, so a pooled object reused later can hit
            // the same characters again.
            timeCount = 0;
            hitTargets.Clear();
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (FTConfig.stopTimeFlag && !ignoreStopTime)
            {
                return;
            }
            // Untagged colliders, such as sensing triggers, never count as hits.
            if (collision.CompareTag("Untagged"))
            {
                return;
            }
            Character character = collision.GetComponentInParent<Character>();
            if (character != null)
            {
                // Add returns false for a character already hit in this activation, so a character
                // with several colliders is handled once.
                if (!hitTargets.Add(character))
                {
                    return;
                }
                if (character.roleTag == gameObject.tag)
                {
                    SameCamp(character);
                }
                else
                {
                    DifferentCamp(character);
                }
            }
            else
            {
                Other(collision.tag, collision.transform);
            }
        }

        // 敌对阵营：按攻击力和击退造成伤害，攻击物消失
        public virtual void DifferentCamp(Character character)
        {
            character.BeATK(new BeAttackParam(transform.position, atk, beAttackedMove));
            // Hiding after the first enemy hit makes the default attack single-target. Overrides
            // may keep it alive.
            gameObject.SetActive(false);
        }

        public virtual void SameCamp(Character character)
        {
        }

        public virtual void Other(string tag, Transform obj)
        {
        }
    }
}
