/*
 * Idle state for the floating knife; on entry it clears any rotation left from an attack so the
 * knife rests level.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 浮叶飞刀-idle状态
    /// </summary>
    public class FuYeKnifeStateIdle : StateIdle
    {
        public FuYeKnifeStateIdle(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {

        }

        public override void OnStart()
        {
            base.OnStart();
            roleCharacter.transform.localEulerAngles = Vector3.zero;
        }

    }
}
