using UnityEngine;

namespace LORVETRO
{
    public class CatSquareAIPolicy : AIPolicy
    {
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
