/*
 * An NPC with head height 1.8 whose model folder is its own name, except that ids 124 and 126
 * share the 码头工人1 model.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class WorkerDock : NPC
    {
        protected override void SetParam()
        {
            base.SetParam();
            headPos = new Vector3(0, 1.8f, 0);
        }

        protected override string GetModelPath()
        {
            string anima = this.CharacterName;
            if (this.CharacterId == 126 || this.CharacterId == 124)
            {
                anima = "码头工人1";
            }
            return "Animation\\角色\\Npc\\" + anima + "\\anima2D.prefab";
        }
    }
}
