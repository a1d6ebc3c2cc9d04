/*
 * AI policy that sets its character to EAIState.巡逻 on start and publishes one shared ERoleState
 * constant for other AI code.
 */
using UnityEngine;

namespace LORVETRO
{
    public class CrowAIPolicy : AIPolicy
    {
        // 整理羽毛的小动作 = 受击（CrowAIWander 落地后设定）
        public const ERoleState StateLittleMotion = ERoleState.受击;

        public CrowAIPolicy(RoleCharacter character)
            : base(character)
        {
        }

        public override void OnStart()
        {
            aiRole.SetAI(EAIState.巡逻);
        }
    }
}
