using UnityEngine;

namespace LORVETRO
{
    public class CatUndergroundAIPolicy : AIPolicy
    {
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
