/*
 * Runs the hero's sniper aim: a pooled reticle is shown and turns red when any character is within
 * hitRange of it. The reticle can snap onto a nearby enemy that is in camera view, and it follows
 * a focused enemy until that enemy leaves view or is no longer valid. A shot starts in one of two
 * ways: through AimShooting, or automatically in AimTarget when the strengthen equip allows quick
 * shooting and the reticle's GunTarget reports fullFlag. StartShooting fixes the target point and
 * crit rate. HandleHit consumes ammo, builds the attack parameters and starts BulletShooting,
 * which fires one or more SnipeBullets 0.2 s apart. OnStart reads the strengthen equip that
 * HandleHit and the quick-fire timer depend on, and OnStop restarts the hero's FullBullet refill
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using LORVETRO;
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// 狙击
    /// </summary>
    public class SidStateJuJi : SidStateAim
    {
        /// <summary>
        /// Strengthen equip read in OnStart. When it is null there is no quick shooting, each shot
        /// fires one bullet, and no extra attack buff or crit damage is added.
        /// </summary>
        private Equip strengthenEquip;

        // 弹药不足是松手攻击还是继续瞄准
        public bool allowCharge = true;
        // 是否自动射击
        private bool quickShooting;
        // 过瞄准自动射击
        private bool allowQuickShooting;
        // 自动射击时间
        private float nowQuickDuration;
        /// <summary>
        /// Minimum gap between automatic shots. OnStart sets it to attackData.quickDuration minus
        /// the equip's quickDurationReduce, so a reduction never stacks across starts; for example
        /// 1.0 - 0.3 = 0.7 s.
        /// </summary>
        private float quickDurationMax;

        /// <summary>
        /// Radius of the ray-circle checks around the reticle and the shot point, also passed to
        /// the reticle move animation in AimChange.
        /// </summary>
        private const float hitRange = 0.1f;

        /// <summary>
        /// Handle of the refill coroutine started on the hero, kept so that the next OnStop can
        /// stop it before starting a new one.
        /// </summary>
        private Coroutine fullBulletCoroutine;
        
        /// <summary>
        /// Shot point fixed by StartShooting, so moving the reticle afterwards does not redirect
        /// the area check in HandleHit or the bullets.
        /// </summary>
        private Vector3 targetPos;              //目标点
        /// <summary>
        /// Either 1 or 0, taken from the reticle's GunTarget.hitRange flag when a shot starts, and
        /// passed as the crit rate to SetCrit.
        /// </summary>
        private float attackCritRate = 0;

        public SidStateJuJi(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        /// <summary>
        /// Assigns weaponItemId before calling the base, so the base setup runs with this weapon's
        /// id.
        /// </summary>
        protected override void SetAttackData()
        {
            weaponItemId = 14;
            base.SetAttackData();
        }

        public override void OnStart()
        {
            // Quick-fire state is reset after the base start, so that shooting from an earlier use
            // of the state does not carry over.
            base.OnStart();
            allowQuickShooting = false;
            quickShooting = false;
            nowQuickDuration = 0;
            quickDurationMax = attackData.quickDuration;
            strengthenEquip = hero.GetStrengthenRefit();
            // Without a strengthen equip, allowQuickShooting stays false and quickDurationMax
            // keeps the unreduced attackData value.
            if (strengthenEquip != null)
            {
                allowQuickShooting = strengthenEquip.allowQuickShooting;
                quickDurationMax -= strengthenEquip.quickDurationReduce;
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            // Restores the default of falling back to aiming when ammo runs short.
            allowCharge = true;
            // Stopping the running refill first keeps only one FullBullet coroutine alive on the
            // hero.
            if (fullBulletCoroutine != null)
            {
                hero.StopCoroutine(fullBulletCoroutine);
            }
            // Refills toward the capacity of hero.weaponInfoRefit, at attackData.bulletReloadTime.
            fullBulletCoroutine = hero.StartCoroutine(FullBullet(attackData.bulletReloadTime, hero.weaponInfoRefit.bulletCapacity));
        }

        /// <summary>
        /// Chooses the draw motion from the eight-way facing. The two upper diagonals share one
        /// clip, the two lower diagonals share another, and left and right share the 横 clip. Any
        /// other direction leaves motion at None, and nothing is played.
        /// </summary>
        protected override void DrawMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.支援瞄准上;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.支援瞄准下;
                    break;
                case EDirection.向上:
                    motion = EMotion.支援瞄准;
                    break;
                case EDirection.向下:
                    motion = EMotion.支援瞄准下_1;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.支援瞄准横;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        /// <summary>
        /// After the base call, a finished shot either plays the finish motion, when motionEnd is
        /// true, or plays nothing at all. Otherwise the aim-hold motion for the current facing is
        /// replayed, so the pose tracks direction changes while aiming.
        /// </summary>
        public override void AimMotion(bool motionEnd = false)
        {
            base.AimMotion(motionEnd);
            // finishShooting is set at the start of AimShooting, so from then on this method stops
            // replaying aim poses.
            if (finishShooting)
            {
                if (motionEnd)
                {
                    FinishMotion();
                }
                return;
            }
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.支援瞄准上_1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.支援瞄准下_2;
                    break;
                case EDirection.向上:
                    motion = EMotion.支援瞄准_1;
                    break;
                case EDirection.向下:
                    motion = EMotion.支援瞄准下_3;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.支援瞄准横_1;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }


        /// <summary>
        /// Plays the 支援拔枪 motion for the facing. AimShooting uses it when a shot is cancelled, and
        /// AimMotion uses it at the end of a finished shot.
        /// </summary>
        private void FinishMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.支援拔枪横;
                    break;
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.支援拔枪上;
                    break;
                case EDirection.向上:
                    motion = EMotion.支援拔枪;
                    break;
                case EDirection.向下:
                    motion = EMotion.支援拔枪下;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.支援拔枪下_1;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        /// <summary>
        /// Plays the firing motion for the facing. StartShooting calls it for both release and
        /// automatic shots.
        /// </summary>
        private void ShootingMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.支援射击横;
                    break;
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.支援射击上;
                    break;
                case EDirection.向上:
                    motion = EMotion.支援射击;
                    break;
                case EDirection.向下:
                    motion = EMotion.支援射击下;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.支援射击下_1;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        /// <summary>
        /// Takes the pooled AimJuJi reticle and caches its Animator, which AimTarget and
        /// ForbiddenShooting drive through the "state" integer. It also records the current camera
        /// position in cameraPosOrigin and plays the aim sound.
        /// </summary>
        protected override void CreateTarget()
        {
            targetIcon = GoCacheService.Instance.AimJuJi;
            targetIcon.SetActive(true);
            targetAnimator = targetIcon.GetComponent<Animator>();
            cameraPosOrigin = GameFacade.GetCameraMgr().cinemachineTrans.position;
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(507u, 1f, false, EAudioType.音效, 0f); // 播放瞄准音效
        }

        /// <summary>
        /// Recolors the reticle each time it is called. It turns a muted red when RayCircleAtk
        /// finds any character within hitRange of the reticle, and white otherwise. It does nothing
        /// when no reticle exists.
        /// </summary>
        protected override void EnableTargetIcon()
        {
            if (targetIcon == null)
            {
                return;
            }
            // A full 360-degree circle of radius hitRange, centred on the reticle.
            List<Character> hitList = roleCharacter.RayCircleAtk(hitRange, 360f, 0, targetIcon.transform.position);
            Color color = Color.white;
            if (hitList.Count > 0)
            {
                color = new Color(0.75f, 0.24f, 0.24f, 1);
            }
            targetIcon.GetComponent<SpriteRenderer>().color = color;
        }

        /// <summary>
        /// 改变瞄准目标
        /// </summary>
        public void AimChange()
        {
            // Only runs while no enemy is focused. It picks the first enemy in EnemyService's list
            // whose centre is closer than 0.6 to the reticle and inside the camera view, so the
            // list order decides between several close enemies. It then focuses that enemy and
            // animates the reticle onto it.
            if (!targetFocus && targetIcon != null)
            {
                Vector3 icon = targetIcon.transform.position;
                foreach (Enemy enemy in EnemyService.Instance.enemyList)
                {
                    Vector3 pos = enemy.GetCenterPos();
                    if(Vector3.Distance(icon, pos) < 0.6f && GameFacade.GetCameraMgr().IsInView(pos))
                    {
                        ChangeTargetEnemy(enemy);
                        FTHelper.MoveAnimation(targetIcon, icon, pos, true, hitRange);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only while at least one bullet is left. It moves the reticle to state 3 once
        /// shooting is possible, fires automatically when quick shooting applies, and keeps a
        /// focused reticle on its enemy.
        /// </summary>
        public override void AimTarget()
        {
            if (!CheckBullet(1))
            {
                return;
            }

            InitTarget();
            int isShot = targetAnimator.GetInteger("state");
            // In quick-fire mode, state 3 is set without a cooldown check, and quickShooting
            // mirrors the reticle's fullFlag. A shot fires only when that flag is set and the
            // countdown has run out; the countdown then restarts. With quickDurationMax at 0.7,
            // automatic shots come at most once every 0.7 s of countdown.
            if (allowQuickShooting)
            {
                HideUI();
                if (isShot != 3)
                {
                    targetAnimator.SetInteger("state", 3);
                }
                quickShooting = targetIcon.GetComponent<GunTarget>().fullFlag;
                if (quickShooting && nowQuickDuration <= 0)
                {
                    StartShooting();
                    nowQuickDuration = quickDurationMax;
                }
            }
            else if (CheckShootingCD())
            {
                // Without quick fire, the reticle switches to state 3 only once the shooting
                // cooldown allows it.
                HideUI();
                if (isShot != 3)
                {
                    targetAnimator.SetInteger("state", 3);
                }
            }

            // A focused reticle is pinned to the enemy's centre while that point stays in camera
            // view. Leaving the view only drops the focus, and the reticle stays where it was.
            if (targetFocus)
            {
                if (EnemyService.Instance.CheckEnemyEffective(targetEnemy))
                {
                    Vector3 pos = targetEnemy.GetCenterPos();
                    if (GameFacade.GetCameraMgr().IsInView(pos))
                    {
                        targetIcon.transform.position = pos;
                    }
                    else
                    {
                        targetFocus = false;
                    }
                }
                else
                {
                    // An enemy that EnemyService no longer counts as effective is cleared, and the
                    // reticle returns to the default aim point.
                    targetEnemy = null;
                    targetFocus = false;
                    targetIcon.transform.position = GetTargetPos(true);
                }
            }
        }

        /// <summary>
        /// Puts the reticle into state 1 for a shot refused for lack of ammo. It does nothing when
        /// there is no animator.
        /// </summary>
        private IEnumerator ForbiddenShooting()
        {
            if (targetAnimator)
            {
                targetAnimator.SetInteger("state", 1);
                yield return new WaitForSeconds(0.2f);
            }
        }

        /// <summary>
        /// Handles the end of aiming. The checks run in order: a quick-fire session just plays the
        /// finish motion; no ammo shows the refusal, or with no reticle plays a sound and goes
        /// Idle; an unfinished cooldown plays the finish motion; otherwise the shot starts and the
        /// reticle is hidden. finishShooting is set first so that AimMotion stops replaying aim
        /// poses in every branch.
        /// </summary>
        public override void AimShooting()
        {
            finishShooting = true;
            if (allowQuickShooting && quickShooting)
            {
                FinishMotion();
                return;
            }
            if (!CheckBullet(1))
            {
                if (targetIcon != null)
                {
                    hero.StartCoroutine(ForbiddenShooting());
                    FinishMotion();
                }
                else
                {
                    Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(312u, 1f, false, EAudioType.音效, 0f);
                    Idle();
                }
                return;
            }
            if (!CheckShootingCD())
            {
                FinishMotion();
                return;
            }
            StartShooting();
            HideTarget();
        }

        /// <summary>
        /// Records the shot point and crit rate before the firing motion plays. With no reticle,
        /// the point comes from GetTargetPos(true) and attackCritRate keeps its previous value.
        /// </summary>
        private void StartShooting()
        {
            if (targetIcon)
            {
                attackCritRate = targetIcon.GetComponent<GunTarget>().hitRange ? 1 : 0;
                targetPos = targetIcon.transform.position;
            }
            else
            {
                targetPos = GetTargetPos(true);
            }
            ShootingMotion();
        }

        /// <summary>
        /// Consumes ammo, shows the muzzle effect, sets the cooldown, applies recoil and vibration,
        /// collects the targets and starts the bullet coroutine. It always returns false.
        /// </summary>
        public override bool HandleHit()
        {
            int shootingCount = strengthenEquip == null ? 1 : strengthenEquip.shootingCount;
            int bulletCount = attackData.bulletConsume;
            // 子弹够的情况下单发开镜/多发开镜射击
            if (shootingCount > 1)
            {
                int count = bulletCount * shootingCount;
                if (CheckBullet(count))
                {
                    bulletCount = count;
                }
                else
                {
                    shootingCount = 1;
                }
            }
            ConsumeBullet(bulletCount);

            GameObject go = GoCacheService.Instance.ShootingEffectJuJi;
            go.transform.position = hero.roleAnima2D.GetAssistantPosition();
            go.transform.localScale = Vector3.one * 0.25f;
            go.SetActive(true);
            // The effect's animator picks its variant from the facing, cast to int.
            go.GetComponent<Animator>().SetInteger("EMotion", (int)roleCharacter.currentDirection);

            SetCD();
            RecoilForce();
            Stars.SingletonMonoBehaviour<InputService>.Instance.Viberate();

            List<Character> hitList = new List<Character>();
            // 如果目标被锁定则向目标射击
            if (targetFocus)
            {
                if (targetEnemy)
                {
                    hitList.Add(targetEnemy);
                }
            }
            else
            {
                List<Character> list = roleCharacter.RayCircleAtk(hitRange, 360f, 0, targetPos);
                if (list.Count > 0)
                {
                    hitList.AddRange(list);
                }
                foreach (Character enemy in list)
                {
                    if (FTHelper.IsEnemy(enemy.CharacterId))
                    {
                        targetEnemy = (Enemy)enemy;
                        break;
                    }
                }
            }
            // The attack buff starts at 0, and the buff and crit values are filled in only when
            // something is hit.
            AttackParam attackParam = new AttackParam(0, attackData.beAttackedMove, EBeAttackEffect.狙击);
            if (hitList.Count > 0)
            {
                if (strengthenEquip != null && strengthenEquip.AtkBuffAddition != 0)
                {
                    attackParam.tagAttackBuff = strengthenEquip.AtkBuffAddition;
                }
                float atkBuff = strengthenEquip == null ? 0 : strengthenEquip.AtkBuff;
                float critDamage = strengthenEquip == null ? 0 : strengthenEquip.CritDamage;
                // The buff is the sum of three parts. For example, an equipTable buff of 0.2, a
                // strengthen buff of 0.1 and a skill buff of 0.5 give 0.8. Missing strengthen
                // values count as 0.
                float tmpPlayerBuff = equipTable.attackBuff + atkBuff + attackData.attackBuff;
                hero.LogDebug("攻击加成" + tmpPlayerBuff + "=基础加成" + equipTable.attackBuff + "+强化攻击加成" + atkBuff + "+技能攻击加成" + attackData.attackBuff);
                attackParam.attackBuff = tmpPlayerBuff;
                attackParam.SetCrit(attackCritRate, equipTable.critDamage, critDamage);
            }
            else if (shootingCount > 1)
            {
                // With nothing hit, the volley shrinks to a single bullet.
                shootingCount = 1;
            }

            // The coroutine runs on the hero and receives the shot point, hit list and parameters
            // fixed here.
            hero.StartCoroutine(BulletShooting(shootingCount, targetPos, hitList, attackParam));
            return false;
        }

        /// <summary>
        /// Fires shootingCount bullets, waiting 0.2 s through TimerService between bullets but not
        /// after the last one. The first bullet always goes to targetPos with the collected hit
        /// list. Each later bullet targets the enemy returned by GetRandomEnemy, which is passed
        /// the first hit's transform, or null when nothing was hit. If that call returns null, the
        /// bullet falls back to the first bullet's target.
        /// </summary>
        private IEnumerator BulletShooting(int shootingCount, Vector3 targetPos, List<Character> hitList, AttackParam attackParam)
        {
            for (int i = 0; i < shootingCount; i++)
            {
                SnipeBullet bullet = GoCacheService.Instance.SnipeBullet.transform.GetOrAddComponent<SnipeBullet>();
                bool target = false;
                // 第一发子弹基于瞄准目标，之后每个子弹锁定范围内随机一个目标射击
                if (i != 0)
                {
                    Transform lastTarget = null;
                    if (hitList.Count > 0)
                    {
                        lastTarget = hitList[0].transform;
                    }
                    Enemy target2 = EnemyService.Instance.GetRandomEnemy(lastTarget);
                    if (target2 != null)
                    {
                        List<Character> targetList = new List<Character>();
                        targetList.Add(target2);
                        bullet.Init(target2.transform.position, roleCharacter, targetList, attackParam);
                        target = true;
                    }
                }
                if(!target)
                {
                    bullet.Init(targetPos, roleCharacter, hitList, attackParam);
                }

                Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(508u, 1f, false, EAudioType.音效, 0f);
                if (i != shootingCount - 1)
                {
                    yield return TimerService.Instance.WaitWithTimeStop(0.2f);
                }
            }
            yield break;
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            // The quick-fire countdown runs only when quick shooting is allowed, and it stops at
            // or just below zero.
            if (allowQuickShooting && nowQuickDuration > 0)
            {
                nowQuickDuration -= Time.deltaTime;
            }
        }
    }
}
