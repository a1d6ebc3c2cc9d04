/*
 * Wildlife variant that draws a 0.8-scale shadow with its head point one unit up, and uses
 * CatUndergroundAIPolicy for its behaviour. It builds its own state objects for the policy's
 * StateTail and StateEar values. On hero contact it enters StateTail, not StateEar.
 */
using UnityEngine;

namespace LORVETRO {
    public class CatUnderground :Wildlife{
        protected override void SetParam()
        {
            hasShadow = true;
            shadowScale = 0.8f;
            headPos = new UnityEngine.Vector3(0f, 1f, 0f);
        }
        protected override void InitAI()
        {
            aiPolicy = new CatUndergroundAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                // The policy values are case labels, so they must be ERoleState constants;
                // unmatched states fall through to the base factory.
                case CatUndergroundAIPolicy.StateTail:
                {
                    return new CatUndergroundStateTail(this, state);
                }
                case CatUndergroundAIPolicy.StateEar:
                {
                    return new CatUndergroundStateEar(this, state);
                }
            }
            return base.CreateSequentState(state);
        }
        
        protected override void HandleTriggerEnter(Collider2D collision)
        {
            if (MapMgr.MapIsValid && FTHelper.IsHero(collision))
            {
                SetSequentState(CatUndergroundAIPolicy.StateTail);
            }
        }
    }
}
