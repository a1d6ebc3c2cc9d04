/*
 * Shooting skill for an arrow-throwing enemy, built on EnemyStateShooting. The constructor sets
 * the aiming indicator colour. OnMotion and ShootingMotion pick the 技能2 and 技能1 clips for diagonal
 * facings. PropShooting launches the cached GangsterArrow object carrying the skill's harm, and
 * the base shooting state decides when each hook runs.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class GangsterArrowStateSkill1 : EnemyStateShooting
    {
        public GangsterArrowStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            // The components are written as 0–255 values divided by 255 because Color takes floats
            // in the 0–1 range; alpha 1 is fully opaque.
            indicatorColor = new Color(186 / 255f, 44 / 255f, 91 / 255f, 1);
        }

        protected override void PropShooting(float shootingAngle)
        {
            // attackData is cast to EnemySkill to reach harm and beAttackedMove. The arrow starts
            // at the animation's assistant position, and the BeAttackParam names this enemy as the
            // attacker.
            EnemySkill enemySkill = (EnemySkill)attackData;
            GameObject go = GoCacheService.Instance.GangsterArrow;
            go.SetActive(true);
            go.transform.position = roleCharacter.roleAnima2D.GetAssistantPosition();
            var beAttackParam = new BeAttackParam(roleCharacter, enemySkill.harm, enemySkill.beAttackedMove);

            go.GetComponent<GangsterArrow>().Shooting(shootingAngle, enemySkill, beAttackParam);
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            // Only the four diagonal directions have clips here and in ShootingMotion; facing
            // straight up, down, left or right leaves None, so no motion is played.
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能2;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能2;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        protected override void ShootingMotion()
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
    }
}
