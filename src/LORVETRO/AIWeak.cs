/*
 * Registers an AI behaviour for EAIState.虚弱 on the given role and adds no behaviour of its own.
 */
using UnityEngine;

namespace LORVETRO
{
    public class AIWeak: AIBehaviour
    {
        public AIWeak(RoleCharacter roleCharacter)
        {
            behaviour = EAIState.虚弱;
            aiRole = roleCharacter;
            aiRole.AddAI(behaviour, this);
        }
    }
}
