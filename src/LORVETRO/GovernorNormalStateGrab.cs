/*
 * Runs a grab attack as a sequence of sub-phases kept in grabState. The first MotionMove starts a
 * dash toward the target, and OnSkill moves the governor during it. NextState then either catches
 * the first player inside a 1.5-unit circle or falls back to Idle. A caught player is held in
 * front of the governor by MotionMove, and the next NextState starts a coroutine that throws them
 * past the other player, harming and stunning both if a player body lies on the path. OnStart
 * resets every field so the state can be reused, and a later NextState hands control to the base
 * class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class GovernorNormalStateGrab : GovernorNormalStateCombat
    {
        /// <summary>
        /// Sub-phase: None before the dash, 冲刺 while dashing, 抓取 while holding a player, 弹开 once
        /// the throw has started. NextState and MotionMove branch on it.
        /// </summary>
        private EGrabState grabState;
        private float moveTime;
        /// <summary>
        /// Velocity in units per second, sized so the dash covers its distance in exactly moveTime
        /// seconds.
        /// </summary>
        private Vector3 angleMove;
        /// <summary>
        /// Point 0.6 units from the governor toward the other player, where the caught player is
        /// held.
        /// </summary>
        private Vector3 grabAimPos;
        /// <summary>
        /// Throw destination: the other player's position pushed a further 0.6 units along the
        /// throw direction.
        /// </summary>
        private Vector3 grabTargetPos;
        private Player hitPlayer;
        private float hitAngle;
        /// <summary>
        /// Set on the first body hit, so a throw harms and stuns at most one pair.
        /// </summary>
        private bool hitFlag;

        public GovernorNormalStateGrab(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void NextState()
        {
            if (grabState == EGrabState.冲刺)
            {
                float skillRange = 1.5f;
                var pos = governor.transform.position;
                // Debug drawing of the hit area, made only when charting is enabled; the hit test
                // below does not use it.
                if (FTConfig.chartEnable)
                {
                    var swingRing = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetCacheParent(ECacheFolder.None);
                    var folder = governor.gameObject.name + StateName;
                    var tailRange = skillRange / FTConfig.ovalLWColliderRatio;
                    skillMeshGo = FTGraphic.DrawMeshOval(swingRing, folder, pos, skillRange, tailRange, Color.red);
                }

                // Only the first player in the returned collection is taken and non-players are
                // skipped; a null result counts as no hit.
                var rayCircleAtk = governor.RayCircleAtk(skillRange, 360, attackAngle, pos);
                if (rayCircleAtk != null)
                {
                    foreach (var character in rayCircleAtk)
                    {
                        if (FTHelper.IsPlayer(character.CharacterId))
                        {
                            hitPlayer = (Player)character;
                            break;
                        }
                    }
                }

                if (hitPlayer != null)
                {
                    // The caught player gets woodenChild set and loses its collider until the end
                    // of SprangPlayer, which clears both.
                    hitPlayer.woodenChild = true;
                    hitPlayer.EnableCollider(false);

                    // The throw aims at the other player: if FTHelper.IsTimeSoul is true for the
                    // caught player the aim is Hero, otherwise ShiLing.
                    var aimPlayer = FTHelper.IsTimeSoul(hitPlayer.CharacterId) ? (Player)Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero : Stars.SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                    grabTargetPos = aimPlayer.transform.position;
                    var startPos = governor.transform.position;
                    var dir = (grabTargetPos - startPos).normalized;
                    hitAngle = FTGraphic.LineToStartXAngle(startPos, grabTargetPos);
                    // Example: governor at (0,0) and other player at (4,0) give dir (1,0), a hold
                    // point of (0.6,0) and a throw end of (4.6,0), just past the other player.
                    grabTargetPos += dir * 0.6f;
                    grabAimPos = startPos + dir * 0.6f;

                    grabState = EGrabState.抓取;
                    // Called before AimMotion, which picks its motion from
                    // roleCharacter.currentDirection.
                    roleCharacter.UpdateMoveDirection(grabAimPos);
                    AimMotion();
                }
                else
                {
                    Idle();
                }

                // Returning here keeps base.NextState from running while the grab is still in
                // progress.
                return;
            }

            if (grabState == EGrabState.抓取)
            {
                SprangMotion();
                // The throw runs as a coroutine on the governor across several frames. Moving to
                // 弹开 lets the next NextState fall through to the base.
                governor.StartCoroutine(SprangPlayer());
                grabState = EGrabState.弹开;
                return;
            }

            base.NextState();
        }

        public override void MotionMove()
        {
            if (grabState == EGrabState.None)
            {
                // Example: if FTConfig.FrameRate were 10, moveTime is 0.1 s, and a 4.4-unit dash
                // needs an angleMove of 44 units per second.
                moveTime = 1f / FTConfig.FrameRate;
                var targetPos = governor.GetTargetPos().Value;
                var startPos = governor.transform.position;
                var dir = (startPos - targetPos).normalized;
                // The dash stops 0.6 units short of the target, on the governor's side, instead of
                // on top of it.
                var aimPos = targetPos + dir * 0.6f;
                angleMove = (aimPos - startPos) / moveTime;
                EnableCombat(true);
                grabState = EGrabState.冲刺;
            }
            else if (grabState == EGrabState.抓取)
            {
                // Each MotionMove call during 抓取 pins the caught player back onto the hold point.
                hitPlayer.transform.position = grabAimPos;
            }
        }

        /// <summary>
        /// Moves the caught player in a straight line from where it stands to grabTargetPos over
        /// 1/FrameRate seconds. Each frame it tests the segment for a body hit before moving. At
        /// the end it tests the last segment, snaps to the end point and restores woodenChild and
        /// the collider.
        /// </summary>
        private IEnumerator SprangPlayer()
        {
            var posStart = hitPlayer.transform.position;
            var timeSprangMax = 1f / FTConfig.FrameRate;
            for (var timeSprangCount = 0f; timeSprangCount < timeSprangMax; timeSprangCount += Time.deltaTime)
            {
                // The lerp fraction runs from 0 to just under 1, so the exact end point is set
                // after the loop.
                var posNow = Vector3.Lerp(posStart, grabTargetPos, timeSprangCount / timeSprangMax);
                CheckPlayerHit(posNow);
                hitPlayer.transform.position = posNow;
                yield return null;
            }

            CheckPlayerHit(grabTargetPos);
            hitPlayer.transform.position = grabTargetPos;
            hitPlayer.woodenChild = false;
            hitPlayer.EnableCollider(true);
        }

        /// <summary>
        /// Linecasts from the thrown player's current position to the next one. On the first
        /// character FTGraphic.GetColliderCharacter returns for the PlayerBody filter, it harms
        /// both the thrown and the struck player through HandleHarm and puts both into
        /// ERoleState.眩晕 for attackData.harmTime.
        /// </summary>
        private void CheckPlayerHit(Vector3 posEnd)
        {
            if (hitFlag) return;
            var colliderChar = FTGraphic.GetColliderCharacter(Physics2D.LinecastAll(hitPlayer.transform.position, posEnd, FTConfig.hitLayerRole), "PlayerBody");
            if (colliderChar.Count > 0)
            {
                foreach (Player character in colliderChar)
                {
                    var list = new List<Character> { hitPlayer, character };
                    HandleHarm(list);
                    hitPlayer.SetSequentState(ERoleState.眩晕, attackData.harmTime);
                    character.SetSequentState(ERoleState.眩晕, attackData.harmTime);
                    hitFlag = true;
                    break;
                }
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            grabState = EGrabState.None;
            moveTime = 0;
            angleMove = Vector3.zero;
            grabAimPos = Vector3.zero;
            hitPlayer = null;
            hitAngle = 0;
            hitFlag = false;
            // Plays sound clip 554 once the state fields are reset.
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(554, 1, false, EAudioType.音效, 0);
        }

        /// <summary>
        /// Only the four diagonal directions map to a motion, so any other direction value plays
        /// nothing. AimMotion and SprangMotion follow the same pattern and differ only in the
        /// EMotion pair.
        /// </summary>
        public override void OnMotion()
        {
            var motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能3;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能3;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        private void AimMotion()
        {
            var motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能4;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能4;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        private void SprangMotion()
        {
            var motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能5;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能5;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override void OnSkill()
        {
            if (grabState == EGrabState.冲刺)
            {
                base.OnSkill();

                // Movement happens only in 冲刺 and only while skillTimeCount is within moveTime. A
                // step that FTGraphic.CheckMapRangeBlock reports as blocked is dropped for that
                // frame.
                if (skillTimeCount <= moveTime)
                {
                    var startPos = roleCharacter.transform.position;
                    var posNow = startPos + angleMove * Time.deltaTime;
                    if (!FTGraphic.CheckMapRangeBlock(roleCharacter, startPos, posNow))
                    {
                        roleCharacter.transform.position = posNow;
                    }
                }
            }
        }
    }
}
