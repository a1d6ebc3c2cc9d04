/*
 * Configures a Boss with its own handlers for running and three 豺 attack states. It switches the
 * background music when it wakes and again when it moves to its next attack period.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class Sega : Boss
    {
        #region 初始化..

        protected override void SetParam()
        {
            base.SetParam();
            this.headPos = new Vector3(0, 1.8f, 0);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            // The music id is passed as given; NextAttackPeriod later switches to a different id.
            SingletonNewFirst<AudioSystem>.Get().UpdateBgm(32);
        }

        protected override void InitAI()
        {
            this.aiPolicy = new SegaAIPolicy(this);

        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.奔跑:
                    return new SegaStateRunning(this, state);
                case ERoleState.豺4:
                    return new SegaStateClaw(this, state);
                case ERoleState.豺3:
                    return new SegaStateSwing(this, state);
                case ERoleState.豺5:
                    return new SegaStateCircle(this, state);
            }
            return base.CreateSequentState(state);
        }
        
        protected override void NextAttackPeriod()
        {
            base.NextAttackPeriod();
            // Runs after base.NextAttackPeriod, so the music change follows the period change.
            SingletonNewFirst<AudioSystem>.Get().UpdateBgm(33);
        }
        #endregion
    }
}
