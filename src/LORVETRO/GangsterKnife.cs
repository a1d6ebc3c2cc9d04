/*
 * Enemy that uses the dash AI policy. Its state factory maps 技能1 to a knife attack state and the
 * custom 歇斯底里状态 to a lick state. Every other state falls back to Enemy's factory.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GangsterKnife : Enemy
    {
        protected override void SetParam()
        {
            base.SetParam();
            headPos = new Vector3(0, 1.7f, 0);
        }

        protected override void InitAI()
        {
            aiPolicy = new EnemyDashAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.技能1:
                    return new GangsterKnifeStateAttack(this, state);

                case GangsterKnifeConstant.歇斯底里状态:
                    return new GangsterKnifeStateLick(this, state);
            }

            return base.CreateSequentState(state);
        }
    }
}
