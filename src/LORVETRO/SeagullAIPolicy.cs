using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// AI policy that switches its character to EAIState.巡逻 when it starts, with no other logic.
    /// </summary>
    public class SeagullAIPolicy : AIPolicy
    {
        public SeagullAIPolicy(RoleCharacter character)
            : base(character)
        {
        }

        public override void OnStart()
        {
            aiRole.SetAI(EAIState.巡逻);
        }

    }
}
