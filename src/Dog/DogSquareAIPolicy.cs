using UnityEngine;

namespace LORVETRO
{
    public class DogSquareAIPolicy : AIPolicy
    {
        public DogSquareAIPolicy(RoleCharacter character)
            : base(character)
        {
        }

        public override void OnStart()
        {
            aiRole.SetAI(EAIState.静止);
        }
    }
}
