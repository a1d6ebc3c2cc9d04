/*
 * Sets up the teammate 米斯特 (MiSiTe): its head offset, its AI policy, its own state objects for 被攻击
 * and 技能1–3, and a facing that flips while drunk. On wake it registers itself as PlayerService's
 * teammate, so whichever teammate wakes last is the one kept there. HP changes are reported only
 * through the "CV_TEAMMATE_HP" notification, and its death is recorded in the scene's open data.
 */
using UnityEngine;

namespace LORVETRO
{
    public class TeammateMiSiTe : Player
    {
        protected override void SetParam()
        {
            base.SetParam();
            headPos = new Vector3(0, 1.9f, 0);
        }
        protected override void OnAwake()
        {
            base.OnAwake();
            Stars.SingletonMonoBehaviour<PlayerService>.Instance.Teammate = this;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Without info the HP notification is skipped, because there is no teammate data yet
            // to show.
            if (info == null)
                return;
            // 分离身体状态是反向控制的，分离身体视角改为远程角色
            if (!isSeparation)
            {
                Stars.Game.Get().SendNotification("CV_TEAMMATE_HP");
            }
        }

        protected override void InitAI()
        {
            aiPolicy = new TeammateMiSiTeAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                // Inside the default branch, only 被攻击 gets its own state; every other unlisted
                // state breaks out to the base factory.
                default:
                    if (state == ERoleState.被攻击)
                        return new MiSiTeStateBeAttack(this, state);
                    break;
                case ERoleState.技能1: return new MiSiTeStateSkill1(this, state);
                case ERoleState.技能2: return new MiSiTeStateSkill2(this, state);
                case ERoleState.技能3: return new MiSiTeStateSkill3(this, state);
            }
            return base.CreateSequentState(state);
        }

        /// <summary>
        /// 切换角度方向状态
        /// </summary>
        public override void ChangeStateDirection(float angle, bool executeMotion = true)
        {
            // 醉酒状态
            if (info.HasBuff(EBuff.醉酒))
            {
                // While drunk, the facing is turned 180°, so input sends the role the opposite
                // way.
                angle += 180;
            }
            // Adding 360 before the modulo brings angles from -360 upward into 0–360. For example,
            // drunk at 300° becomes 480, then 120, which is 上左; the boundary values 90, 180 and
            // 270 fall into the lower quarter.
            angle = (angle + 360) % 360;
            var newDirectionState = EDirection.None;
            if (angle <= 90)
            {
                newDirectionState = EDirection.上右;
            }
            else if (angle <= 180)
            {
                newDirectionState = EDirection.上左;
            }
            else if (angle <= 270)
            {
                newDirectionState = EDirection.下左;
            }
            else if (angle <= 360)
            {
                newDirectionState = EDirection.下右;
            }
            ChangeStateDirection(newDirectionState, executeMotion);
        }

        public override void Die(int attackerId = 0)
        {
            base.Die(attackerId);
            // Records the death in the scene's open data, after the base death handling.
            sceneProxy.OpenData.miSiTeDead = true;
        }

        /// <summary>
        /// Replaces the base HP update with the notification alone.
        /// </summary>
        public override void UpdateHP()
        {
            Stars.Game.Get().SendNotification("CV_TEAMMATE_HP");
        }
    }
}
