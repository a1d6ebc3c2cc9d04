/*
 * Combat states for the Crab enemy, all built on CrabStateCombat, which caches the Crab and names
 * states through RoleStateCrab. CrabStateDash moves the crab in a straight line to dashPos during
 * the dash window. EnableDash turns the frame count into seconds and a per-second displacement,
 * and OnSkill steps the position each tick, switching to idle if the map blocks the step. Its two
 * subclasses differ in how dashPos is picked and which animation plays. The other states cover a
 * plain swing, a sideways dodge, a thrown claw projectile, and a phase change that restores the
 * shell and heals.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace LORVETRO
{
    public class CrabStateAttack : CrabStateCombat
    {
        public CrabStateAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            // The attack sound plays once each time the state starts, after the base start logic.
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(546);
        }

        public override void OnMotion()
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

    public class CrabStateCombat : EnemyStateCombat
    {
        protected Crab crab;

        public CrabStateCombat(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            // The cast throws if this state is built for a character that is not a Crab.
            crab = (Crab) roleCharacter;
        }

        protected override string GetCustomStateName()
        {
            // The state enum value is reinterpreted as RoleStateCrab for naming.
            return ((RoleStateCrab) currentState).ToString();
        }
    }

    //大钳蟹冲刺攻击
    public class CrabStateDash : CrabStateCombat
    {
        /// <summary>
        /// Seconds of dash left; while it is zero or less, OnSkill does not move the crab.
        /// </summary>
        protected float dashTime;
        protected Vector3 dashPos;
        /// <summary>
        /// Displacement per second from the dash start to dashPos.
        /// </summary>
        protected Vector3 angleMove = Vector3.zero;

        public CrabStateDash(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        //计算角速度
        public override void EnableDash(int frame)
        {
            base.EnableDash(frame);
            // Example: a dashFrame of 12 at a FrameRate of 60 gives 0.2 s. If dashPos is 3 units
            // away, angleMove is 15 units per second, so the crab covers the distance just as
            // dashTime runs out.
            dashTime = dashFrame / FTConfig.FrameRate;
            // The crab's position when the dash starts is used, so dashPos must already be set by
            // OnStart or OnMotion before this runs.
            angleMove = (dashPos - roleCharacter.transform.position) / dashTime;
        }

        public override bool HandleHit()
        {
            // Combat is switched off before the base hit handling runs.
            EnableCombat(false);
            return base.HandleHit();
        }

        public override void OnStart()
        {
            base.OnStart();
            // The timer is cleared after base.OnStart so no movement happens until EnableDash sets
            // up a new dash.
            dashTime = 0;
        }

        public override void OnSkill()
        {
            // While time is stopped the method returns before base.OnSkill, so the dash timer and
            // the movement both freeze.
            if (FTConfig.stopTimeFlag)
            {
                return;
            }
            
            base.OnSkill();
            if (dashTime > 0)
            {
                dashTime -= Time.deltaTime;
                var position = roleCharacter.transform.position;
                var nextPos = position + angleMove * Time.deltaTime;
                // If the map blocks the step, the crab goes to idle and stays where it is instead
                // of moving into the blocked area.
                if (FTGraphic.CheckMapRangeBlock(roleCharacter, position, nextPos))
                {
                    Idle();
                }
                else
                {
                    roleCharacter.transform.position = nextPos;
                }
            }
        }
    }

    //大钳蟹冲刺攻击
    public class CrabStateDashAttack : CrabStateDash
    {
        public CrabStateDashAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();

            // dashPos is placed 1.5 units short of the target, on the line back toward the crab,
            // so the crab stops in front of it. Example: crab at (0,0) and target at (4,0) give
            // dir (-1,0) and dashPos (2.5,0). With no target, dashPos keeps its previous value.
            var pos = roleCharacter.GetTargetPos();
            if (pos != null)
            {
                var p1 = roleCharacter.transform.position;
                var p2 = pos.Value;
                var dir = (p1 - p2).normalized;
                dashPos = p2 + dir * 1.5f;
            }
        }

        /// <summary>
        /// Plays 技能2 for diagonal directions.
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
    }


    //大钳蟹冲刺夹子
    public class CrabStateDashPlier : CrabStateDash
    {
        public CrabStateDashPlier(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();

            // The pincer-dash sound plays after the base start, which also resets dashTime.
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(547);
        }

        public override void OnMotion()
        {
            // The 0.2 sideways shift is negated for the right-facing directions, so the crab
            // drifts to mirrored sides of the target.
            float offset = 0.2f;

            //播放射击动作
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                    motion = EMotion.斜上技能4;
                    break;
                case EDirection.上右:
                    motion = EMotion.斜上技能4;
                    offset *= -1;
                    break;
                case EDirection.下左:
                    motion = EMotion.斜下技能4;
                    break;
                case EDirection.下右:
                    motion = EMotion.斜下技能4;
                    offset *= -1;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }

            //计算冲刺目标位置
            var pos = roleCharacter.GetTargetPos();
            if (pos != null)
            {
                var p1 = roleCharacter.transform.position;
                var p2 = pos.Value;
                var dir = (p1 - p2).normalized;
                var offsetPos = p2 + dir * 0.8f;
                var offsetDir = Quaternion.Euler(0, 0, 45) * dir;
                // The landing point is 0.8 units short of the target, shifted by offset along the
                // approach direction rotated 45 degrees counterclockwise. Example: crab at (0,0),
                // target at (4,0), facing 上左: offsetPos is (3.2,0), offsetDir is (-0.707,-0.707),
                // and dashPos is about (3.06,-0.14).
                dashPos = offsetPos + offsetDir * offset;
            }
        }
    }

    //螃蟹躲闪
    public class CrabStateDodge : CrabStateCombat
    {
        Vector3 target;

        public CrabStateDodge(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            // Combat is switched on before the dodge target is chosen.
            EnableCombat(true);
            //左右随机选择一边
            float angle = roleCharacter.GetDirectionAngle();
            // Random.Range(0, 10) is the integer overload, giving 0 to 9, so each side is picked
            // half the time.
            angle += Random.Range(0, 10) < 5 ? 90 : -90;

            // The dodge target is what BeforeCollder returns for the sideways angle and
            // attackRangeA.
            target = roleCharacter.BeforeCollder(angle, attackData.attackRangeA);

            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(500);
        }

        public override void OnMotion()
        {
            //播放射击动作
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能5;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能5;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override void OnSkill()
        {
            if (FTConfig.stopTimeFlag)
            {
                return;
            }

            base.OnSkill();
            //躲闪一定距离
            float speed = 20 * Time.deltaTime;
            var currentPos = roleCharacter.transform.position;
            var nextPos = Vector3.MoveTowards(currentPos, target, speed);
            if (FTGraphic.CheckMapRangeBlock(roleCharacter, currentPos, nextPos))
            {
                Idle();
            }
            else if (Vector3.Distance(target, roleCharacter.transform.position) < 0.1f || timeCount > 0.5f)
            {
                Idle();
            }
            else
            {
                roleCharacter.transform.position = nextPos;
            }
        }
    }

    //大钳蟹飞爪
    public class CrabStateFeiQuan : CrabStateCombat
    {
        public CrabStateFeiQuan(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        /// <summary>
        /// Plays 技能3 for diagonal directions.
        /// </summary>
        public override void OnMotion()
        {
            //播放射击动作
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能3;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能3;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }


        public override bool HandleHit()
        {
            // The claw starts at the child node named 发射 of the animation object, so the launch
            // point follows the current pose.
            Vector3 startPos = FTHelper.FindChildNode(roleCharacter.roleAnima2D.gameObject, "发射").position;

            //目标角度
            float targetAngle = attackAngle;
            RoleCharacter targetCharacter = roleCharacter.ATKTarget.GetComponent<RoleCharacter>();
            if (targetCharacter != null)
            {
                // The angle falls back to attackAngle when ATKTarget has no RoleCharacter.
                // Otherwise it aims from the launch point at the target's center.
                targetAngle = FTGraphic.LineToStartXAngle(startPos, targetCharacter.GetCenterPos());
            }

            //发射道具
            GameObject shootingObject = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.CrabPlier;
            shootingObject.transform.position = startPos;
            // GetOrAddComponent adds a CrabPlier to the pooled object if it does not have one
            // already.
            var plier = shootingObject.transform.GetOrAddComponent<CrabPlier>();
            
            //技能数据
            EnemySkill attackData = (EnemySkill) this.attackData;
            plier.Shooting(targetAngle,startPos, attackData);
            return false;
        }
    }

    public class CrabStateNextPeriod : CrabStateCombat
    {
        public CrabStateNextPeriod(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();

            //关闭碰撞器
            crab.EnableCollider(false);
        }

        public override void OnStop()
        {
            base.OnStop();
            //更换状态
            crab.FullKe();

            //回复hp
            roleCharacter.AddHP(
                ((EnemySkill) attackData).hpIncrease, roleCharacter);

            //打开碰撞器
            roleCharacter.EnableCollider(true);
        }

        public override void MyUpdate()
        {
            base.MyUpdate();

            // The strict greater-than means the crab leaves this state on the first update after
            // attackDuration has passed.
            if (timeCount > attackData.attackDuration)
            {
                timeCount = 0;
                Idle();
            }
        }
    }
}
