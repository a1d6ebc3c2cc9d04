/*
 * Runs Kian's two-stage chain move, tracked in chainState. OnMotion plays the first animation and
 * enters 拉取; in that stage hits come from RayCircleAtk around the stored angle and deal no damage,
 * and each player caught is dragged to a point two units in front of Kian over 0.3 seconds. The
 * NextState that arrives during 拉取 plays the swing animation and switches to 斩击. From then on,
 * targeting, damage and the next NextState use the base combat behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 上拉攻击
    /// </summary>
    public class KianStateChainPull : KianStateCombat
    {
        private EChainState chainState;
        private Vector3 pullPos;
        public KianStateChainPull(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            chainState = EChainState.None;
            // The angle and pull point are fixed once per move, so Kian turning later does not
            // shift where players are dragged.
            attackAngle = kian.GetDirectionAngle();
            var right = (Quaternion.Euler(0, 0, attackAngle) * Vector3.right).normalized;
            // At angle 90 the point is two units straight up from Kian.
            pullPos = kian.transform.position + right * 2;
            AudioSystem.Get().PlayClipByVolumePercent(550, 1f);
        }

        public override void NextState()
        {
            // Only the first NextState after the pull advances to the swing; the one after that
            // goes to the base transition.
            if (chainState == EChainState.拉取)
            {
                SwingMotion();
                chainState = EChainState.斩击;
            }
            else
            {
                base.NextState();
            }
        }

        protected override List<Character> GetHitTargetList()
        {
            if (chainState == EChainState.拉取)
            {
                return kian.RayCircleAtk(attackData.hitRange, 150f, attackAngle, kian.transform.position);
            }
            else
            {
                return base.GetHitTargetList();
            }
        }

        protected override void HandleHarm(List<Character> hitTargetList)
        {
            if (chainState == EChainState.拉取)
            {
                // Non-player targets are ignored in the pull stage, and players are moved, not
                // damaged.
                foreach (var item in hitTargetList)
                {
                    if (FTHelper.IsPlayer(item.CharacterId))
                    {
                        kian.StartCoroutine(PullPlayer(item as Player));
                    }
                }
            }
            else
            {
                base.HandleHarm(hitTargetList);
            }
        }

        IEnumerator PullPlayer(Player player)
        {
            Vector3 startPos = player.transform.position;
            float pullTimeCount = 0f;
            float pullTimeMax = 0.3f;
            while (pullTimeCount <= pullTimeMax)
            {
                // Vector3.Lerp clamps its factor to 1, so the last pass, when the counter slightly
                // exceeds 0.3, still ends exactly on pullPos.
                player.transform.position = Vector3.Lerp(startPos, pullPos, pullTimeCount / pullTimeMax);
                yield return null;
                // Time is added after the yield, so the first frame places the player at the start
                // position.
                pullTimeCount += Time.deltaTime;
            }
        }

        public override void OnMotion()
        {
            EMotion eStateName = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    eStateName = EMotion.斜上技能5;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    eStateName = EMotion.斜下技能5;
                    break;
            }

            if (eStateName != EMotion.None)
            {
                roleCharacter.PlayMotion(eStateName);
                // The pull stage is set only when a diagonal animation played; otherwise
                // chainState stays None and every override falls through to the base.
                chainState = EChainState.拉取;
            }
        }

        private void SwingMotion()
        {
            EMotion eStateName = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    eStateName = EMotion.斜上技能4;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    eStateName = EMotion.斜下技能4;
                    break;
            }
            if (eStateName != EMotion.None)
            {
                roleCharacter.PlayMotion(eStateName);
            }
        }
    }
}
