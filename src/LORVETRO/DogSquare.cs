/*
 * Wildlife variant that draws a 0.8-scale shadow with its head point one unit up, and uses
 * DogSquareAIPolicy for its behaviour. It supplies state objects for the policy's StateEye and
 * StateEar values. When a hero touches its trigger on a valid map, it switches to StateEar.
 */
using UnityEngine;

namespace LORVETRO {
    public class DogSquare :Wildlife{
        protected override void SetParam()
        {
            hasShadow = true;
            shadowScale = 0.8f;
            headPos = new Vector3(0f, 1f, 0f);
        }
        protected override void InitAI()
        {
            aiPolicy = new DogSquareAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                // These policy values are case labels, so they must be ERoleState constants; other
                // states use the base factory.
                case DogSquareAIPolicy.StateEye:
                {
                    return new DogSquareStateEye(this, state);
                }
                case DogSquareAIPolicy.StateEar:
                {
                    return new DogSquareStateEar(this, state);
                }
            }
            return base.CreateSequentState(state);
        }
        
        protected override void HandleTriggerEnter(Collider2D collision)
        {
            if (MapMgr.MapIsValid && FTHelper.IsHero(collision))
            {
                SetSequentState(DogSquareAIPolicy.StateEar);
            }
        }
    }
}
