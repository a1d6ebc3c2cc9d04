/*
 * Sets up the teammate Sega: its head offset, background music when it wakes, its AI policy, and
 * its own state objects for running, death, weakness and three attacks. Like the other teammate,
 * it registers itself as PlayerService's teammate on wake and reports HP only by notification. It
 * counts as free while in 虚弱. Damage can never take its HP below 1, so base damage handling cannot
 * leave it at zero HP.
 */
using UnityEngine;

namespace LORVETRO
{
    public class TeammateSega : Player
    {
        protected override void SetParam()
        {
            base.SetParam();
            headPos = new Vector3(0, 1.8f, 0);
        }
        protected override void OnAwake()
        {
            base.OnAwake();
            Stars.SingletonMonoBehaviour<PlayerService>.Instance.Teammate = this;
            AudioSystem.Get().UpdateBgm(19, 0);
        }

        protected override void OnStart()
        {
            base.OnStart();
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
            aiPolicy = new TeammateSegaAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.奔跑: return new TeammateSegaStateRunning(this, state);
                case ERoleState.死亡: return new TeammateSegaStateDead(this, state);
                case ERoleState.虚弱: return new TeammateSegaStateWeak(this, state);
                case ERoleState.龙爪: return new TeammateSegaStateClaw(this, state);
                case ERoleState.挥舞: return new TeammateSegaStateSwing(this, state);
                case ERoleState.回旋: return new TeammateSegaStateCircle(this, state);
                default: return base.CreateSequentState(state);
            }
        }

        /// <summary>
        /// 切换角度方向状态
        /// </summary>
        public override void ChangeStateDirection(float angle, bool executeMotion = true)
        {
            // 醉酒状态
            if (info.HasBuff(EBuff.醉酒))
            {
                angle += 180;
            }
            // Same facing mapping as the other teammate: a 180° turn while drunk, then 0–90 is 上右,
            // up to 180 is 上左, up to 270 is 下左, and the rest is 下右; for example, -45 becomes 315,
            // which is 下右.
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

        public override bool IsFree()
        {
            // 虚弱 is added to the base free states, so the role counts as free while weak.
            return base.IsFree() || sequentState == ERoleState.虚弱;
        }

        /// <summary>
        /// 扣血：至少留1滴血
        /// </summary>
        protected override void ReduceHP(int harm, Character attacker)
        {
            // Zero or negative damage is dropped before the base method runs.
            if (harm <= 0)
                return;

            base.ReduceHP(harm, attacker);
            // After base damage, any HP at or below zero is set back to 1 and shown again; for
            // example, 5 HP taking 20 damage ends at 1.
            if (info.attr.HP <= 0)
            {
                info.attr.HP = 1;
                UpdateHP();
            }
        }

        public override void UpdateHP()
        {
            Stars.Game.Get().SendNotification("CV_TEAMMATE_HP");
        }
    }
}
