/*
 * Cleave skill that fires four sword-qi projectiles in a cross around the character on each hit
 * event. The layout alternates between plus-shaped and X-shaped from one hit to the next by
 * toggling a 45-degree offset. Each projectile starts on a circle whose radius is the distance
 * from the character's centre to its animation assistant point.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 云守僧侣剑气横斩
    /// </summary>
    public class SoheiStateCleave : SoheiStateCombat
    {
        /// <summary>
        /// Toggled before use on every hit, so the first hit fires with 0 and the next with 45.
        /// </summary>
        private int angleOffset = 45;

        public SoheiStateCleave(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            AudioSystem.Get().PlayClipByVolumePercent(563u, 1.0f);
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能1;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override bool HandleHit()
        {
            // 改变角度偏移量
            if (angleOffset == 45)
            {
                angleOffset = 0;
            }
            else
            {
                angleOffset = 45;
            }

            EnemySkill skillData = (EnemySkill)attackData;
            Vector3 assistantPos = roleCharacter.roleAnima2D.GetAssistantPosition();
            Vector3 anchorPos = roleCharacter.GetCenterPos();
            float dis = Vector3.Distance(assistantPos, anchorPos);

            // One attack parameter is shared by all four projectiles.
            BeAttackParam beAttackParam = new BeAttackParam(roleCharacter, skillData.harm, skillData.beAttackedMove);
            for (int i = 0; i < 4; i++)
            {
                // Example: attackAngle 30 with offset 0 gives headings 30, 120, 210 and 300
                // degrees; the next hit gives 75, 165, 255 and 345.
                float angle = angleOffset + attackAngle + i * 90;
                float offsetRotationY = angle - 180;
                GameObject shootingGo = GoCacheService.Instance.SoheiJianQi;
                shootingGo.SetActive(true);
                // The spawn direction is the heading turned by 180 degrees. For heading 30 the
                // projectile starts dis units from the assistant point toward 210 degrees, behind
                // its own line of flight.
                shootingGo.transform.position = assistantPos + Quaternion.Euler(0f, 0f, offsetRotationY) * Vector3.right.normalized * dis;
                SoheiJianQi soheiJianQi = shootingGo.GetComponent<SoheiJianQi>();
                soheiJianQi.Shooting(angle, skillData, beAttackParam);
            }
            return false;
        }
    }
}
