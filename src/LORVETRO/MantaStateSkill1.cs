/*
 * Manta skill 1. HandleHit reads the animation's assistant position and starts QuickShooting.
 * QuickShooting pauses the animation and launches up to four tracking ThunderTrackBall objects
 * from that point at the current ATKTarget, 0.2 s apart. It then resumes the animation.
 */
using System.Collections;
using UnityEngine;
namespace LORVETRO
{
    public class MantaStateSkill1 : EnemyStateSkill1
    {
        public MantaStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(564u, 1f, false, EAudioType.音效);
        }

        public override bool HandleHit()
        {
            Vector3 targetPos = roleCharacter.roleAnima2D.GetAssistantPosition();
            roleCharacter.StartCoroutine(QuickShooting(targetPos));
            return false;
        }
        IEnumerator QuickShooting(Vector3 pos)
        {
            // 1.暂停动画
            roleCharacter.roleAnima2D.PauseMotion();
            // 2.射出雷球
            EnemySkill skillData = (EnemySkill)attackData;
            // The loop stops as soon as the character leaves 技能1; if it is interrupted after the
            // second ball, only two are fired, and the animation is resumed either way.
            for (int i = 0; i < 4; i++)
            {
                // 确认当前状态是否还需要射子弹
                if (roleCharacter.sequentState != ERoleState.技能1)
                {
                    break;
                }
                GameObject thunderBall = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ThunderTrackBall;
                thunderBall.SetActive(true);
                thunderBall.transform.position = pos;
                AttackParam attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
                BeAttackParam beAttackParam = roleCharacter.CalculateHarm(attackParam);
                // ATKTarget is read at each shot, so a target change mid-volley redirects the
                // later balls.
                thunderBall.GetComponent<ThunderBall>().Tracking(roleCharacter.ATKTarget.modelCenter, attackData.propSpeed, attackData.stayTime, beAttackParam);
                yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.2f);
            }
            // 3.动画继续
            roleCharacter.roleAnima2D.ResumeMotion();
        }
    }
}
