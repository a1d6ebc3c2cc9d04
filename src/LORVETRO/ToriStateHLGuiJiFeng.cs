/*
 * Teleports the character along its target angle. It faces the nearest enemy on start, and
 * OnMotion moves it straight to the point GetSkillTarget finds. That point is just past the
 * farthest enemy in range, or the nearest map hit, or the full range. HandleHarm applies
 * damageTime hits with no special hit effect.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class ToriStateHLGuiJiFeng : ShiLingStateCombat
    {
        public ToriStateHLGuiJiFeng(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {

        }
        public override void OnStart()
        {
            FaceNearestEnemy(true, true);
            base.OnStart();
        }

        public override void OnMotion()
        {
            // Motion stays None, so no animation plays here.
            EMotion motion = EMotion.None;
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }

            roleCharacter.transform.position = GetSkillTarget();
            roleCharacter.StartCoroutine(StartUIMotion());
        }
   
        private Vector3 GetSkillTarget()
        {
            // The cast assumes the character is a Player.
            Player player = (Player)roleCharacter;
            Vector3 startPos = player.transform.position;
            float mouseAngle = player.GetTargetAngle();
            Vector3 direction = (Quaternion.Euler(0, 0, mouseAngle) * Vector3.right).normalized;
            float skillDis = attackData.attackRangeA;
            // The ray only hits layer 9.
            int mask = 1 << 9;

            RaycastHit2D[] all = Physics2D.RaycastAll(startPos, direction, skillDis, mask);
            if (all != null)
            {
                string[] enemyTags = new string[] { "Enemy", "EnemyBody" };
                List<RoleCharacter> targetList = FTGraphic.GetColliderRole(all, enemyTags);
                float maxCanTP = 0;
                Vector3 posCanTP = Vector3.zero;
                foreach (var target in targetList)
                {
                    float dis = Vector3.Distance(startPos, target.transform.position);
                    // The farthest enemy wins. With enemies at 2 and 5 and range 8, the result is
                    // 6 along the direction. If that path is blocked it is 5.1, which is not
                    // checked again.
                    if (dis > maxCanTP)
                    {
                        maxCanTP = dis;
                        posCanTP = startPos + direction * (dis + 1f);
                        if (FTGraphic.CheckMapRangeBlock(player, startPos, posCanTP))
                        {                          
                            posCanTP = startPos + direction * (dis + 0.1f);
                        }
                    }
                }
                // 0 means no enemy was found; with no hits at all this path returns the full
                // range.
                if (maxCanTP != 0)
                {
                    return posCanTP;
                }
                else//没有可以传送的动物
                {
                    float minMapDis = skillDis;
                    foreach (var hit in all)
                    {
                        // Stops at the nearest Map hit. With hits at 3 and 6 the character lands
                        // at 3.
                        if (hit.collider != null && hit.collider.CompareTag("Map"))
                        {
                            float dis = hit.distance;
                            if (dis < minMapDis)
                            {
                                minMapDis = dis;
                            }
                        }
                    }
                    return startPos + direction * minMapDis;
                }
            }
            else
            {
                return startPos + direction * skillDis;
            }
        }
        private System.Collections.IEnumerator StartUIMotion()
        {
            // Only waits 0.3 s.
            yield return new WaitForSeconds(0.3f);
        }
        protected override void HandleHarm(List<Character> hitTargetList)
        {
            //技能命中
            var attackParam = new AttackParam(attackData.damageTime, CaculateAttackBuff(), attackData.beAttackedMove,EBeAttackEffect.None);
            roleCharacter.AttackHarm(hitTargetList, attackParam);
        }
    }
}
