/*
 * AI policy that puts its character into EAIState.静止 as soon as the policy starts. It also
 * publishes two ERoleState constants for other AI code: one shared state, and one cast from
 * RoleStateCatSquare.
 */
using UnityEngine;

namespace LORVETRO
{
    public class CatSquareAIPolicy : AIPolicy
    {
        // 眨眼 = 受击（CatSquareAIStatic 随机设定），耳朵抖动 = 126（碰到主角）
        public const ERoleState StateEye = ERoleState.受击;
        public const ERoleState StateEar = (ERoleState)RoleStateCatSquare.耳朵抖动;

        public CatSquareAIPolicy(RoleCharacter character)
            : base(character)
        {
        }

        public override void OnStart()
        {
            aiRole.SetAI(EAIState.静止);
        }
    }
}
