/*
 * Two combat states for the Bito character. BitoStateShootingSingle runs a small phase machine.
 * OnMotion plays the draw animation and sets 出枪. The next NextState puts the shared AimNormal
 * reticle on the target, faces it and sets 瞄准. MyUpdate counts aim time until it passes
 * attackData.attackAnimation, then plays the shot animation and sets 射击. HandleHit fires a
 * ShootingBullet at the point captured when aiming began, and the NextState after that returns to
 * 小透明空闲. BitoStateTrap instead drops a 赤纹陷阱 trap a short random distance along the attack angle
 * before handing off to the base NextState.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace LORVETRO
{
    //小透明单独攻击卡
    public class BitoStateShootingSingle : BitoStateCombat
    {
        //目标
        GameObject aimGo;

        //瞄准时间
        float aimTime = 0;

        //射击间隔
        float shootingDelay = 0;

        //瞄准向量
        Vector3 shootingTargetPos;

        //测射击状态
        EBitoShootingState shootingState = EBitoShootingState.None;

        public BitoStateShootingSingle(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();

            //添加无敌状态
            bito.AddBuff(EBuff.无敌, bito, 1);

            // The timer, reticle reference and phase are reset because the same state object is
            // started again for each use; without this a second use would begin in the old phase
            // with a stale aim time.
            aimTime = 0;
            aimGo = null;
            shootingState = EBitoShootingState.None;
        }


        public override void OnStop()
        {
            base.OnStop();

            //解除buff
            bito.info.DeleteBuff(2, bito);

            //关闭瞄准目标
            if (aimGo)
            {
                // aimGo is only non-null if this run reached the 出枪 step, because OnStart clears
                // it, so an attack interrupted before aiming has no reticle to hide.
                aimGo.SetActive(false);
            }
        }

        /// <summary>
        /// NextState is driven by animation transitions, and the phase set earlier decides what it
        /// does: in 出枪 it starts aiming, in 射击 it ends the attack, and in None or 瞄准 it does
        /// nothing, so the state waits for MyUpdate to advance the phase.
        /// </summary>
        public override void NextState()
        {
            //出枪
            if (shootingState == EBitoShootingState.出枪)
            {
                //激活瞄准镜
                aimGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.AimNormal;
                // The reticle comes from the shared GoCacheService and is positioned once, at the
                // target's center at this moment; it does not follow the target afterwards.
                aimGo.SetActive(true);
                //目标位置
                shootingTargetPos = bito.ATKTarget.GetCenterPos();
                //瞄准目标
                aimGo.transform.position = shootingTargetPos;
                // Facing is updated before AimMotion runs because AimMotion picks its animation
                // from currentDirection, so reversing these steps would play the aim pose for the
                // old direction.
                attackAngle = bito.GetTargetAngle();
                bito.ChangeStateDirection(attackAngle);

                //还有瞄准动作
                AimMotion();
                //进入瞄准
                shootingState = EBitoShootingState.瞄准;
                // The early return keeps the 射击 check below from also running in this call.
                return;
            }

            //射击
            if (shootingState == EBitoShootingState.射击)
            {
                //回到空闲
                bito.SetSequentState(ERoleState.小透明空闲);
            }
        }

        /// <summary>
        /// The bullet heads for shootingTargetPos, fixed when aiming began, not for the target's
        /// current position. Damage is resolved now through CalculateHarm, and the result travels
        /// with the bullet to be applied on contact.
        /// </summary>
        public override bool HandleHit()
        {
            //发射子弹位置
            Vector3 shootingPos = bito.roleAnima2D.GetAssistantPosition();

            //子弹朝向
            float targetAngle = FTGraphic.LineToStartXAngle(shootingPos, shootingTargetPos);

            //激活目标
            GameObject shootingObject = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ShootingBullet;
            // The start position is set before Shooting so the bullet's flight begins at the
            // assistant point returned by GetAssistantPosition.
            shootingObject.transform.position = shootingPos;
            AttackParam attackParam = new AttackParam(attackData.attackBuff,
                attackData.beAttackedMove);
            BeAttackParam beAttackParam = bito.CalculateHarm(attackParam);
            ShootingBullet bullet = shootingObject.GetComponent<ShootingBullet>();
            bullet.Shooting(targetAngle, attackData.propSpeed, attackData.stayTime, beAttackParam);

            //音效
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(508);

            //头顶文字
            bito.HeadWord(EHeadWord.嘣);
            // Always returns false, whatever the shot did.
            return false;
        }

        /// <summary>
        /// Only the four diagonal directions map to a draw animation; any other direction leaves
        /// motion as None and plays nothing, but the phase still moves to 出枪, so the next NextState
        /// still begins aiming.
        /// </summary>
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

            shootingState = EBitoShootingState.出枪;
        }

        //瞄准动作
        void AimMotion()
        {
            // Same direction mapping as OnMotion, using the 技能2 animations for the aiming pose.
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

        //射击动作
        void ShootingMotion()
        {
            // Same mapping, using the 技能3 animations for the shot itself.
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

        /// <summary>
        /// The return comes before base.MyUpdate, so while time is stopped neither the base timer
        /// nor aimTime advances. Example: with attackAnimation 0.5 at a steady 60 fps, aimTime
        /// needs about 31 frames to exceed 0.5, since the test is a strict greater-than.
        /// </summary>
        public override void MyUpdate()
        {
            if (FTConfig.stopTimeFlag)
            {
                return;
            }

            base.MyUpdate();

            if (shootingState == EBitoShootingState.瞄准)
            {
                aimTime += Time.deltaTime;
                if (aimTime > attackData.attackAnimation)
                {
                    ShootingMotion();
                    // Leaving 瞄准 here stops this branch from playing the shot animation again on
                    // later frames.
                    shootingState = EBitoShootingState.射击;
                }
            }
        }
    }

    /// <summary>
    /// Trap-laying state: the trap is created when the state moves on, not when it starts.
    /// </summary>
    public class BitoStateTrap : BitoStateCombat
    {
        public BitoStateTrap(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();

            // The murmur condition is raised on every start of this state.
            GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.比陶释放陷阱);
        }


        /// <summary>
        /// Random.Range with int arguments uses Unity's integer overload, so the offset is a whole
        /// number from -30 to 29. Example: attackAngle 90 and offset -20 give a direction 70
        /// degrees counterclockwise from +x, and the trap lands 2 to 3 units from Bito along it.
        /// </summary>
        public override void NextState()
        {
            //在目标位置随机出现
            float offsetAngle = Random.Range(-30, 30);
            // Rotating Vector3.right about z by the angle gives the unit vector at that angle
            // measured counterclockwise from +x.
            Vector3 direction = (Quaternion.Euler(0, 0, attackAngle + offsetAngle) * Vector3.right).normalized;
            Vector3 position = bito.transform.position + direction * Random.Range(2f, 3f);
            
            var item = new MapResourcePoint();
            item.resourceId = EResouceId.资源50;
            item.resourceType = EResourceType.陷阱;
            item.trapType = ETrapType.赤纹陷阱;
            item.position = new SVector2(position);
            MapMgr.CreateResource(item);

            // The trap is created before the base transition runs, so it exists by the time the
            // state moves on.
            base.NextState();
        }

        /// <summary>
        /// Plays the 技能4 animation for diagonal directions; other directions play nothing.
        /// </summary>
        public override void OnMotion()
        {
            //播放射击动作
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能4;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能4;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
