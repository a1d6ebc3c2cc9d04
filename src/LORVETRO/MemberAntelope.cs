/*
 * An NPC with head height 1.6 that picks its model folder by CharacterId.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class MemberAntelope : NPC
    {
        protected override void SetParam()
        {
            base.SetParam();
            headPos = new Vector3(0, 1.6f, 0);
        }

        protected override string GetModelPath()
        {
            string name = "";
            // Ids 147 and 170 load 羚羊成员男; every other id loads 羚羊成员女.
            if (this.CharacterId == 147 || this.CharacterId == 170)
            {
                name = "羚羊成员男";
            }
            else
            {
                name = "羚羊成员女";
            }
            return "Animation\\角色\\Npc\\" + name + "\\anima2D.prefab";
        }

    }
}
