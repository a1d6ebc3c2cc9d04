/*
 * Enemy states that species-specific classes build on. The movement states refresh moveSpeed from
 * the character every tick before the base update uses it. EnemyStateBeAttack picks a hit
 * animation, applies knockback and rumbles the controller for hero attackers. EnemyStateDead drops
 * loot and may spawn a separation that fades in as the corpse fades out. EnemyStateCombat owns a
 * shared indicator line that EnemyStateShooting shows on start, keeps aimed each tick and clears
 * when it fires; EnemyStateFrozen pauses animation for up to frozenTimeMax seconds and deals
 * frozenEndHarm on release.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    //敌怪后退
    public class EnemyStateBacking : StateBacking
    {
        public EnemyStateBacking(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void MyUpdate()
        {
            // Reading the speed every tick means speed changes take effect while the enemy is
            // already backing.
            moveSpeed = roleCharacter.GetMoveSpeed();
            base.MyUpdate();
        }
    }

    //敌怪被攻击
    public class EnemyStateBeAttack : StateBeAttack
    {
        public EnemyStateBeAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        /// <summary>
        /// When the hit kills, nothing runs here. When checkDead is false, the base transition runs
        /// without a death check.
        /// </summary>
        public override void NextState()
        {
            //如果没死
            if (!beAttackParam.checkDead || !roleCharacter.CheckDie(beAttackParam.attacker))
            {
                base.NextState();
            }
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            // Characters with id 1000 use a single 被攻击 motion whatever their direction; all others
            // use the diagonal animations.
            if (roleCharacter.CharacterId == 1000)
            {
                //变形sprite
                motion = EMotion.被攻击;
            } //透明史莱姆比较特殊
            else
            {
                switch (roleCharacter.currentDirection)
                {
                    case EDirection.下左:
                    case EDirection.下右:
                        motion = EMotion.斜下被攻击;
                        break;
                    case EDirection.上左:
                    case EDirection.上右:
                        motion = EMotion.斜上被攻击;
                        break;
                }
            }


            //小怪没有受击动作
            if (motion != EMotion.None)
            {
                //死亡时不获取受击动作
                if (roleCharacter.sequentState==ERoleState.死亡)
                {
                    return;
                }

                // While time is stopped, the animator is resumed just long enough to start the new
                // motion and then paused again, so the hit pose shows but does not play.
                if (FTConfig.stopTimeFlag)
                {
                    roleCharacter.roleAnima2D.ResumeMotion();
                }

                roleCharacter.PlayMotion(motion);

                if (FTConfig.stopTimeFlag)
                {
                    roleCharacter.roleAnima2D.PauseMotion();
                }
            }


            // Knockback and controller rumble are skipped entirely while time is stopped.
            if (!FTConfig.stopTimeFlag)
            {
                //被击飞的位置
                var pos = beAttackParam.attacker != null
                    ? beAttackParam.attacker.transform.position
                    : beAttackParam.emptyPos;
                // Knockback is measured from the attacker, or from emptyPos when there is no
                // attacker; a beAttackedMove of zero or less causes no movement.
                var beAttackedMove = beAttackParam.beAttackedMove;
                if (beAttackedMove > 0 )
                {
                    //被击打的动作
                    roleCharacter.BeAttackMove(pos, beAttackedMove);
                }

                //震动手柄
                if (beAttackParam.attacker != null)
                {
                    var hero = beAttackParam.attacker.GetComponent<RoleCharacter>();
                    // Rumble happens only when the attacker has a RoleCharacter whose id IsHero
                    // accepts.
                    if (hero != null && FTHelper.IsHero(hero.CharacterId))
                    {
                        Stars.SingletonMonoBehaviour<InputService>.Instance.Viberate();
                    }
                }
            }
        }
    }

    //敌怪和英雄用的战斗状态
    public class EnemyStateCombat : StateCombat
    {
        protected Enemy enemy;
        /// <summary>
        /// A shared object from GoCacheService; null means no line is currently in use.
        /// </summary>
        protected GameObject indicatorGo;

        public EnemyStateCombat(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);

            enemy = (Enemy) roleCharacter;
        }

        public override void OnStart()
        {
            // The enemy turns toward its target before the base start logic runs.
            FaceAttackTarget();
            base.OnStart();
        }


        public override void OnStop()
        {
            base.OnStop();
            // The line is cleared on stop, so a state interrupted before firing does not leave it
            // visible.
            ClearIndicatorLine();
        }
        
        
        //提示线
        protected void ShowIndicatorLine(Color lineColor)
        {
            // This only fetches, colors and sorts the line; it is switched on later by
            // TargetIndicatorLine, once a target position exists.
            indicatorGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ShootingIndicator;
            var main = indicatorGo.GetComponent<ParticleSystem>().main;
            main.startColor = lineColor;
    
            var sortingOrder = indicatorGo.transform.GetOrAddComponent<ParticleSortingOrder>();
            // The line is sorted 60 below the character so it draws behind it.
            sortingOrder.sorting = roleCharacter.roleSortingOrder - 60;
        }

        /// <summary>
        /// Requires indicatorGo to be set by ShowIndicatorLine first. With no target position,
        /// nothing changes, and attackAngle keeps its last value.
        /// </summary>
        protected void TargetIndicatorLine()
        {
            Vector3 startPos = roleCharacter.transform.position;
            var finalPos = roleCharacter.GetTargetPos();
            if (finalPos != null)
            {
                indicatorGo.SetActive(true);

                float distance = Vector3.Distance(startPos, finalPos.Value);

                indicatorGo.transform.position = startPos;
                attackAngle = roleCharacter.GetTargetAngle();
                indicatorGo.transform.localEulerAngles = new Vector3(0, 0, attackAngle - 90);
                // The line is stretched along local y in proportion to the distance, and the -90
                // rotation turns that axis onto attackAngle. Example: a distance of 10 gives a y
                // scale of 0.6.
                indicatorGo.transform.localScale = new Vector3(1, distance * 0.055f + 0.05f, 1);
                roleCharacter.ChangeStateDirection(attackAngle);
            }
        }

        protected void ClearIndicatorLine()
        {
            if (indicatorGo != null)
            {
                indicatorGo.SetActive(false);
                // Nulling the reference stops later updates from re-aiming the line; a second call
                // does nothing.
                indicatorGo = null;
            }
        }
    }

    //敌怪死亡
    public class EnemyStateDead : StateDead
    {
        protected Enemy enemy;
        /// <summary>
        /// Subclasses can set this to false to keep the Enemy component enabled after death.
        /// </summary>
        protected bool disableEnemy = true;

        public EnemyStateDead(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            enemy = (Enemy) character;
            var id = (EEnemyId) enemy.enemyId;
            // Only the listed enemy ids turn on showDustFlag; all others keep the base value.
            switch (id)
            {
                case EEnemyId.大型骨翼龙:
                case EEnemyId.小型骨翼龙:
                case EEnemyId.小型椎骨龙:
                case EEnemyId.尖刺小哥布林:
                case EEnemyId.沙鼠祭司:
                case EEnemyId.丘丘人:
                case EEnemyId.奇恩:
                case EEnemyId.深渊蚊:
                case EEnemyId.跳蛛:
                    showDustFlag = true;
                    break;
            }
        }

        public override void OnStart()
        {
            base.OnStart();

            Vector3 pos = enemy.transform.position;
            Vector3 headPos = enemy.modelHead.position;
            // Random.Range(180, 360) is the integer overload, so the loot end point lies 0.5 units
            // away at an angle from 180 to 359 degrees, the lower half of the circle. Example: 270
            // gives pos + (0, -0.5, 0).
            Vector3 end = pos + (Quaternion.Euler(0, 0, Random.Range(180, 360)) * Vector3.right).normalized * .5f;

            //掉落物品
            var enemyConfig = FTConfig.GetEnemyConfigItem(enemy.CharacterId);
            GameFacade.GetBagMgr().DropItems(enemyConfig.dropConfigs, headPos, end);

            if (disableEnemy)
            {
                // This turns off the Enemy component only; the GameObject stays active so the
                // death animation can still play.
                enemy.enabled = false;
            }
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            if (// 玉棘, 水晶人,机械狼
                enemy.CharacterId == 2005 // 傀儡
                || enemy.CharacterId == 1018
                || enemy.CharacterId == 1019
                || enemy.CharacterId == 1001 // 透明史莱姆
                || enemy.CharacterId == 2001
            )
            {
                // For these ids the death animation follows the diagonal direction, and any other
                // direction plays nothing. All other ids play a single 死亡 motion.
                switch (enemy.currentDirection)
                {
                    case EDirection.上左:
                    case EDirection.上右:
                        motion = EMotion.斜上死亡;
                        break;
                    case EDirection.下左:
                    case EDirection.下右:
                        motion = EMotion.斜下死亡;
                        break;
                }
            }
            else
            {
                motion = EMotion.死亡;
            }

            if (motion != EMotion.None)
            {
                enemy.PlayMotion(motion);
            }

            //分离体处理
            CheckToriSeparation();
        }

        protected void CheckToriSeparation()
        {
            // A separation is produced only when the killer is a time soul and ShiLing has the
            // 星辰虾饼 buff.
            if (FTHelper.IsTimeSoul(attackerId))
            {
                var shiLing = Stars.SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                if (shiLing.info.HasBuff(EBuff.星辰虾饼))
                {
                    // The coroutine runs on the ShiLing object, so it does not depend on the
                    // enemy's components staying active.
                    shiLing.StartCoroutine(GenerateSeparation(shiLing));
                }
            }
        }

        /// <summary>
        /// Over one second of unfrozen time, the enemy's alpha falls from 1 to 0 while the
        /// separation's rises from 0 to 1. Example: at 0.25 s the enemy is at 0.75 and the
        /// separation at 0.25. The loop yields first, so the fade starts on the next frame, and it
        /// keeps yielding without progress while time is stopped.
        /// </summary>
        IEnumerator GenerateSeparation(ShiLing shiLing)
        {
            //生成分离体
            Vector3 position = enemy.transform.position + new Vector3(0, 0.1f, 0);
            var separation = shiLing.ReleaseSeparation(enemy.gameObject.name, position);

            // woodenChild stays true for the whole fade and is turned off once the separation is
            // fully visible.
            separation.woodenChild = true;

            var color = separation.separationColor;


            float alphaTimeCount = 0;
            float alphaTimeMax = 1;
            while (alphaTimeCount < alphaTimeMax)
            {
                yield return null;

                if (!FTConfig.stopTimeFlag)
                {
                    alphaTimeCount += Time.deltaTime;
                }

                var v = Mathf.Lerp(1, 0, alphaTimeCount / alphaTimeMax);
                // The enemy's sprite tint is forced to white, so any earlier tint is lost during
                // the fade.
                enemy.roleAnima2D.mainSprite.color = new Color(1, 1, 1, v);

                color.a = 1 - v;
                separation.roleAnima2D.mainSprite.color = color;
            }

            // Alpha is set to 1 after the loop because Lerp may not land exactly on 0 at the last
            // step.
            color.a = 1;
            separation.roleAnima2D.mainSprite.color = color;
            separation.woodenChild = false;
            enemy.gameObject.SetActive(false);
        }
    }

    //敌怪和英雄冻结状态
    public class EnemyStateFrozen : StateSequent
    {
        _2dxFX_IcedFX icedFX;
        BreakRect frozenBreak;
        /// <summary>
        /// Set through OnParam before the state starts; it is applied when the freeze ends.
        /// </summary>
        int frozenEndHarm;
        float frozenTimeMax = 5;

        public EnemyStateFrozen(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);

            OnParam = data =>
            {
                // data[0] is cast to int, so any fractional damage is dropped.
                frozenEndHarm = (int) data[0];
            };
        }

        public override void OnStart()
        {
            base.OnStart();
            // The animation is paused for the whole freeze and resumed in OnStop.
            roleCharacter.roleAnima2D.PauseMotion();

            var id = (EEnemyId) roleCharacter.CharacterId;
            switch (id)
            {
                case EEnemyId.傀儡1:
                case EEnemyId.傀儡2:
                case EEnemyId.傀儡3:
                case EEnemyId.傀儡4:
                case EEnemyId.傀儡5:
                case EEnemyId.晶花1:
                case EEnemyId.晶花2:
                case EEnemyId.旅影:
                case EEnemyId.鸢:
                {
                    //激活特效
                    var frozenObj = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.DollFrozenRole;
                    frozenObj.SetActive(true);

                    float scale = 4;
                    // The offset is multiplied by the same scale as the effect, so it becomes
                    // (-0.16, 0.76, 0) from the character's position.
                    frozenObj.transform.position =
                        roleCharacter.transform.position + new Vector3(-0.04f, 0.19f, 0) * scale;
                    frozenObj.transform.localScale = Vector3.one * scale;

                    frozenBreak = frozenObj.GetComponent<BreakRect>();
                    frozenBreak.Birth();
                    break;
                }
                default:
                {
                    //色泽
                    icedFX = roleCharacter.roleAnima2D.mainSprite.transform.GetOrAddComponent<_2dxFX_IcedFX>();
                    icedFX.Iced = 2;
                    icedFX.enabled = true;
                    break;
                }
            }
        }

        public override void OnStop()
        {
            // The release effect depends on which freeze visual was set up: the ice tint leads to
            // a thunder ball explosion, and the ice block breaks with Boom.
            base.OnStop();

            //取消色泽
            if (icedFX)
            {
                icedFX.enabled = false;

                //激活雷球
                var thunderBall = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ExplodeThunderBall;
                thunderBall.SetActive(true);
                thunderBall.transform.position = roleCharacter.modelCenter.position;
            }
            else if (frozenBreak)
            {
                frozenBreak.Boom();
            }

            roleCharacter.roleAnima2D.ResumeMotion();

            //冰冻扣血
            if (((Enemy) roleCharacter).info.attr.HP > 0)
            {
                ((Enemy) roleCharacter).DirectHarm(frozenEndHarm);
            }

            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(515);
        }

        public override void MyUpdate()
        {
            base.MyUpdate();

            // The freeze lasts just over frozenTimeMax seconds of state time before the enemy goes
            // to idle.
            if (timeCount > frozenTimeMax)
            {
                Idle();
            }
        }
    }


    //敌怪跑动
    public class EnemyStateRunning : StateRunning
    {
        public EnemyStateRunning(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void MyUpdate()
        {
            // Speed is refreshed every tick so changes apply while the enemy is running.
            moveSpeed = roleCharacter.GetMoveSpeed();
            base.MyUpdate();
        }
    }

    //敌怪射击状态
    public class EnemyStateShooting : EnemyStateCombat
    {
        /// <summary>
        /// Subclasses set this in their constructor, before OnStart passes it to ShowIndicatorLine.
        /// </summary>
        protected Color indicatorColor = Color.white;
        /// <summary>
        /// Ensures ShootingMotion plays at most once per start of the state.
        /// </summary>
        protected bool shootingFlag;

        public EnemyStateShooting(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();

            shootingFlag = false;

            ShowIndicatorLine(indicatorColor);
            
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(540);
        }

        public void Shooting(float offsetAngle = 0)
        {
            // The line is cleared first, so MyUpdate stops re-aiming it. The shot then uses
            // attackAngle as TargetIndicatorLine last set it. Example: attackAngle 30 with offset
            // 15 calls PropShooting(45).
            ClearIndicatorLine();
            
            PropShooting( attackAngle + offsetAngle);
        }
        
        /// <summary>
        /// Empty hook; subclasses override it to launch their projectile.
        /// </summary>
        protected virtual void PropShooting(float shootingAngle)
        {
        }

        /// <summary>
        /// Empty hook; subclasses override it to play their firing animation.
        /// </summary>
        protected virtual void ShootingMotion()
        {
        }

        public override void MyUpdate()
        {
            base.MyUpdate();

            // The line tracks the target every tick until Shooting clears it.
            if (indicatorGo != null)
            {
                TargetIndicatorLine();
            }

            if (!shootingFlag && timeCount > attackData.attackAnimation)
            {
                shootingFlag = true;
                ShootingMotion();
            }
        }
    }
}
