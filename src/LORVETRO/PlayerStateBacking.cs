/*
 * Backing sub-state for a player. Movement runs at half the player's speed, and path detours are
 * turned off. Each input pass updates the chain and 形影 flags from the distance between the two
 * characters.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 背击子状态
    /// </summary>
    public class PlayerStateBacking : StateBacking
    {
        private Player player;
        public PlayerStateBacking(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            player = (Player)character;
        }

        public override void MyUpdate()
        {
            // Speed is reread every frame, so speed changes apply at once.
            moveSpeed = player.GetMoveSpeed() * 0.5f;
            base.MyUpdate();
        }

        protected override IEnumerator HandleInputEvent()
        {
            float distance = PlayerService.Instance.GetTwoRoleDistance();
            bool canXingYing = false;
            bool forbiddenChain = false;

            // Chains are forbidden once the characters are farther apart than chainsRange.
            if (distance > FTConfig.characterData.player.chainsRange)
            {
                forbiddenChain = true;
            }
            OrnamentMgr.forbiddenChain = forbiddenChain;
            // 形影 is allowed within 4 units and is only passed on while that ornament combination
            // is active.
            if (distance <= 4f)
            {
                canXingYing = true;
            }
            if (OrnamentMgr.ornamentCombination == EOrnamentCombination.形影)
            {
                GameFacade.GetOrnamentMgr().SetXingYing(canXingYing);
            }

            yield break;
        }

        protected override bool PathDetour(Vector3 currentPos, Vector3 nextPos)
        {
            // Always false, so no detour is tried.
            return false;
        }
    }
}
