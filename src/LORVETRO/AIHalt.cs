/*
 * Registers an AI behaviour for EAIState.停滞 on the given role and adds no behaviour of its own.
 */
using UnityEngine;

namespace LORVETRO
{
    public class AIHalt: AIBehaviour
    {
        public AIHalt(RoleCharacter roleCharacter)
        {
            behaviour = EAIState.停滞;
            aiRole = roleCharacter;
            aiRole.AddAI(behaviour, this);
        }
    }
}
