/*
 * Registers an AI behaviour for EAIState.隐身 on the given role and adds no behaviour of its own.
 */
using UnityEngine;

namespace LORVETRO
{
    public class AIInvisible: AIBehaviour
    {
        public AIInvisible(RoleCharacter roleCharacter)
        {
            behaviour = EAIState.隐身;
            aiRole = roleCharacter;
            aiRole.AddAI(behaviour, this);
        }
    }
}
