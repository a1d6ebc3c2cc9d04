/*
 * Configures a Boss that registers itself as EnemyService's mantaHuman, starts off the ground, and
 * raises its model by 1 unit. Until FallToGround sets isOnGround, hits are ignored and the HP
 * slider is not built; FallToGround then sets the flag and builds the slider. ChangeMapMotion
 * plays a map damage animation once health drops under half.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class MantaHuman : Boss
    {
        #region 参数字段

        //战斗回合是否结束
        public bool finishCombatRound;
        /// <summary>
        /// Gates both BeATK and InitHpSlider; within this class, only FallToGround sets it to true.
        /// </summary>
        public bool isOnGround;

        /// <summary>
        /// Latch so the 战损2 map animation plays at most once per instance.
        /// </summary>
        private bool changeMapMotion = false;

        #endregion

        #region 初始化..	
        protected override void SetParam()
        {
            base.SetParam();
            this.headPos = new Vector3(0f, 1.65f, 0);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            SingletonMonoBehaviour<EnemyService>.Instance.mantaHuman = this;
            this.finishCombatRound = false;
            this.isOnGround = false;
            this.modelParent.transform.localPosition = new Vector3(0f, 1f, 0f);
        }

        protected override void InitAI()
        {
            this.aiPolicy = new MantaHumanAIPolicy(this);
        }

        /// <summary>
        /// Skipped while airborne; FallToGround calls it again once the boss has landed.
        /// </summary>
        public override void InitHpSlider()
        {
            if (this.isOnGround)
                base.InitHpSlider();
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.闲置:
                    return new MantaHumanStateIdle(this, state);
                case ERoleState.死亡:
                    return new MantaHumanStateDead(this, state);
                case ERoleState.蝠鲼人1:
                    return new MantaHumanStateFloat(this, state);
                case ERoleState.倒地:
                    return new MantaHumanStateDown(this, state);

                case ERoleState.蝠鲼人3:
                    return new MantaHumanStateThunderAttack(this, state);
                case ERoleState.蝠鲼人4:
                    return new MantaHumanStateThunderBall(this, state);
                case ERoleState.蝠鲼人5:
                    return new MantaHumanStateProtect(this, state);
            }
            return base.CreateSequentState(state);
        }

        public void ChangeMapMotion()
        {
            if (changeMapMotion) return;

            // Example: at 0.49 of max HP, 战损2 plays and the latch is set. At exactly 0.5 nothing
            // happens, and a later call checks again.
            if (GetHpRate() < 0.5f)
            {
                GameFacade.GetMapMgr().mapComponent.PlayAnimation(EMapMotion.战损2);
                changeMapMotion = true;
            }
        }

        public void FallToGround()
        {
            this.isOnGround = true;
            this.InitHpSlider();
        }

        #endregion

        #region Interface
        public override void BeATK(BeAttackParam beAttackParam)
        {
            // Hits before landing are dropped entirely and never reach base.BeATK.
            if (this.isOnGround)
            {
                base.BeATK(beAttackParam);
            }
        }
        #endregion
    }
}
