/*
 * Registers an AI behaviour for EAIState.防御 on the given role and adds no behaviour of its own.
 */
using UnityEngine;

namespace LORVETRO
{
    public class AIDefend: AIBehaviour
    {
        public AIDefend(RoleCharacter roleCharacter)
        {
            behaviour = EAIState.防御;
            aiRole = roleCharacter;
            aiRole.AddAI(behaviour, this);
        }
    }
}
