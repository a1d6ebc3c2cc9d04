/*
 * A ShiLing combat state. On start it enables combat, resets a round-robin index and shows the 嗖
 * head word. GetAngle hands out one aim angle per call.
 */
using System.Collections.Generic;

namespace LORVETRO
{

    public class ToriStateSanHua : ShiLingStateCombat
    {

        private List<Enemy> enemyList;
        int index;
        public ToriStateSanHua(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            EnableCombat(true);
            Player player = (Player)roleCharacter;
            index = 0;
            roleCharacter.HeadWord(EHeadWord.嗖);
        }

        /// <summary>
        /// With no enemies in enemyList it returns a random whole angle from 0 to 359, since the
        /// integer Random.Range excludes 360. Otherwise it cycles through the list, so with three
        /// enemies successive calls use indexes 0, 1, 2, 0.
        /// </summary>
        public float GetAngle()
        {
            float angle;
            if (enemyList == null || enemyList.Count == 0)
            {
                angle = UnityEngine.Random.Range(0, 360);
            }
            else
            {
                angle = roleCharacter.GetTargetAngle(enemyList[index].transform);
                ++index;
                if (index >= enemyList.Count)
                {
                    index = 0;
                }
            }
            return angle;
        }
    }
}
