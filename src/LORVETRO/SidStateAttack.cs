/*
 * Sid's four-hit melee combo. SidStateAttack holds the shared behavior: it enlarges the hit range,
 * attack point and effect by attackScale, lunges once per state, applies damage with a
 * refit-dependent hit effect and optional blind and Ke-break buffs, and falls back to idle after a
 * time limit. SidStateAttack1 to 3 each pick a directional motion and queue the next hit when the
 * attack key is pressed during the state. Otherwise they open a 0.2 s window after the state in
 * which holding the key still chains, and if the window passes, the combo cooldown is set.
 * SidStateAttack4 ends the chain, always setting the cooldown and shaking the screen on hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    //后备-近战-普通攻击
    public class SidStateAttack : HeroStateCombat
    {
        /// <summary>
        /// Makes the lunge in AttackMove happen once per state; OnStart resets it.
        /// </summary>
        private bool  hasForward;
        /// <summary>
        /// Used for the hit range, the attack point offset and the effect render scale, so changing
        /// it changes all three.
        /// </summary>
        private float attackScale = 1.3f;

        public SidStateAttack( RoleCharacter character, ERoleState roleState )
        : base( character, roleState )
        {
        }

        protected override void SetAttackData()
        {
            // Assigned before base.SetAttackData runs, so that call sees weapon item 11.
            weaponItemId = 11;
            base.SetAttackData();
        }

        protected override List<Character> GetHitTargetList( )
        {
            // The hit range is attackRangeA × 1.3, measured from the shifted attack point.
            return roleCharacter.RayGroupAtkRange(attackData, attackAngle, GetAttackPos(), attackData.attackRangeA * attackScale);
        }

        public override void OnStart()
        {
            base.OnStart();
            hasForward = false;
            roleCharacter.HeadWord(EHeadWord.啪);
            // Facing is updated before the angle is read, so the lunge, attack point and hit area
            // all follow the new facing.
            FaceTarget(true);
            attackAngle = roleCharacter.GetDirectionAngle();
            // The enlarged effect scale is reset to one in OnStop.
            hero.roleAnima2D.effectRender.transform.localScale = Vector3.one * attackScale;
        }

        public override void OnStop()
        {
            base.OnStop();
            ChangeInputDirection();
            hero.roleAnima2D.effectRender.transform.localScale = Vector3.one;
        }

        protected override Vector3 GetAttackPos()
        {
            // A point 0.3 × 1.3 = 0.39 units from the hero's center along attackAngle; for
            // example, an angle of 90 puts it 0.39 above the center.
            return hero.GetCenterPos() + (Quaternion.Euler(0, 0, attackAngle) * Vector3.right).normalized * 0.3f * attackScale;
        }

        protected override void HandleHarm( List<Character> hitTargetList )
        {
            bool keAtkFlag = false;
            HashSet<int> keEnemyCharIdSet = new HashSet<int>();
            var enemyList = new List<Enemy>();
            EBeAttackEffect effect = EBeAttackEffect.长牙;
            // Refit 13 swaps the default hit effect.
            if(hero.info.refitId == 13)
            {
                effect = EBeAttackEffect.气动;
            }
            AttackParam attackParam = new AttackParam(CaculateAttackBuff(), attackData.beAttackedMove,effect);

            var strengthenBasic = hero.GetStrengthenBasic();
            if (strengthenBasic != null)
            {
                if(strengthenBasic.AtkBuffAddition != 0)
                {
                    // keRate is only overridden when the addition is nonzero; for example, a
                    // harmRate of 1.0 plus 0.5 gives 1.5. Otherwise the AttackParam default stays.
                    attackParam.keRate = attackData.harmRate + strengthenBasic.AtkBuffAddition;
                }
                
                // 发现敌人里面有需要计算的buff
                foreach (Character item in hitTargetList)
                {
                    // Only hit characters with an enemy id are collected. Because this happens
                    // inside the strengthenBasic check, the blind and Ke-break logic is skipped
                    // when there is no strengthen data.
                    if (FTHelper.IsEnemy(item.CharacterId))
                    {
                        enemyList.Add((Enemy)item);
                    }
                }
                
                if (hero.weaponInfoBasic.CheckBuffOpen(EBuff.致盲))
                {
                    // One roll covers the whole hit. If it passes, every hit enemy whose Ke is
                    // already at or below zero is blinded; for example, a probability of 0.3 gives
                    // a 30% chance per hit.
                    if (Random.Range(0f, 1f) <= attackData.attackProbability)
                    {
                        foreach (Enemy target in enemyList)
                        {
                            if (target.info.attr.Ke <= 0)
                            {
                                target.AddBuff(EBuff.致盲, hero);    
                            }
                        }
                    }
                }

                //检查破刻加攻属性
                if (hero.weaponInfoBasic.CheckBuffOpen(EBuff.破刻加攻))
                {
                    keAtkFlag = true;
                    // Enemies that still have Ke before the damage is dealt are recorded, so the
                    // check after AttackHarm can tell who just lost it.
                    foreach (Enemy target in enemyList)
                    {
                        if (target.info.attr.Ke > 0)
                        {
                            keEnemyCharIdSet.Add(target.CharacterId);
                        }
                    }
                }
            }

            roleCharacter.AttackHarm(hitTargetList, attackParam);
            //检查破刻加攻属性
            if(keAtkFlag)
            {
                // After damage, if any recorded enemy has dropped to Ke ≤ 0, the hero gets the
                // buff once, however many enemies broke. An enemy already at zero before the hit
                // does not count.
                bool addBuff = false;
                foreach (Enemy target in enemyList)
                {
                    if (keEnemyCharIdSet.Contains(target.CharacterId))
                    {
                        if (target.info.attr.Ke <= 0)
                        {
                            addBuff = true;
                            break;
                        }
                    }
                }

                if (addBuff)
                {
                    hero.AddBuff(EBuff.破刻加攻, hero);    
                }
            }
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            // Once timeCount exceeds 2, the state is forced to idle.
            if (timeCount > 2f)
            {
                Idle();
            }
            // Called every update but only moves on the first call of the state.
            AttackMove();
        }

        protected IEnumerator WaitNextAttack( ERoleState targetState )
        {
            float waitTime = 0;
            bool hitFlag = false;
            // Polls once per frame until 0.2 s of frame time has accumulated. Holding the key is
            // enough; it need not be a fresh press.
            while (waitTime < 0.2f)
            {
                yield return null;
                waitTime += Time.deltaTime;
                if (InputService.GetKeyMapInputKeep(EKeyMapFunction.普攻))
                {
                    hitFlag = true;
                    hero.SetSequentState(targetState);
                    break;
                }
            }

            if (!hitFlag)
            {
                // The window closed without input, so the cooldown is set on the combo's first
                // state.
                Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero.SetAttackCD(ERoleState.攻击1);
            }
        }

        protected void PlayMotion( EMotion motion )
        {
            float speed = 1f;
            var strengthenBasic = hero.GetStrengthenBasic();
            if (strengthenBasic != null)
            {
                if (strengthenBasic.attackSpeed > 0)
                {
                    // The bonus applies only when the strengthen speed is positive;
                    // attackData.attackSpeed alone is otherwise ignored. For example, 0.1 plus 0.2
                    // gives a playback speed of 1.3.
                    speed += attackData.attackSpeed + strengthenBasic.attackSpeed;
                }
            }
            hero.PlayMotion(motion, speed);
        }

        public void AttackMove()
        {
            if (!hasForward)
            {
                hasForward = true;
                // The lunge direction is the unit vector at attackAngle, with distance taken from
                // attackData.attackMove.
                Vector3 dir = (Quaternion.Euler(0, 0, attackAngle) * Vector3.right).normalized;
                roleCharacter.PhysicMove(dir, attackData.attackMove, true, PhysicMoveType.击打后退);
            }
        }
    }

    //后备-近战-1号技
    public class SidStateAttack1 : SidStateAttack
    {
        public SidStateAttack1( RoleCharacter character, ERoleState roleState )
        : base( character, roleState )
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(516, 1, false);
        }

        public override void OnMotion( )
        {
            EMotion motion = EMotion.None;
            // Left and right share the horizontal thrust; any direction not listed plays no
            // motion.
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.麦侠a斜上攻击一;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.麦侠a斜下攻击一;
                    break;
                case EDirection.向上:
                    motion = EMotion.麦侠a直上攻击一;
                    break;
                case EDirection.向下:
                    motion = EMotion.麦侠a直下攻击一;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.麦侠a水平直刺;
                    break;
            }

            if (motion != EMotion.None)
            {
                PlayMotion(motion);
            }
        }

        public override void NextState( )
        {
            base.NextState();
            // The chain window opens only when base chose idle, meaning the key was not pressed
            // during this state.
            if (nextState == ERoleState.闲置)
            {
                hero.StartCoroutine(WaitNextAttack(ERoleState.攻击2));
            }
        }

        public override void MyUpdate( )
        {
            base.MyUpdate();
            // A press during the state queues hit 2 directly, skipping the post-state window.
            if (InputService.GetKeyMapInputDown(EKeyMapFunction.普攻))
            {
                nextState = ERoleState.攻击2;
            }
        }
    }

    //后备-近战-2号技
    public class SidStateAttack2 : SidStateAttack
    {
        public SidStateAttack2( RoleCharacter character, ERoleState roleState )
        : base( character, roleState )
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(517, 1, false);
        }

        public override void OnMotion( )
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.麦侠a斜上攻击二;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.麦侠a斜下攻击二;
                    break;
                case EDirection.向上:
                    motion = EMotion.麦侠a直上攻击二;
                    break;
                case EDirection.向下:
                    motion = EMotion.麦侠a直下攻击二;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.麦侠a垂直直刺;
                    break;
            }

            if (motion != EMotion.None)
            {
                PlayMotion(motion);
            }
        }

        public override void NextState( )
        {
            base.NextState();
            // Same chaining rule as hit 1, leading to hit 3.
            if (nextState == ERoleState.闲置)
            {
                hero.StartCoroutine(WaitNextAttack(ERoleState.攻击3));
            }
        }

        public override void MyUpdate( )
        {
            base.MyUpdate();
            // A press during hit 2 queues hit 3.
            if (InputService.GetKeyMapInputDown(EKeyMapFunction.普攻))
            {
                nextState = ERoleState.攻击3;
            }
        }
    }

    //后备-近战-3号技
    public class SidStateAttack3 : SidStateAttack
    {
        public SidStateAttack3( RoleCharacter character, ERoleState roleState )
        : base( character, roleState )
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(518, 1, false);
        }

        public override void OnMotion( )
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.麦侠a斜上攻击三;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.麦侠a斜下攻击三;
                    break;
                case EDirection.向上:
                    motion = EMotion.麦侠a直上攻击三;
                    break;
                case EDirection.向下:
                    motion = EMotion.麦侠a直下攻击三;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.麦侠a横扫;
                    break;
            }

            if (motion != EMotion.None)
            {
                PlayMotion(motion);
            }
        }

        public override void NextState( )
        {
            base.NextState();
            // Same chaining rule, leading to the final hit.
            if (nextState == ERoleState.闲置)
            {
                hero.StartCoroutine(WaitNextAttack(ERoleState.攻击4));
            }
        }

        public override void MyUpdate( )
        {
            base.MyUpdate();
            // A press during hit 3 queues hit 4.
            if (InputService.GetKeyMapInputDown(EKeyMapFunction.普攻))
            {
                nextState = ERoleState.攻击4;
            }
        }
    }

    //后备-近战-4号技
    public class SidStateAttack4 : SidStateAttack
    {
        public SidStateAttack4( RoleCharacter character, ERoleState roleState )
        : base( character, roleState )
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(519, 1, false);
        }

        public override void OnMotion( )
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.麦侠a斜上攻击四;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.麦侠a斜下攻击四;
                    break;
                case EDirection.向上:
                    motion = EMotion.麦侠a直上攻击四;
                    break;
                case EDirection.向下:
                    motion = EMotion.麦侠a直下攻击四;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    // Left and right reuse hit 1's horizontal thrust motion.
                    motion = EMotion.麦侠a水平直刺;
                    break;
            }

            if (motion != EMotion.None)
            {
                PlayMotion(motion);
            }
        }

        public override void NextState( )
        {
            base.NextState();
            // The last hit sets the combo cooldown unconditionally; there is no chain window.
            Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero.SetAttackCD(ERoleState.攻击1);
        }

        public override bool HandleHit( )
        {
            // The screen shakes downward before the base hit handling runs.
            roleCharacter.VibrateScreen(Vector3.down * 1);
            return base.HandleHit();
        }
    }
}
