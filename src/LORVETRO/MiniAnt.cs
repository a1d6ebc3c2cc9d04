/*
 * A small enemy spawned by an Ant chases a target and explodes on death. Generate stores the
 * parent, skill data and target, then starts IEMove. IEMove walks toward a target position
 * refreshed every second until liveTime runs out or the ant dies. A hit, player contact or timeout
 * goes through Die, which is guarded by isDead and starts Explode. Explode damages players and
 * ResourcePoint objects through the parent Ant, then deactivates the ant.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    //小蚂蚁
    public class MiniAnt : PropCharacter
    {
        private EDirection currentDirection; //方向
        private Ant ant; //母体怪
        private EnemySkill attackData; //技能数据
        private Character targetRole; //目标
        private float aliveTime = 0f; //存活时间
        private float fixTargetTime = 0f; //锁定时间
        private Vector3 targetPos; //目标位置

        //属性
        protected override void SetParam()
        {
            base.SetParam();

            hasShadow = true; //阴影
            shadowScale = 0.4f; //影子大小
            roleTag = FTString.Tag_Enemy; //敌人
            headPos = new Vector3(0, 0.5f, 0); //头顶位置
        }

        //激活
        protected override void OnActive()
        {
            base.OnActive();

            // Reset for reuse, because Explode leaves the scale at zero and isDead true.
            isDead = false;
            validFlag = false;
            aliveTime = 0f; //存活时间
            fixTargetTime = 0f; //锁定时间
            transform.localScale = Vector3.one;
        }

        //生成
        public void Generate(Character target, EnemySkill skillData, Ant parentAnt)
        {
            ant = parentAnt;
            attackData = skillData;
            targetRole = target;
            // The target position is snapshotted here and refreshed only every second in IEMove,
            // so the ant heads for where the target was.
            targetPos = targetRole.transform.position;
            validFlag = true;
            StartCoroutine(IEMove());
        }

        //死去
        public override void Die(int attackerId = 0)
        {
            if (isDead)
            {
                return;
            }
            // Setting isDead first ends IEMove's loop and turns later hits, contacts or the
            // timeout call into no-ops.
            isDead = true;
            StartCoroutine(Explode());
        }

        //获取碰撞半径
        public override float GetColliderRadius(bool hasSpace = false)
        {
            return 0.1f;
        }

        //被攻击
        public override void BeATK(BeAttackParam beAttackParam)
        {
            if (isDead)
            {
                return;
            }
            // Any hit kills the ant, whatever its damage; the attacker id is 0 when there is no
            // attacker.
            int attackerId = beAttackParam.attacker == null ? 0 : beAttackParam.attacker.CharacterId;
            Die(attackerId);
        }

        //更新动作
        private void UpdateMotion()
        {
            EMotion move = EMotion.None;
            // Only diagonal directions have a run motion; any other direction leaves the current
            // motion playing.
            switch (currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    move = EMotion.斜上奔跑;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    move = EMotion.斜下奔跑;
                    break;
            }
            if (move != EMotion.None)
            {
                PlayMotion(move);
            }
        }

        //不同阵营
        public override void DifferentCamp(Character character)
        {
            // Touching a player triggers the explosion.
            if (FTHelper.IsPlayer(character.CharacterId))
            {
                Die();
            }
        }

        //其他
        public override void Other(string tag, Transform obj)
        {
        }

        //持续生存
        private IEnumerator IEMove() 
        {
            // The loop ends on death or once aliveTime reaches liveTime; while time is stopped
            // both counters freeze.
            while (!isDead && aliveTime < attackData.liveTime)
            {
                yield return null;
                if (!FTConfig.stopTimeFlag)
                {
                    aliveTime += Time.deltaTime; //存活时间
                    fixTargetTime += Time.deltaTime; //锁定时间
                    //1秒更新目标位置
                    if (fixTargetTime > 1f)
                    {
                        // Retargets once the lock timer exceeds 1 s, then restarts the timer.
                        targetPos = targetRole.transform.position;
                        fixTargetTime = 0f;
                    }
                    //初步位置
                    Vector3 initPos = Vector3.MoveTowards(transform.position, targetPos, attackData.propSpeed * Time.deltaTime);
                    //非阻挡
                    if (!FTGraphic.CheckMapRangeBlock(this, transform.position, initPos))
                    {
                        // Position and facing update only when the step isn't blocked; on a
                        // blocked frame the ant stays put while its timers still run.
                        transform.position = initPos;
                        //方向
                        float angle = FTGraphic.LineToStartXAngle(transform.position, targetRole.transform.position);
                        if (angle <= 90f)
                        {
                            currentDirection = EDirection.上右;
                        }
                        else if (angle <= 180f)
                        {
                            currentDirection = EDirection.上左;
                        }
                        else if (angle <= 270f)
                        {
                            currentDirection = EDirection.下左;
                        }
                        else if (angle <= 360f)
                        {
                            currentDirection = EDirection.下右;
                        }
                        UpdateMotion();
                    }
                }
            }
            // If the ant already died another way, this call returns at once.
            Die();
        }

        //爆炸
        private IEnumerator Explode()
        {
            //爆炸表现
            GameObject explode = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ExplodeAnt;
            explode.transform.position = modelCenter.position;
            explode.SetActive(true);
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(513, 1f, false, EAudioType.音效, 0f);
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.20f);
            // Zero scale hides the ant before damage is dealt; OnActive restores the scale.
            transform.localScale = Vector3.zero;
            //伤敌人
            ExplodeHarm();
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.3f);
            HeadWord(EHeadWord.噗, transform.position, 0.2f);
            explode.SetActive(false);
            gameObject.SetActive(false);
        }

        //爆炸伤害
        private void ExplodeHarm()
        {
            // No damage is dealt if the parent Ant is gone.
            if(!ant)
            {
                return;
            }
            //范围对象
            List<Character> chaList = FTGraphic.GetCharactersInOval(transform.position, attackData.explodeRange, FTString.Tag_Player, "ResourcePoint");
            if (chaList.Count > 0)
            {
                //伤害
                AttackParam attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
                // Damage is dealt as the parent Ant, using explodeRange and the skill's
                // attackBuff.
                ant.AttackHarm(chaList, attackParam);
            }
        }
    }
}
