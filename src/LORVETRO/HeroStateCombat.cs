/*
 * Base class for hero combat states. It caches the Hero, names the state with the enum that
 * defines its value, and aims attacks at the mouse or at an enemy. When the base hit handling
 * reports the attack is over, 浮叶's default attack target is reset.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 主角-战斗基础类
    /// </summary>
    public class HeroStateCombat: StateCombat
    {
        protected Hero hero;

        public HeroStateCombat(RoleCharacter character,ERoleState roleState)
        {
            Init(character,roleState);
            hero = (Hero) roleCharacter;
        }

        protected override string GetCustomStateName()
        {
            // Hero state values are named first. Other values use RoleStateSid only when the
            // hero's exact type is Sid, not a subclass; otherwise the raw ERoleState name is used.
            if(System.Enum.IsDefined(typeof(RoleStateHero), (int)currentState))
            {
                return ((RoleStateHero) currentState).ToString() ?? "";
            }
            else if(hero.GetType() == typeof(Sid))
            {
                return ((RoleStateSid)currentState).ToString() ?? "";
            }
            else
            {
                return currentState.ToString() ?? "";
            }
        }

        protected void FaceTarget(bool isNearest)
        {
            // With keyboard and mouse the hero turns toward the mouse's world position, and the
            // angle is measured from the hero to it. Otherwise it faces the nearest enemy or the
            // attack target, and the angle comes from that facing.
            if (FTConfig.kbMouseActive)
            {
                var mousePos = FTConfig.GetMouseWordPos();
                roleCharacter.UpdateMoveDirection(mousePos, 0);
                attackAngle = FTGraphic.LineToStartXAngle(roleCharacter.transform.position, mousePos);
            }
            else
            {
                if (isNearest)
                {
                    FaceNearestEnemy();
                    attackAngle = roleCharacter.GetDirectionAngle();
                }
                else
                {
                    FaceAttackTarget();
                    attackAngle = roleCharacter.GetTargetAngle();
                }
            }
        }

        public override bool HandleHit()
        {
            bool isOver  = base.HandleHit();
            if(isOver)
            {
                // Runs only when the base reports the attack finished.
                PlayerService.Instance.ToriDefaultATKTarget();
            }
            return isOver;
        }
    }
}
