/*
 * Tells listeners via CV_SHILING_STATE that the role is in combat. Each enable releases the attack
 * state passed in data[0] and immediately sets the AI back to 静止.
 */
using UnityEngine;
namespace LORVETRO
{
    public class ShiLingAICombat : AICombat
    {
        private ShiLing shiLing;
        public ShiLingAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            shiLing = (ShiLing)aiRole;
            OnEnable = (object[] data) =>
            {
                shiLing.ReleaseAttack((ERoleState)data[0]);
                shiLing.SetAI(EAIState.静止);
            };
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.Game.Get().SendNotification("CV_SHILING_STATE", EToriState.参战);
        }
    }
}
