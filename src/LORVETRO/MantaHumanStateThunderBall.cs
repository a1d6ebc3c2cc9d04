/*
 * MantaHuman fan shot. HandleHit starts Attack on the character. Attack spawns attackData.number
 * ThunderAttackBall objects spread 30 degrees apart around attackAngle and waits half a second. It
 * then fires them one by one at randomly chosen players. All waits go through
 * TimerService.WaitWithTimeStop. OnStart plays a sound, and OnMotion picks the 技能2 motion by
 * facing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace LORVETRO
{

    public class MantaHumanStateThunderBall : MantaHumanStateCombat
    {
        public MantaHumanStateThunderBall(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }
        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(578u, 1f, false, EAudioType.音效);
        }
        public override bool HandleHit()
        {

            mantaHuman.StartCoroutine(Attack());
            return false;
        }
        IEnumerator Attack()
        {
            // 本体计算
            int NUMBER = attackData.number;
            int angleDiff = 30;
            // splitNum is the first ball's offset, so the fan is centred on attackAngle. NUMBER 3
            // gives (1-3)*30/2 = -30, for offsets -30, 0 and 30. NUMBER 4 gives -45, for offsets
            // -45, -15, 15 and 45.
            int splitNum = (1 - NUMBER) * angleDiff / 2;
            // With NUMBER 0 the array is empty, so no balls appear and the coroutine only waits.
            Vector3[] spiltVecs = new Vector3[NUMBER];
            // 计算球的出射位置
            Vector3 firePos = mantaHuman.GetCenterPos();
            for (int i = 0; i < NUMBER; i++)
            {
                int splitDiffAngle = splitNum + angleDiff * i;
                Vector3 dir = (Quaternion.Euler(0, 0, this.attackAngle + splitDiffAngle) * Vector2.right).normalized;
                // Each ball starts one unit from the centre along its own direction.
                spiltVecs[i] = firePos + dir;
            }
            List<GameObject> ballList = new List<GameObject>();
            // 小球出现
            foreach (var item in spiltVecs)
            {
                GameObject ball = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ThunderAttackBall;
                ball.transform.position = item;
                ball.SetActive(true);
                ballList.Add(ball);
            }
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.5f);
            // 计算目标，设置小球飞射
            foreach (var item in ballList)
            {
                // Each ball picks its own random player, so several balls can go for the same one.
                Character targetCharacter = Stars.SingletonMonoBehaviour<PlayerService>.Instance.GetRandomPlayer();
                float moveAngle = FTGraphic.LineToStartXAngle(item.transform.position, targetCharacter.GetCenterPos());
                AttackParam attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
                // Harm is computed per ball at launch time, not once at spawn.
                BeAttackParam beAttackParam = mantaHuman.CalculateHarm(attackParam);
                item.GetComponent<ThunderBall>().Shooting(moveAngle, attackData.propSpeed, attackData.stayTime, beAttackParam);
                // Balls launch 0.1 s apart; three balls are all fired 0.2 s after the first.
                yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.1f);
            }
        }

        public override void OnMotion()
        {
            // 播放表现动作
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
    }
}
