/*
 * Registers an AI behaviour for EAIState.巡逻 on the given role and adds no behaviour of its own.
 */
using UnityEngine;

namespace LORVETRO
{
    public class AIWander : AIBehaviour
    {
        public AIWander(RoleCharacter roleCharacter) {
            behaviour = EAIState.巡逻;
            aiRole = roleCharacter;
            aiRole.AddAI(behaviour, this);
        }
    }
}
