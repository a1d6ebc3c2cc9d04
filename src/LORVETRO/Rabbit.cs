/*
 * Small enemy with a 0.6 shadow scale, dash AI and a rabbit-specific 技能1 state. Every other state
 * comes from Enemy's factory.
 */
using UnityEngine;

namespace LORVETRO
{
    public class Rabbit : Enemy
    {
        protected override void SetParam()
        {
            base.SetParam();
            shadowScale = 0.6f;

            headPos = new Vector3(0, 1.15f, 0);
            centerOffest = new Vector2(0, 0.3f);
        }

        protected override void InitAI()
        {
            aiPolicy = new EnemyDashAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            if (state == ERoleState.技能1)
            {
                return new RabbitStateSkill1(this, state);
            }

            return base.CreateSequentState(state);
        }
    }
}
