/*
 * Registers an AI behaviour for EAIState.静止 on the given role and adds no behaviour of its own.
 */
using UnityEngine;

namespace LORVETRO
{
    public class AIStatic: AIBehaviour
    {
        public AIStatic(RoleCharacter roleCharacter)
        {
            behaviour = EAIState.静止;
            aiRole = roleCharacter;
            aiRole.AddAI(behaviour, this);
        }
    }
}
