/*
 * Runs the hero's nail gun, a rapid-fire state with its own fire timing and its own return to
 * running. Shooting is started through DirectShooting, either from OnMotion when the hero arrives
 * from 奔跑, or from later calls once that has happened and timeCount has reached zero. Each
 * DirectShooting aims by mouse or at the nearest enemy, resets timeCount to -cooldownDuration and
 * plays the firing motion. When AimMotion is told the motion ended, HandleBullet consumes ammo,
 * shows the muzzle flash and applies damage to everything in the attack area. MyUpdate plays the
 * ready motion once timeCount exceeds the cooldown, and switches back to running through
 * CheckMoving when the hero moves and shootingTimer has elapsed.
 */
using System.Collections.Generic;
using UnityEngine;
using LORVETRO;
using Stars;


namespace LORVETRO
{
    /// <summary>
    /// 钉枪
    /// </summary>
    public class SidStateNailGun : SidStateShooting
    {
        public SidStateNailGun(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        /// <summary>
        /// Makes MyUpdate play the ready motion only once per shot. It is cleared by OnStart and by
        /// each DirectShooting that fires.
        /// </summary>
        private bool finishShooting = false;
        /// <summary>
        /// Set when shooting started from running. Later DirectShooting calls without
        /// motionShooting are ignored until it is set.
        /// </summary>
        private bool hasMotionShooting = false;

        protected override void SetAttackData()
        {
            // Assigns weaponItemId before calling the base, so the base setup runs with this
            // weapon's id.
            weaponItemId = 8;
            base.SetAttackData();
        }

        /// <summary>
        /// Basic strengthen equip. Only its CritRate is used, and a null equip means a crit rate of
        /// 0.
        /// </summary>
        private Equip strengthenEquip = null;
        /// <summary>
        /// Both values start at attackData.cooldownDuration. shootingTimer counts down every
        /// MyUpdate, and after each switch to running it is reset to shootingHoldTime.
        /// </summary>
        private float shootingHoldTime;
        private float shootingTimer;

        public override void OnStart()
        {
            base.OnStart();
            finishShooting = false;
            hasMotionShooting = false;
            strengthenEquip = hero.GetStrengthenBasic();
            // Starting below zero means DirectShooting's repeat check waits until timeCount
            // reaches 0. The ready-motion check in MyUpdate waits until timeCount passes
            // +cooldownDuration.
            timeCount = -attackData.cooldownDuration;
            shootingHoldTime = attackData.cooldownDuration;
            shootingTimer = attackData.cooldownDuration;
        }

        private Coroutine fullBulletCoroutine;
        public override void OnStop()
        {
            base.OnStop();
            if (fullBulletCoroutine != null)
            {
                hero.StopCoroutine(fullBulletCoroutine);
            }
            // Refill interval of six frames at FTConfig.FrameRate, so 0.2 s at 30, toward the
            // basic weapon's capacity.
            fullBulletCoroutine = hero.StartCoroutine(FullBullet(6.0f / FTConfig.FrameRate, hero.weaponInfoBasic.bulletCapacity));
        }

        public override void OnMotion()
        {
            // Arriving from running fires at once without the draw motion. Any other previous
            // state plays the base motion and then the draw motion.
            if(lastState == ERoleState.奔跑)
            {
                DirectShooting(true);
            }
            else
            {
                base.OnMotion();
                DrawMotion();
            }
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            // finishShooting keeps this from replaying the ready motion on later frames.
            if (timeCount > attackData.cooldownDuration && !finishShooting)
            {
                finishShooting = true;
                FinishMotion();
            }
            CheckMoving();
            shootingTimer -= Time.deltaTime;
        }

        /// <summary>
        /// 检查主角下一动作
        /// </summary>
        /// <returns></returns>
        protected override bool CheckMoving()
        {
            // Returns the base result unchanged. When the base reports movement and shootingTimer
            // has run out, it also switches to running and restarts the timer.
            bool flag = base.CheckMoving();
            if (flag && shootingTimer <= 0)
            {
                roleCharacter.SetSequentState(ERoleState.奔跑);
                shootingTimer = shootingHoldTime;
            }
            return flag;
        }

        /// <summary>
        /// Call with true to start shooting from running; that marks hasMotionShooting. Plain calls
        /// are ignored until that mark exists and timeCount is at least 0.
        /// </summary>
        public void DirectShooting(bool motionShooting = false)
        {
            // 处于奔跑下用锁无瞄准射击
            if(motionShooting)
            {
                hasMotionShooting = motionShooting;
            }
            else if((!hasMotionShooting) || timeCount < 0)
            {
                return;
            }

            // With keyboard and mouse, the facing and attackAngle point at the mouse's world
            // position. Otherwise the hero faces the nearest enemy and takes the angle from
            // GetTargetAngle.
            if(FTConfig.kbMouseActive)
            {
                Vector3 mousePos = FTConfig.GetMouseWordPos();
                roleCharacter.UpdateMoveDirection(mousePos, 0);

                attackAngle = FTGraphic.LineToStartXAngle(roleCharacter.transform.position, mousePos);
            }
            else
            {
                FaceNearestEnemy(false, false);
                attackAngle = roleCharacter.GetTargetAngle(null);
            }

            // The aim is updated before the ammo check, so the hero turns even when no shot
            // follows.
            if (!CheckBullet(1))
            {
                return;
            }

            finishShooting = false;
            timeCount = -attackData.cooldownDuration;
            ShootingMotion();
        }

        /// <summary>
        /// Fires one nail and applies its damage. It plays a random firing sound, consumes
        /// bulletConsume bullets, and shows a muzzle flash that follows the model. It applies
        /// recoil and vibration, damages every character in the attack area, and shakes the screen
        /// for each enemy hit.
        /// </summary>
        private void HandleBullet()
        {
            roleCharacter.HeadWord(EHeadWord.突);
            // Unity's int Random.Range excludes its upper bound, so the clip id falls between
            // o_sid_huoqiang_051 and the id just below o_sid_huoqiang_054.
            uint clipId = (uint)Random.Range((int)uClipId.o_sid_huoqiang_051, (int)uClipId.o_sid_huoqiang_054);
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(clipId, 1f, false, EAudioType.音效, 0f); // 播放射击音效
            ConsumeBullet(attackData.bulletConsume);

            GameObject go = GoCacheService.Instance.ShootingEffectGun;
            Vector3 pos = hero.roleAnima2D.GetAssistantPosition();
            // The flash follows modelParent at the offset between the assistant point and the
            // character, so it stays at the muzzle while the hero moves.
            Vector3 offset = pos - roleCharacter.transform.position;
            go.transform.GetOrAddComponent<FollowTarget>().Init(hero.modelParent, offset);
            go.SetActive(true);
            go.transform.localEulerAngles = new Vector3(0, 0, attackAngle);
            RecoilForce();
            Stars.SingletonMonoBehaviour<InputService>.Instance.Viberate();

            // The attack area comes from RayCircleAtk, using attackRangeA, attackRangeB and
            // attackAngle, centred on the assistant point.
            List<Character> hitList = roleCharacter.RayCircleAtk(attackData.attackRangeA, attackData.attackRangeB, attackAngle, pos);
            bool hit = false;
            if (hitList != null && hitList.Count > 0)
            {
                bool shootingEnemy = false;
                foreach (Character enemy in hitList)
                {
                    if (FTHelper.IsEnemy(enemy.CharacterId))
                    {
                        shootingEnemy = true;
                        // The shake direction points from the hero to the enemy, scaled to length
                        // 0.2.
                        Vector3 vibrator = (enemy.transform.position - hero.transform.position).normalized;
                        ((Enemy)enemy).VibrateScreen(0.2f * vibrator);
                    }
                }
                float critRate = strengthenEquip == null ? 0 : strengthenEquip.CritRate;
                // The buff is the weapon buff plus the skill buff, for example 0.2 + 0.5 = 0.7.
                // The strengthen equip adds only crit rate here.
                float tmpPlayerBuff = equipTable.attackBuff + attackData.attackBuff;
                hero.LogDebug("钉枪攻击加成" + tmpPlayerBuff + "=武器加成" + equipTable.attackBuff + "+技能攻击加成" + attackData.attackBuff);
                AttackParam attackParam = new AttackParam(tmpPlayerBuff, attackData.beAttackedMove, EBeAttackEffect.钉枪);
                attackParam.SetCrit(critRate, equipTable.critDamage, 0);
                attackParam.SetDistanceBuff(2.0f);
                roleCharacter.AttackHarm(hitList, attackParam);

                // Only hits on enemies trigger ToriDefaultATKTarget.
                if (shootingEnemy)
                {
                    PlayerService.Instance.ToriDefaultATKTarget();
                }
                hit = true;
            }

            // The attack-range mesh is drawn only when FTConfig.chartEnable is set, and it
            // receives whether this shot hit.
            if (FTConfig.chartEnable)
            {
                skillMeshGo= roleCharacter.DrawAttackRange(attackData, 
                    attackData.attackRangeA, attackAngle, currentState.ToString(), pos, null, hit);
            }
        }

        /// <summary>
        /// Chooses the 准备 motion from the facing. The diagonals share the 上 or 下 clip, and left and
        /// right share 横.
        /// </summary>
        private void DrawMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.攻击_火枪_上_准备;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.攻击_火枪_下_准备;
                    break;
                case EDirection.向上:
                    motion = EMotion.攻击_火枪_准备;
                    break;
                case EDirection.向下:
                    motion = EMotion.攻击_火枪_下_准备_1;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.攻击_火枪_横_准备;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        /// <summary>
        /// When the motion ends, the nail is fired first, and then the attack motion for the
        /// current facing plays in either case.
        /// </summary>
        public override void AimMotion(bool motionEnd = false)
        {
            base.AimMotion(motionEnd);
            if (motionEnd)
            {
                HandleBullet();
            }

            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.攻击_火枪_上_攻击;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.攻击_火枪_下_攻击;
                    break;
                case EDirection.向上:
                    motion = EMotion.攻击_火枪_攻击;
                    break;
                case EDirection.向下:
                    motion = EMotion.攻击_火枪_下_攻击_1;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.攻击_火枪_横_攻击;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        /// <summary>
        /// Plays the 就绪 motion for the facing. MyUpdate calls it once the cooldown window after a
        /// shot has passed.
        /// </summary>
        private void FinishMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.攻击_火枪_横_就绪;
                    break;
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.攻击_火枪_上_就绪;
                    break;
                case EDirection.向上:
                    motion = EMotion.攻击_火枪_就绪;
                    break;
                case EDirection.向下:
                    motion = EMotion.攻击_火枪_下_就绪;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.攻击_火枪_下_就绪_1;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        /// <summary>
        /// Plays the 射击 motion for the facing. DirectShooting calls it each time it fires.
        /// </summary>
        private void ShootingMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.攻击_火枪_横_射击;
                    break;
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.攻击_火枪_上_射击;
                    break;
                case EDirection.向上:
                    motion = EMotion.攻击_火枪_射击;
                    break;
                case EDirection.向下:
                    motion = EMotion.攻击_火枪_下_射击;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.攻击_火枪_下_射击_1;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
