/*
 * An NPC with head height 1.9 whose model folder depends on CharacterId.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class Smuggle : NPC
    {
        protected override void SetParam()
        {
            base.SetParam();
            headPos = new Vector3(0, 1.9f, 0);
        }

        protected override string GetModelPath()
        {
            string name = "";
            // 143 loads 走私犯水管, 144 and 145 share 走私犯炸弹, and any other id leaves name empty.
            if (this.CharacterId == 143)
            {
                name = "走私犯水管";
            }
            else if (this.CharacterId == 144 || this.CharacterId == 145)
            {
                name = "走私犯炸弹";
            }
            return "Animation\\角色\\Npc\\" + name + "\\anima2D.prefab";
        }
    }
}
