/*
 * AI policy that puts its character into EAIState.静止 on start. It exposes one shared ERoleState
 * constant and one cast from RoleStateCatUnderground, for other AI code to match against.
 */
using UnityEngine;

namespace LORVETRO
{
    public class CatUndergroundAIPolicy : AIPolicy
    {
        // 耳朵抖动 = 倒地（CatUndergroundAIStatic 随机设定），尾巴抖动 = 127（碰到主角）
        public const ERoleState StateEar = ERoleState.倒地;
        public const ERoleState StateTail = (ERoleState)RoleStateCatUnderground.尾巴抖动;

        public CatUndergroundAIPolicy(RoleCharacter character)
            : base(character)
        {
        }

        public override void OnStart()
        {
            aiRole.SetAI(EAIState.静止);
        }
    }
}
