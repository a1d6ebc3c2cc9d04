/*
 * Performs a leap attack in two motion phases tracked by zhaoLaiState. The first MotionMove raises
 * the model to jumpTop above the governor's root over two frame periods, and a hit event during
 * that rise marks the landing spot. The second MotionMove sends the root toward the target and
 * lowers the model back. The next hit event then restores the model, places a thunder range attack
 * and finishes through base.HandleHit. OnStop also restores the model, so it is not left raised if
 * the state ends mid-leap.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GovernorSpearStateZhaoLai : GovernorSpearStateCombat
    {
        /// <summary>
        /// Height, in local units, that the model is lifted above the root.
        /// </summary>
        private float jumpTop = 3f;
        private EZhaoLaiState zhaoLaiState;
        private float moveTime;
        private Vector3 angleMove;
        /// <summary>
        /// Landing marker from GoCacheService. It is shown during 起跳 and hidden when the descent
        /// starts.
        /// </summary>
        private GameObject rangle;
        private Vector3 jumpHeightStart;
        private Vector3 jumpHeightEnd;

        /// <summary>
        /// Child model that is moved in local space for height, while the root transform carries
        /// the horizontal move.
        /// </summary>
        private RoleAnima2D governorModel;

        public GovernorSpearStateZhaoLai(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            governorModel = governor.roleAnima2D;
        }

        public override void OnStart()
        {
            base.OnStart();
            zhaoLaiState = EZhaoLaiState.None;
            moveTime = 0;
            angleMove = Vector3.zero;
            rangle = null;
            jumpHeightStart = Vector3.zero;
            jumpHeightEnd = Vector3.zero;
            // Combat is enabled from the start here rather than in MotionMove.
            EnableCombat();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(560, 1, false, EAudioType.音效, 0);
        }

        public override void OnStop()
        {
            base.OnStop();
            RecoverTransform();
        }

        public override void MotionMove()
        {
            if (zhaoLaiState == EZhaoLaiState.None)
            {
                // Rise phase: jumpHeightStart is still zero from OnStart, so the model lerps from
                // 0 to 3 units up. angleMove stays zero, so the root does not move sideways.
                moveTime = 2f / FTConfig.FrameRate;
                jumpHeightEnd = new Vector3(0f, jumpTop, 0f);
                zhaoLaiState = EZhaoLaiState.起跳;
                // Raised to order 1 for the leap; RecoverTransform sets it back to 0.
                governorModel.SetMainOrder(1);

                var dustJumpEffect = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.DustJump;
                dustJumpEffect.transform.position = governor.transform.position;
                dustJumpEffect.SetActive(true);
            }
            else if (zhaoLaiState == EZhaoLaiState.起跳)
            {
                moveTime = 1f / FTConfig.FrameRate;
                jumpHeightStart = new Vector3(0f, jumpTop, 0f);
                jumpHeightEnd = Vector3.zero;

                var targetPos = governor.GetTargetPos().Value;
                var startPos = governor.transform.position;
                var dir = (startPos - targetPos).normalized;
                var aimPos = targetPos + dir * 0.6f;
                // Example: a governor 5 units from the target gives an aimPos 0.6 short of it, so
                // angleMove covers 4.4 units in moveTime.
                angleMove = (aimPos - startPos) / moveTime;

                if (rangle)
                {
                    rangle.SetActive(false);
                }

                zhaoLaiState = EZhaoLaiState.冲击;
                // Restarting the skill timer gives OnSkill's lerp and move the full descent
                // moveTime.
                skillTimeCount = 0;
            }
        }

        public override bool HandleHit()
        {
            // A hit during the rise only places the marker 0.5 units above the target's current
            // position and returns false.
            if (zhaoLaiState == EZhaoLaiState.起跳)
            {
                rangle = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GovernorZhaoLaiRange;
                rangle.transform.position = governor.GetTargetPos().Value + new Vector3(0f, 0.5f, 0f);
                rangle.SetActive(true);
                return false;
            }
            else
            {
                // Any hit outside 起跳 takes this branch, including one before the first MotionMove.
                RecoverTransform();

                var thunder = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.MapThunder2;
                thunder.transform.position = governor.transform.position;
                thunder.SetActive(true);
                // The thunder's harm is built from attackData.harmRate with a zero second
                // argument. GetOrAddComponent reuses an existing RangeAttack on the cached object.
                var attackParam = new AttackParam(attackData.harmRate, 0f);
                var beAttackParam = governor.CalculateHarm(attackParam);
                thunder.transform.GetOrAddComponent<RangeAttack>()
                    .Init(beAttackParam);
                governor.ChangeMapMotion();
                return base.HandleHit();
            }
        }

        private void RecoverTransform()
        {
            governorModel.SetMainOrder(0);
            governorModel.transform.localPosition = Vector3.zero;
        }

        public override void OnMotion()
        {
            var motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能1;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override void OnSkill()
        {
            // Nothing runs, not even base.OnSkill, until the first MotionMove leaves None.
            if (zhaoLaiState != EZhaoLaiState.None)
            {
                base.OnSkill();

                if (skillTimeCount <= moveTime)
                {
                    // Example: halfway through the rise, skillTimeCount / moveTime is 0.5 and the
                    // model sits 1.5 units up. After the timer passes moveTime, the model stays
                    // where the last frame left it.
                    governorModel.transform.localPosition = Vector3.Lerp(jumpHeightStart, jumpHeightEnd, skillTimeCount / moveTime);

                    if (angleMove != Vector3.zero)
                    {
                        var posNow = governor.transform.position + angleMove * Time.deltaTime;
                        governor.transform.position = posNow;
                    }
                }
            }
        }
    }
}
