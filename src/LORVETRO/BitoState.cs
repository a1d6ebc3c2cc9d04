/*
 * Combat states for the Bito enemy. All of them share BitoStateCombat, which keeps a typed Bito
 * reference and names states through RoleStateBito. Dodge moves away from the target and may chain
 * straight into 激活技能3. Lock fixes Bito on a player for stayTime when the state advances.
 * ShootingFixed fires one pooled bullet at the attack target. ShootingRandom exposes Shooting,
 * which spawns one bullet per entry of an encoded position string around a given point. Diagonal
 * directions pick the 技能 clips, and other directions play none.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class BitoStateCombat : EnemyStateCombat
    {
        protected Bito bito;

        public BitoStateCombat(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            bito = (Bito)roleCharacter;
        }

        protected override string GetCustomStateName()
        {
            // currentState is reinterpreted as a RoleStateBito value, so the name comes from
            // Bito's own enum rather than ERoleState.
            return ((RoleStateBito)currentState).ToString();
        }
    }

    public class BitoStateDodge : BitoStateCombat
    {
        private Vector3 target;

        public BitoStateDodge(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void NextState()
        {
            // Random.Range with two floats includes both ends, so attackProbability 1 always
            // chains and 0.3 chains about 30% of the time. When it chains, base.NextState is
            // skipped.
            if (Random.Range(0f, 1f) <= attackData.attackProbability)
            {
                bito.SetSequentState(ERoleState.激活技能3);
                return;
            }

            base.NextState();
        }

        public override void OnStart()
        {
            base.OnStart();
            // Adding 180 degrees reverses the angle toward the target, so the dodge point is
            // computed by BeforeCollder on the side away from it, using attackRangeA.
            var angle = roleCharacter.GetTargetAngle();
            angle += 180f;
            target = roleCharacter.BeforeCollder(angle, attackData.attackRangeA);
        }

        public override bool HandleHit()
        {
            // The movement itself happens in OnSkill; this only enables combat at the hit frame
            // and plays the dodge sound.
            EnableCombat(true);
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(500);
            return false;
        }

        public override void OnMotion()
        {
            EMotion action = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    action = EMotion.斜上技能2;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    action = EMotion.斜下技能2;
                    break;
            }

            if (action != EMotion.None)
                roleCharacter.PlayMotion(action, 1f);
        }

        public override void OnSkill()
        {
            if (FTConfig.stopTimeFlag)
                return;
            base.OnSkill();
            // Moves at a fixed 30 units per second toward target, and MoveTowards stops exactly on
            // it.
            var speed = 30f * Time.deltaTime; //按照目标速度朝鲜给定方向移动 
            var source = roleCharacter.transform.position;
            var to = Vector3.MoveTowards(source, target, speed);
            // A blocked step is dropped without ending the state, so Bito stays put for that frame
            // and tries again on the next one.
            if (!FTGraphic.CheckMapRangeBlock(roleCharacter, source, to))
            {
                roleCharacter.transform.position = to;
            }
        }
    }

    public class BitoStateLock : BitoStateCombat
    {
        public BitoStateLock(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void NextState()
        {
            // The player is picked by GetLowerHpPlayer at the moment the state advances and is
            // held for stayTime.
            bito.SetLock(Stars.SingletonMonoBehaviour<PlayerService>.Instance.GetLowerHpPlayer(), attackData.stayTime);
            base.NextState();
        }

        public override void OnMotion()
        {
            EMotion action = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    action = EMotion.斜上技能3;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    action = EMotion.斜下技能3;
                    break;
            }

            if (action != EMotion.None)
                roleCharacter.PlayMotion(action, 1f);
        }
    }

    public class BitoStateShootingFixed : BitoStateCombat
    {
        public BitoStateShootingFixed(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override bool HandleHit()
        {
            var shooting = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ShootingBullet;
            var from = roleCharacter.roleAnima2D.GetAssistantPosition();
            // The bullet starts at the sprite's assistant point, and its angle comes from the line
            // to the target's centre. 20f and 0.5f fill the slots that ShootingRandom takes from
            // propSpeed and stayTime.
            shooting.transform.position = from;
            var beShot = roleCharacter.ATKTarget.GetCenterPos();
            var angle = FTGraphic.LineToStartXAngle(from, beShot);
            // Only attacker is set on this BeAttackParam; its other fields keep their defaults.
            var beAttack = new BeAttackParam();
            beAttack.attacker = bito;
            shooting.GetComponent<ShootingBullet>().Shooting(angle, 20f, 0.5f, beAttack);
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(508);
            bito.HeadWord(EHeadWord.嘣);
            return false;
        }

        public override void OnMotion()
        {
            EMotion action = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    action = EMotion.斜上技能1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    action = EMotion.斜下技能1;
                    break;
            }

            if (action != EMotion.None)
                roleCharacter.PlayMotion(action, 1f);
        }
    }

    public class BitoStateShootingRandom : BitoStateCombat
    {
        public BitoStateShootingRandom(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(569);
        }

        /// <summary>
        /// posStr holds entries separated by '|', each made of an offset and an angle separated by
        /// ';', so two entries spawn two bullets. A null or empty posStr does nothing, not even the
        /// sound.
        /// </summary>
        public void Shooting(string posStr, Vector3 rolePos, float scale)
        {
            if (!string.IsNullOrEmpty(posStr))
            {
                var attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
                // Harm is calculated once, and the same BeAttackParam is shared by every bullet in
                // this volley.
                var beAttack = bito.CalculateHarm(attackParam);

                foreach (var onePosString in posStr.Split('|'))
                {
                    // Every entry must contain ';', since ope[1] is read without a check. A
                    // trailing '|' yields an empty entry that breaks this rule.
                    var ope = onePosString.Split(';');
                    var pos = FTHelper.TranslatePosString(ope[0]);
                    // An unparsable angle leaves angle at 0. Parsing uses the current culture's
                    // number format.
                    float.TryParse(ope[1], out var angle);
                    var shooting = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ShootingBullet;
                    // Offsets are scaled around rolePos, so scale 2 doubles the spread of the
                    // pattern.
                    shooting.transform.position = rolePos + pos * scale;
                    shooting.GetComponent<ShootingBullet>()
                        .Shooting(angle, attackData.propSpeed, attackData.stayTime, beAttack);
                }

                // The shot sound plays once per volley, not once per bullet.
                Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(508);
            }
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.专攻技能1, 1f);
        }
    }
}
