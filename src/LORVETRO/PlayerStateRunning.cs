/*
 * Player running state. Running speed follows the player each frame, and a dust puff appears every
 * 0.15 s, with a head word on the first three puffs of each run. Laceration deals damage every
 * second of running. Each input pass also updates the chain and 形影 flags, and path detours are
 * off.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 主角-奔跑状态
    /// </summary>
    public class PlayerStateRunning : StateRunning
    {
        /// <summary>
        /// Reset in OnStart, so each run shows at most three head words.
        /// </summary>
        private int dustWordCount = 0;

        private float buffTimeCount = 0f;

        private Player player;

        public PlayerStateRunning(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            player = (Player)character;
        }

        public override void OnStart()
        {
            base.OnStart();
            dustWordCount = 0;
        }

        public override void MyUpdate()
        {
            moveSpeed = player.GetMoveSpeed();
            base.MyUpdate();

            // timeCount is reset here, so it measures time since the last puff.
            if (timeCount > 0.15f)
            {
                player.StartCoroutine(GenerateDust());
                timeCount = 0f;
            }

            if (player.info.HasBuff(EBuff.裂伤))
            {
                buffTimeCount += Time.deltaTime;
                // One second of running with 裂伤 deals one laceration hit; without the buff, the
                // count starts over.
                if (buffTimeCount > 1f)
                {
                    buffTimeCount = 0f;
                    player.BeHarmByLaceration();
                }
            }
            else
            {
                buffTimeCount = 0f;
            }
        }

        private IEnumerator GenerateDust()
        {
            GameObject go = GoCacheService.Instance.DustRun;
            go.SetActive(true);
            Vector3 pos = player.transform.position;
            go.transform.position = pos;
            // Turned 90 degrees past the run direction.
            go.transform.localEulerAngles = new Vector3(0f, 0f, 90 + player.GetDirectionAngle());
            if (dustWordCount < 3)
            {
                player.HeadWord(EHeadWord.哒, pos + new Vector3(0, .1f, 0), 0.1f);
                dustWordCount++;
            }
            yield break;
        }

        protected override IEnumerator HandleInputEvent()
        {
            float distance = PlayerService.Instance.GetTwoRoleDistance();
            bool canXingYing = false;
            bool forbiddenChain = false;

            // Same distance rules as backing: chains over chainsRange, 形影 within 4 units.
            if (distance > FTConfig.characterData.player.chainsRange)
            {
                forbiddenChain = true;
            }
            OrnamentMgr.forbiddenChain = forbiddenChain;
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
