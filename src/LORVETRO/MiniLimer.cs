/*
 * A small blob thrown by a Limer lands near it and lingers. Throw stores the parent and skill
 * data, picks a landing point and facing, plays a throw motion and starts IEThrow. IEThrow follows
 * a curve frame by frame, then KeepAlive counts the live time in 0.1 s steps. While alive, the
 * 迷你毒莱姆 kind slows players in range and periodically damages them. The 迷你史莱姆 kind shows a range
 * marker on landing and explodes at the end; other kinds just deactivate, and every kind ignores
 * hits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    //迷你Limer
    public class MiniLimer : PropCharacter
    {
        private Vector3 targetPos = Vector3.zero; //目标位置
        private EDirection currentDirection; //方向
        private Limer limer; //母体怪
        private float aliveTime; //存活时间
        private float aliveTimeCount; //存活计时
        private float hitRange; //攻击范围
        /// <summary>
        /// Accumulates on every tick for 迷你毒莱姆; SlowdownPlayer deals damage and resets it once it
        /// exceeds 0.5.
        /// </summary>
        private float harmInterval; //伤害计时
        /// <summary>
        /// Assigned only for 迷你史莱姆, which is also the only kind that reaches Explode.
        /// </summary>
        private SkillRange skillRange; //技能区
        private EnemyPhysics attackData; //技能数据
        /// <summary>
        /// The throw angle is converted so that 0 means up and angles grow clockwise.
        /// </summary>
        private float attackerAngle; //攻击角度

        //属性
        protected override void SetParam()
        {
            base.SetParam();

            roleTag = FTString.Tag_Enemy; //敌人
            hasShadow = true; //阴影
            headPos = new Vector3(0, 0.5f, 0); //头顶位置
        }

        //激活
        protected override void OnActive()
        {
            base.OnActive();

            // Reset for reuse, because Explode leaves the scale at zero.
            isDead = false;
            aliveTimeCount = 0f;
            harmInterval = 0f;
            transform.localScale = Vector3.one;
        }

        //扔出
        public void Throw(float beAttackAngle, EnemyPhysics physicsData, Limer parentSlimer)
        {
            limer = parentSlimer;
            attackData = physicsData; //技能数据
            hitRange = physicsData.hitRange;
            aliveTime = physicsData.liveTime;
            //目标位置
            int radiusAngle = UnityEngine.Random.Range(0, 360); //半径角度
            Vector3 targetDir = (Quaternion.Euler(0, 0, beAttackAngle + radiusAngle) * Vector3.right).normalized; //生成目标方向
            targetPos = limer.transform.position + targetDir * UnityEngine.Random.Range(4f, 6f);
            //方向
            this.attackerAngle = (90 - beAttackAngle + 360f) % 360f;
            EDirection radiusDirection = EDirection.None; //半径方向
            // Diagonals cover 60° buckets and each axis a 30° bucket centred on it; values near
            // both 0 and 360 map to 向上.
            if (this.attackerAngle <= 15f)
            {
                radiusDirection = EDirection.向上;
            }
            else if (this.attackerAngle <= 75f)
            {
                radiusDirection = EDirection.上右;
            }
            else if (this.attackerAngle <= 105f)
            {
                radiusDirection = EDirection.向右;
            }
            else if (this.attackerAngle <= 165f)
            {
                radiusDirection = EDirection.下右;
            }
            else if (this.attackerAngle <= 195f)
            {
                radiusDirection = EDirection.向下;
            }
            else if (this.attackerAngle <= 255f)
            {
                radiusDirection = EDirection.下左;
            }
            else if (this.attackerAngle <= 285f)
            {
                radiusDirection = EDirection.向左;
            }
            else if (this.attackerAngle <= 345f)
            {
                radiusDirection = EDirection.上左;
            }
            else if (this.attackerAngle <= 360f)
            {
                radiusDirection = EDirection.向上;
            }
            if (radiusDirection != EDirection.None)
            {
                // currentDirection keeps its previous value if no bucket applied.
                currentDirection = radiusDirection;
            }
            EMotion motion = EMotion.None;
            // Both upper diagonals share one motion, both lower diagonals share another, and left
            // and right share one.
            switch (currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能1;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上技能1;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下技能1;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右技能1;
                    break;
            }
            if (motion != EMotion.None)
            {
                PlayMotion(motion);
            }
            StartCoroutine(IEThrow());
        }

        //死去
        public override void Die(int attackerId = 0)
        {
            if (isDead)
            {
                return;
            }
            isDead = true;
            gameObject.SetActive(false);
        }

        //获取碰撞半径
        public override float GetColliderRadius(bool hasSpace = false)
        {
            return 0.1f;
        }

        //被攻击
        public override void BeATK(BeAttackParam beAttackParam)
        {
            //再攻击无效
        }

        //投掷
        private IEnumerator IEThrow()
        {
            int posIndex = 0; //位置序号
            Vector3 startPos = limer.GetTipPos();
            // The control point is the midpoint raised 2 units, so the blob flies in an arc.
            Vector3 midPos = (startPos + targetPos) * 0.5f + new Vector3(0, 2f, 0f);
            Vector3[] linePoints = FTGraphic.GetBeizerList(startPos, midPos, targetPos, 20);
            // The blob advances one curve point per frame. If a step is blocked it stops where it
            // is, and that spot becomes its landing point.
            while (posIndex < linePoints.Length - 1)
            {
                yield return null;
                // This local shadows the targetPos field.
                Vector3 targetPos = linePoints[posIndex + 1];
                //阻挡移动
                if (FTGraphic.CheckMapRangeBlock(this, transform.position, targetPos))
                {
                    break;
                }
                transform.position = targetPos;
                posIndex++;
            }
            //迷你史莱姆
            if (propId == EPropId.迷你史莱姆)
            {
                //技能区
                GameObject skillRangeGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetSkillRange(CharacterId);
                // Only 迷你史莱姆 gets a range marker, sized by hitRange at the actual landing point.
                skillRangeGo.name = CharacterName + "技能区";
                skillRange = skillRangeGo.GetComponent<SkillRange>();
                skillRange.Init(transform.position, hitRange, true, false, false);
                skillRange.Show(0, 0, 0);
            }
            EMotion motion = EMotion.None;
            switch (currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上闲置;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下闲置;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上闲置;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下闲置;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右闲置;
                    break;
            }
            if (motion != EMotion.None)
            {
                PlayMotion(motion);
            }
            StartCoroutine(KeepAlive());
        }

        //持续生存
        private IEnumerator KeepAlive() 
        {
            // Each tick adds a fixed 0.1 to the counter only when time isn't stopped, so ticks
            // during a time stop don't count toward the live time.
            float timeStep = 0.1f; //时间间隔
            while (aliveTimeCount < aliveTime)
            {
                yield return new WaitForSeconds(timeStep);
                if (!FTConfig.stopTimeFlag)
                {
                    aliveTimeCount += timeStep;
                    if (propId == EPropId.迷你毒莱姆)
                    {
                        // harmInterval grows even when no player is in range, so the first player
                        // to enter is hurt at once.
                        harmInterval += timeStep;
                        SlowdownPlayer();
                    }
                }
            }
            //史莱姆
            if (propId == EPropId.迷你史莱姆)
            {
                // 迷你史莱姆 explodes at the end of its life; every other kind just deactivates.
                StartCoroutine(Explode());
            }
            else
            {
                Die(0);
            }
        }

        //爆炸
        private IEnumerator Explode()
        {
            //爆炸表现
            GameObject explode = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.DollExplode;
            Vector3 explodePos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
            explode.transform.position = explodePos;
            explode.SetActive(true);
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(513, 1f, false, EAudioType.音效, 0f);
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.20f);
            transform.localScale = Vector3.zero;
            // skillRange was set in IEThrow for this kind, the only one that reaches Explode.
            skillRange.Deactive();
            // No damage is dealt when liveTime is 0.
            if (aliveTime != 0f)
            {
                //伤敌人
                ExplodeHarm();
            }
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.3f);
            HeadWord(EHeadWord.噗, transform.position, 0.2f);
            explode.SetActive(false);
            // Die deactivates the blob, and isDead guards against repeat calls.
            Die(0);
        }

        //爆炸伤害
        private void ExplodeHarm()
        {
            // Skipped when the parent Limer is gone. Otherwise players and ResourcePoint objects
            // within hitRange take damage dealt as the Limer.
            if (!limer)
            {
                return;
            }
            //范围对象
            List<Character> chaList = FTGraphic.GetCharactersInOval(transform.position, hitRange, FTString.Tag_Player, "ResourcePoint");
            if (chaList.Count > 0)
            {
                //伤害
                AttackParam attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
                limer.AttackHarm(chaList, attackParam);
            }
        }

        //角色减速
        private void SlowdownPlayer()
        {
            List<RoleCharacter> roleList = FTGraphic.GetRolesInOval(transform.position, hitRange, FTString.Tag_Player); //范围内的角色
            if (roleList.Count > 0)
            {
                // Damage per hit; e.g. attack 50 with harmRate 0.4 gives 70.
                int attackValue = Mathf.RoundToInt(limer.GetAttackValue() * (1 + attackData.harmRate)); //每次伤害
                bool hurtFlag = false;
                // Damage lands only on the tick where the counter passes 0.5 s, while the slow is
                // added on every 0.1 s tick.
                if (harmInterval > 0.5f)
                {
                    harmInterval = 0f;
                    hurtFlag = true;
                }
                for (int i = 0; i < roleList.Count; i++)
                {
                    // The cast requires every role tagged as player to be a Player.
                    Player role = (Player)roleList[i];
                    role.AddBuff(EBuff.减速, this, 1);
                    if (hurtFlag)
                    {
                        role.DirectHarm(attackValue, this);
                    }
                }
            }
        }
    }
}
