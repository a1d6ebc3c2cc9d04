/*
 * NPC variant whose head anchor height and animation prefab folder depend on CharacterId.
 * Character 137 uses the 混混女 folder with its head at 1.7 units, and any other id uses the 混混男
 * folder at 1.8 units. The path is built as Animation\角色\Npc\<folder>\anima2D.prefab.
 */
using UnityEngine;

namespace LORVETRO
{
    public class Gangster : NPC
    {
        protected override void SetParam()
        {
            base.SetParam();
            if (CharacterId == 137)
            {
                //混混女
                headPos = new Vector3(0, 1.7f, 0);
            }
            else
            {
                headPos = new Vector3(0, 1.8f, 0);
            }
        }

        protected override string GetModelPath()
        {
            string folderName = "";
            if (CharacterId == 137)
            {
                //混混女
                folderName = "混混女";
            }
            else
            {
                folderName = "混混男";
            }
            return "Animation\\角色\\Npc\\" + folderName + "\\anima2D.prefab";
        }
    }
}
