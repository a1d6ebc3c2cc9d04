/*
 * Wildlife variant that draws a 0.8-scale shadow with its head point one unit up, and uses
 * CatSquareAIPolicy for its behaviour. It supplies its own state objects for the policy's StateEye
 * and StateEar values. When a hero touches its trigger on a valid map, it jumps straight to
 * StateEar.
 */
using UnityEngine;

namespace LORVETRO {
    public class CatSquare :Wildlife{
        protected override void SetParam()
        {
            hasShadow = true;
            shadowScale = 0.8f;
            headPos = new Vector3(0f, 1f, 0f);
        }
        protected override void InitAI()
        {
            aiPolicy = new CatSquareAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                // These policy values work as case labels, so they must be compile-time ERoleState
                // constants; any other state goes to the Wildlife factory.
                case CatSquareAIPolicy.StateEye:
                {
                    return new CatSquareStateEye(this, state);
                }
                case CatSquareAIPolicy.StateEar:
                {
                    return new CatSquareStateEar(this, state);
                }
            }
            return base.CreateSequentState(state);
        }
        
        protected override void HandleTriggerEnter(Collider2D collision)
        {
            if (MapMgr.MapIsValid && FTHelper.IsHero(collision))
            {
                SetSequentState(CatSquareAIPolicy.StateEar);
            }
        }
    }
}
