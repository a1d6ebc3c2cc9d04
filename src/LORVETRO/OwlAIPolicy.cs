/*
 * AI policy that switches its character to EAIState.巡逻 when it starts, nothing more.
 */
using UnityEngine;

namespace LORVETRO
{
    public class OwlAIPolicy : AIPolicy
    {
        public OwlAIPolicy(RoleCharacter character)
            : base(character)
        {
        }

        public override void OnStart()
        {
            aiRole.SetAI(EAIState.巡逻);
        }
    }
}
