using UnityEngine;

namespace LORVETRO
{
    public class CrowAIPolicy : AIPolicy
    {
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
