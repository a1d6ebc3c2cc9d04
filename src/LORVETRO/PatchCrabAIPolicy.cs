/*
 * AI policy for PatchCrab characters that starts patrolling with EAIState.巡逻, unless the crab's
 * fobiddenMove flag is set, in which case the AI state is left alone.
 */
using UnityEngine;

namespace LORVETRO
{
    public class PatchCrabAIPolicy : AIPolicy
    {
        private PatchCrab crab;

        public PatchCrabAIPolicy(RoleCharacter character)
            : base(character)
        {
            this.crab = (PatchCrab)character;
        }

        public override void OnStart()
        {
            if (this.crab.fobiddenMove) return;

            aiRole.SetAI(EAIState.巡逻);
        }
    }
}
