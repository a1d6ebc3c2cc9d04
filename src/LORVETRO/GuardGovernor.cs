/*
 * An NPC whose head marker sits at height 1.9 and whose model loads from one fixed guard prefab
 * path whatever its npcId.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class GuardGovernor : NPC
    {
        protected override void SetParam()
        {
            base.SetParam();
            headPos = new Vector3(0, 1.9f, 0);
        }

        protected override string GetModelPath()
        {
            return "Animation\\角色\\Npc\\总督警卫\\anima2D.prefab";
        }
    }
}
