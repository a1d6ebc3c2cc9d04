/*
 * AI policy that switches its character to EAIState.巡逻 when it starts, with no other logic.
 */
using UnityEngine;

namespace LORVETRO
{
    public class HummingbirdAIPolicy : AIPolicy
    {
        public HummingbirdAIPolicy(RoleCharacter character)
            : base(character)
        {
        }

        public override void OnStart()
        {
            aiRole.SetAI(EAIState.巡逻);
        }
    }
}
