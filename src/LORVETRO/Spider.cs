/*
 * Spider enemy with its own AI policy, custom 技能1 and 技能2 states, a 1.2 shadow scale and its
 * centre offset raised by 0.2.
 */
using UnityEngine;

namespace LORVETRO
{
    public class Spider : Enemy
    {
        protected override void SetParam()
        {
            base.SetParam();
            shadowScale = 1.2f;

            headPos = new Vector3(0, 1f, 0);
            centerOffest = new Vector2(0, 0.2f);
        }

        protected override void InitAI()
        {
            aiPolicy = new SpiderAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.技能1:
                    return new SpiderStateSkill1(this, state);

                case ERoleState.技能2:
                    return new SpiderStateSkill2(this, state);
            }

            return base.CreateSequentState(state);
        }
    }
}
