/*
 * States for the BurrowBug enemy. BurrowBugStateBeAttack hides the bug on a hit by turning off its
 * collider and head display. After more than two seconds of unfrozen time it returns to 空闲, unless
 * the hit killed it. BurrowBugStateOutGround moves the bug to a random point on a circle around
 * its map point, or around its spawn position if there is none, and turns the collider and head
 * back on. BurrowBugStateSkill1 is an aimed EnemyStateShooting whose hit frame launches a
 * BurrowSting from the shared cache.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace LORVETRO
{
    //钻地虫受击
    public class BurrowBugStateBeAttack : EnemyStateBeAttack
    {
        BurrowBug burrowBug;
        public BurrowBugStateBeAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            // The cast throws InvalidCastException if this state is built for a character that is
            // not a BurrowBug.
            burrowBug = (BurrowBug) character;
        }

        public override void OnStart()
        {
            base.OnStart();
            //钻入地下，关闭碰撞器和头像
            burrowBug.EnableCollider(false);
            burrowBug.DisplayHead(false);
        }

        /// <summary>
        /// This overrides EnemyStateBeAttack.NextState without calling it, so the bug goes straight
        /// to 空闲. With checkDead false the death check is skipped; otherwise CheckDie runs, and
        /// only a survivor returns to idle.
        /// </summary>
        public override void NextState()
        {
            //如果没有死亡，重回空闲
            if (!beAttackParam.checkDead || !roleCharacter.CheckDie(beAttackParam.attacker))
            {
                roleCharacter.SetSequentState(ERoleState.空闲);
            }
        }

        /// <summary>
        /// base.MyUpdate is not called, so this timer is the only thing driving the state. The
        /// two-second check still runs while time is stopped, but timeCount only grows when it is
        /// not.
        /// </summary>
        public override void MyUpdate()
        {
            if (!FTConfig.stopTimeFlag)
            {
                timeCount += Time.deltaTime;    
            }
            
            if (timeCount > 2)
            {
                // The timer is reset before NextState so the check fires once per two-second
                // period.
                timeCount = 0;
                NextState();
            }
        }
    }

    //钻地虫钻出
    public class BurrowBugStateOutGround : StateCombat
    {
        BurrowBug burrowBug;
        MapEnemyPoint centerPoint;
        /// <summary>
        /// Spawn position captured once at construction; it is the circle center when the enemy has
        /// no movePoint.
        /// </summary>
        private Vector3 originPos;
        float lastTime;

        public BurrowBugStateOutGround(RoleCharacter character, ERoleState roleState)
        {
            // Init is called directly because this constructor does not chain to a base
            // constructor with arguments.
            Init(character, roleState);

            burrowBug = (BurrowBug) character;

            originPos = character.transform.position;

            centerPoint = ((Enemy) character).movePoint;
        }

        protected override string GetCustomStateName()
        {
            // The state enum value is reinterpreted as RoleStateBurrowBug so that its name is used
            // for this state.
            return ((RoleStateBurrowBug) currentState).ToString();
        }


        public override void OnStart()
        {
            base.OnStart();

            //设置随机范围的位置
            roleCharacter.transform.position = GetNextRandomPos();
            
            //打开碰撞器和头像
            burrowBug.EnableCollider(true);
            // The position is moved before the collider is re-enabled, so the bug becomes hittable
            // at its new spot rather than at the old one.
            burrowBug.DisplayHead(true);

            //打开射击间隔
            burrowBug.aiPolicy.attackInterval = 0;
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.钻出);
        }

        /// <summary>
        /// Normalizing and then scaling by range puts the point exactly on the circle's edge, never
        /// inside it. Random.Range(0, 360) uses the integer overload, giving 0 to 359. Example:
        /// range 3 and angle 90 give centerPos + (0, 3, 0).
        /// </summary>
        Vector3 GetNextRandomPos()
        {
            //如果地图有指定的点，钻出时出现在这个点的范围里
            float range = 3;
            Vector3 centerPos = originPos;
            if (centerPoint != null)
            {
                range = centerPoint.range;
                centerPos = centerPoint.position.V2;
                // The map point's z is replaced with the spawn z, so the bug keeps its original
                // depth.
                centerPos.z = originPos.z;
            }
            
            //随机位置
            int angle = Random.Range(0, 360);
            var direction = (Quaternion.Euler(0, 0, angle) * Vector3.right).normalized*range;
            return centerPos + direction;
        }
    }

    //钻地虫
    public class BurrowBugStateSkill1 : EnemyStateShooting
    {
        public BurrowBugStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            // Each RGB channel is divided by 255 because Color takes components from 0 to 1.
            indicatorColor = new Color(137 / 255f, 254 / 255f, 14 / 255f, 1);
        }

        public override bool HandleHit()
        {
            // Shooting clears the indicator line and calls PropShooting with the attack angle,
            // since no offset is passed.
            Shooting();
            return false;
        }

        protected override void PropShooting(float shootingAngle)
        {
            EnemySkill attack = (EnemySkill) attackData;

            // The sting is a pooled object from GoCacheService. It is activated and placed at the
            // assistant point, and it carries damage already resolved by CalculateHarm.
            GameObject obj = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.BurrowSting;


            obj.SetActive(true);
            obj.transform.position = roleCharacter.roleAnima2D.GetAssistantPosition();
            AttackParam attackParam = new AttackParam(attack.attackBuff, attack.beAttackedMove);
            BeAttackParam beAttackParam = enemy.CalculateHarm(attackParam);
            BurrowSting burrowSting = obj.GetComponent<BurrowSting>();
            burrowSting.Shooting(shootingAngle, attack, beAttackParam);
        }

        /// <summary>
        /// While aiming the bug plays 技能2; ShootingMotion, which EnemyStateShooting calls once
        /// attackAnimation has passed, plays 技能1.
        /// </summary>
        public override void OnMotion()
        {
            //播放射击动作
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

        protected override void ShootingMotion()
        {
            //播放射击动作
            EMotion motion = EMotion.None;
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
    }
}
