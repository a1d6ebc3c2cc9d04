/*
 * Passive enemy with no AI, no HP bar, no buff icons and no trigger handling, using its own idle
 * and dead states.
 */
using UnityEngine;

namespace LORVETRO
{
    public class Snake : Enemy
    {
        protected override void SetParam()
        {
            base.SetParam();
            headPos = new Vector3(0, 1.15f, 0);
        }

        protected override void OnAwake()
        {
            // Set before base.OnAwake runs, so any base setup that reads isSwitchTarget already
            // sees false.
            isSwitchTarget = false;
            base.OnAwake();
        }

        public override void InitHpSlider()
        {
            return;
        }

        protected override void InitAI()
        {
            return;
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.闲置:
                    return new SnakeStateIdle(this, state);

                case ERoleState.死亡:
                    return new SnakeStateDead(this, state);
            }

            return base.CreateSequentState(state);
        }

        public override void CreateBuffUI(BuffInfo buffInfo, Character releaser)
        {
            return;
        }

        protected override void HandleTriggerEnter(Collider2D collision)
        {
            return;
        }
    }
}
