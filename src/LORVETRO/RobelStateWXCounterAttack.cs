/*
 * Runs Robel's counterattack. OnStart plays a sound chosen by attack period, and OnMotion plays
 * the diagonal skill-2 animation. NextState does not switch state directly. It starts the
 * ShowEffect coroutine on robel. In the second period, ShowEffect first spawns a knock-back range
 * attack at the camera rig's position and waits 0.2 s. In every period it then relocates Robel,
 * faces the target, goes idle and sets the AI to 静止.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class RobelStateWXCounterAttack : RobelStateCombat
    {
        public RobelStateWXCounterAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            // Second period plays Robert_W2_1; every other period plays Robert_W1_2.
            EAudioId audioId = robel.attackPeriod == EAttackPeriod.第二阶段 ? EAudioId.Robert_W2_1 : EAudioId.Robert_W1_2;
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)audioId, 1, false, EAudioType.音效);
        }

        public override void OnMotion()
        {
            // Only diagonal facings produce an animation.
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能2;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能2;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override void NextState()
        {
            robel.StartCoroutine(ShowEffect());
        }

        private IEnumerator ShowEffect()
        {
            // Only the second period adds the knock-back burst; otherwise the coroutine completes
            // its steps without yielding.
            if (robel.attackPeriod == EAttackPeriod.第二阶段)
            {
                // 震退
                AttackParam param = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
                BeAttackParam beAttackParam = robel.CalculateHarm(param);
                GameObject attackGo = SingletonMonoBehaviour<GoCacheService>.Instance.WuXinCounterAttack;
                attackGo.SetActive(true);
                // Takes the camera rig's x and y but Robel's z, so the burst sits at the view
                // centre on Robel's depth.
                Vector3 pos = GameFacade.GetCameraMgr().cinemachineTrans.position;
                pos.z = robel.transform.position.z;
                attackGo.transform.localPosition = pos;
                // 特效
                attackGo.transform.GetOrAddComponent<RangeAttack>().Init(beAttackParam);
                yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.2f);
            }
            // ChangePos runs before FaceAttackTarget so the facing is worked out from Robel's new
            // position.
            robel.ChangePos();
            FaceAttackTarget();
            Idle();
            // The AI state is set after Idle, so the idle state is already active when the AI
            // switches to 静止.
            robel.SetAI(EAIState.静止);
        }
    }
}
