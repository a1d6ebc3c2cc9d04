// 蝠鲼人形进场设置罗贝尔护盾

using UnityEngine;
using System.Collections.Generic;
namespace LORVETRO
{
    /// <summary>
    /// Shield state. OnStart links a LineThunder effect between this character and the governor and
    /// plays a sound. MyUpdate sends a ThunderTrackBall every ballTimeInterval until
    /// attackData.stayTime passes. OnStop removes the governor's shield and tears the effects down.
    /// </summary>
    public class MantaHumanStateProtect : MantaHumanStateCombat
    {
        private float ballTimeInterval = 0.5f;    // 每个球间隔的时间
        /// <summary>
        /// Governor fetched from EnemyService when the state is built; its modelCenter is the
        /// target of the line and of every ball.
        /// </summary>
        private GovernorNormal governorNormal;
        private GameObject effectGo;
        private float ballTimeCount;
        /// <summary>
        /// Every ball sent during this state, kept so OnStop can deactivate those still active.
        /// </summary>
        private List<GameObject> ballList = new List<GameObject>();
        /// <summary>
        /// Sound source returned by the play call; OnStop destroys its GameObject.
        /// </summary>
        private AudioSource audioSource;
        public MantaHumanStateProtect(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            governorNormal = Stars.SingletonMonoBehaviour<EnemyService>.Instance.governorNormal;
        }
        public override void OnStart()
        {
            base.OnStart();
            // Starting the counter at the interval makes the first MyUpdate pass the check, so a
            // ball is sent on the first frame.
            ballTimeCount = ballTimeInterval;
            effectGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.LineThunder;
            effectGo.GetComponent<ElectroLine>().target = governorNormal.modelCenter;
            // The line is bound to this character's modelCenter through FollowTarget, while its
            // ElectroLine points at the governor.
            effectGo.transform.GetOrAddComponent<FollowTarget>().Init(roleCharacter.modelCenter);
            effectGo.SetActive(true);

            audioSource = Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(576u, 1f, false, EAudioType.音效);

            // 台词条件
            GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.蝠鲼人形释放金刚护体);
        }
        public override void OnStop()
        {
            base.OnStop();
            governorNormal.RemoveShield();
            // finishCombatRound is reset to false on every exit from this state.
            mantaHuman.finishCombatRound = false;
            // Unity's object test also skips effects or sources already destroyed elsewhere.
            if (effectGo)
            {
                effectGo.SetActive(false);
            }

            if (audioSource)
            {
                GameObject.Destroy(audioSource.gameObject);
            }
            // 释放活动的球
            foreach (var item in ballList)
            {
                if (item && item.activeSelf)
                {
                    item.SetActive(false);
                }
            }
            // Clearing the list means the next OnStart begins with an empty record.
            ballList.Clear();
        }
        private void SendBall()
        {
            GameObject ball = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ThunderTrackBall;
            ball.transform.position = mantaHuman.GetCenterPos();
            ball.SetActive(true);
            ballList.Add(ball);
            // attackData.number is passed to the ball together with the governor's and this
            // character's model centres.
            ball.GetComponent<ThunderBall>().Protecting(governorNormal.modelCenter, mantaHuman.modelCenter, attackData.number);
        }
        public override void MyUpdate()
        {
            base.MyUpdate();
            // After stayTime the timer is reset and the state goes Idle without sending a ball
            // this frame.
            if (timeCount > attackData.stayTime)
            {
                timeCount = 0;
                Idle();
                return;
            }
            // 间歇放出小球
            ballTimeCount += Time.deltaTime;
            if (ballTimeCount > ballTimeInterval)
            {
                // The counter drops to 0 rather than subtracting the interval, so leftover time is
                // discarded; for example, 0.53 s sends a ball and restarts from 0.
                ballTimeCount = 0;
                SendBall();
            }
        }
    }
}
