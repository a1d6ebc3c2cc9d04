/*
 * Runs the manta boss's sound-wave attack. OnStart fetches the cached MantaVoice effect, plays a
 * sound clip and raises a dialogue condition. HandleHit then places that effect at the animation's
 * assistant position and starts VoiceAttack on the boss. Each frame the coroutine grows a circular
 * range around the boss's position and stuns every player inside it for whom CastLineBlock against
 * Stone and Thunder finds nothing. A player is stunned at most once per cast. The coroutine ends
 * after one second of unpaused time, or as soon as every player has been hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class MantaBossStateVoice : MantaBossStateCombat
    {
        private Vector3 voiceCenter;  //攻击中心点
        /// <summary>
        /// Assigned in OnStart and only used in HandleHit, so OnStart must run before HandleHit.
        /// </summary>
        private GameObject effectGo;

        public MantaBossStateVoice(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            effectGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.MantaVoice;
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(573u, 1f, false, EAudioType.音效);

            // 台词条件
            GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.大蝠鲼声波攻击);
        }
        public override bool HandleHit()
        {
            voiceCenter = mantaBoss.roleAnima2D.GetAssistantPosition();
            effectGo.transform.position = voiceCenter;
            effectGo.SetActive(true);

            mantaBoss.StartCoroutine(VoiceAttack());

            return false;
        }
        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.斜下技能3);
        }

        /// <summary>
        /// 声波攻击
        /// </summary>
        /// <returns></returns>
        private IEnumerator VoiceAttack()
        {
            // Player IDs already stunned by this cast; checking this set keeps one wave from
            // stunning the same player twice.
            HashSet<EPlayerId> hitTargetIds = new HashSet<EPlayerId>();

            // The origin and the player list are read once when the coroutine starts, so the wave
            // does not follow the boss if it moves afterwards.
            Vector3 mantaPos = mantaBoss.transform.position;
            List<Player> allPlayer = Stars.SingletonMonoBehaviour<PlayerService>.Instance.GetAllPlayer();
            float[] playableRangeX = GameFacade.GetMapMgr().GetMapRangeX();
            // 计算命中碰撞半径
            float hitRadis = mantaBoss.GetColliderRadius();

            float timeTemp = 0;
            float timeMax = 1f;
            // Maximum radius is 0.4 of the map's X span; for example, a range of -10 to 10 gives 8
            // units.
            float rangeMax = (playableRangeX[1] - playableRangeX[0]) * 0.4f;    //相机宽度的0.4倍
            int intervalCount = 0;
            while (timeTemp < timeMax)
            {
                // 当命中数量达到角色数量时，不用继续等待，跳出循环
                if (hitTargetIds.Count >= allPlayer.Count)
                {
                    // With no players the check is 0 >= 0, so the coroutine ends before waiting a
                    // single frame.
                    break;
                }
                yield return null;
                // While time is stopped the whole frame is skipped: the timer does not advance and
                // no player is tested.
                if (FTConfig.stopTimeFlag)
                {
                    continue;
                }
                timeTemp += Time.deltaTime;  //计时
                intervalCount++;
                if (intervalCount <= 0)
                {
                    continue;
                }
                // 计算改时刻应该生效的范围
                float rangeCurrent = Mathf.Lerp(0, rangeMax, timeTemp / timeMax * 2f);
                // The radius above uses doubled time and Lerp clamps to 1, so it reaches rangeMax
                // at 0.5 s and then stays there; with rangeMax 8, 0.25 s gives a radius of 4.
                foreach (var item in allPlayer)
                {
                    // 如果已经加入到命中列表里的玩家一律不做判断
                    if (hitTargetIds.Contains(item.playerId))
                    {
                        continue;
                    }
                    // 计算位置，检查距离是否在允许范围内
                    Vector3 targetPos = item.transform.position;
                    // 在范围内，检查是否有墙体阻挡
                    if (Vector3.Distance(targetPos, mantaPos) <= rangeCurrent)
                    {
                        RaycastHit2D? isHit = FTGraphic.CastLineBlock(mantaBoss, hitRadis, mantaPos, targetPos, new string[] { "Stone", "Thunder" });
                        // 如果为空，则说明没有墙体阻挡
                        if (isHit == null)
                        {
                            // 成功命中一个玩家，加入到命中列表里，之后不再重复检查
                            hitTargetIds.Add(item.playerId);
                            // A player already in 被攻击 has 眩晕 queued as that handler's nextState
                            // instead of being switched at once; any other player enters 眩晕 for
                            // attackData.harmTime.
                            if (item.sequentState == ERoleState.被攻击)
                            {
                                (item.sequentStateHandler as StateBeAttack).nextState = ERoleState.眩晕;
                            }
                            else
                            {
                                item.SetSequentState(ERoleState.眩晕, attackData.harmTime);
                            }
                        }
                    }
                }
                // 计数归零，保证下一次能处理
                intervalCount = 0;
            }
        }
    }
}
