/*
 * Death state for the 团子 enemy: start only logs the switch and deactivates the game object,
 * without calling base.OnStart, and the motion step only runs CheckToriSeparation.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 死亡状态
    /// </summary>
    public class TuanZiStateDead : EnemyStateDead
    {
        public TuanZiStateDead(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }
        public override void OnStart()
        {
            roleCharacter.Log("切换到" + StateName + "状态", LogType.Log);
            roleCharacter.gameObject.SetActive(false);
        }

        public override void OnMotion()
        {
            CheckToriSeparation();
        }
    }
}
