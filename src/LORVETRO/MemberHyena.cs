/*
 * An NPC with head height 1.7 that uses HyenaStateIdle when idle and loads the shared 鬣狗组员 model.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class MemberHyena : NPC
    {
        protected override void SetParam()
        {
            base.SetParam();
            headPos = new Vector3(0, 1.7f, 0);
        }

        protected override string GetModelPath()
        {
            if (this.npcId == ENpcId.德尼)
            {
                // 德尼 alone keeps the per-name path built by NPC.GetModelPath.
                return base.GetModelPath();
            }
            return "Animation\\角色\\Npc\\鬣狗组员\\anima2D.prefab";
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            if (state == ERoleState.闲置)
            {
                return new HyenaStateIdle(this, state);
            }
            return base.CreateSequentState(state);
        }
    }
}
