/*
 * An NPC with head height 1.8 that uses JomStateIdle when idle; other states fall back to NPC's
 * choice.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class OldJom : NPC
    {
        protected override void SetParam()
        {
            base.SetParam();
            headPos = new Vector3(0, 1.8f, 0);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            if (state == ERoleState.闲置)
            {
                return new JomStateIdle(this, state);
            }
            return base.CreateSequentState(state);
        }
    }
}
