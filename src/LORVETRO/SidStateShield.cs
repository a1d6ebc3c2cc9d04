/*
 * Shield state for Sid. It builds on the aim state with movement off and the weapon forced to 盾牌.
 * While the shield is being lifted, BeAttacked knocks enemy attackers into 被攻击. Once an aim motion
 * ends, lifting stops and MyUpdate lets the player steer the shield each frame until shooting
 * finishes. AimShooting fires only when an attack or shooting refit is open and the cooldown is
 * ready; otherwise it lowers the shield. HandleHit stuns the enemies in a ray range, and may add a
 * damage-reduction buff and deal shield damage, depending on flags read from the refit weapon at
 * start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class SidStateShield : SidStateAim
    {
        /// <summary>
        /// True from OnStart until the first AimMotion call with motionEnd. While it is true,
        /// incoming enemy attacks are pushed back and MyUpdate does no steering.
        /// </summary>
        bool liftingShield = true;

        /// <summary>
        /// These three flags are read in OnStart; if GetStrengthenRefit returns null, they keep
        /// their values from the previous run, which are false before the first run.
        /// </summary>
        bool openAttack;
        bool openDefBuff;
        bool openShooting;

        public SidStateShield(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            allowMoving = false;
        }

        protected override void SetAttackData()
        {
            // This must be set before base.SetAttackData, so that the equip table lookup in
            // SidStateShooting.SetAttackData and the sequent registration both use the 盾牌 id.
            weaponItemId = (uint)EItemId.盾牌;
            base.SetAttackData();
        }

        public override void OnStart()
        {
            base.OnStart();
            liftingShield = true;

            var weapon = hero.GetStrengthenRefit();
            if (weapon != null)
            {
                // Any positive Def on the refit weapon enables the stun attack.
                openAttack = weapon.Def > 0;
                openDefBuff = hero.weaponInfoRefit.CheckBuffOpen(EBuff.盾击减伤);
                openShooting = weapon.openShooting;
            }
        }

        public override void MotionEffect()
        {
            Vector3 assistantPos = hero.roleAnima2D.GetAssistantPosition();

            // With shooting open, only the shooting effect shows, even when the attack is also
            // open. Either effect sits at the assistant position, rotated to attackAngle.
            if (openAttack && !openShooting)
            {
                GameObject effectGo = GoCacheService.Instance.AttackShield;
                effectGo.transform.position = assistantPos;
                effectGo.transform.localEulerAngles = new Vector3(0, 0, attackAngle);
                effectGo.SetActive(true);
            }

            if (openShooting)
            {
                GameObject goEffect = GoCacheService.Instance.ShootingEffectShield;
                goEffect.transform.position = assistantPos;
                goEffect.transform.localEulerAngles = new Vector3(0, 0, attackAngle);
                goEffect.SetActive(true);
            }
        }
        public override bool HandleHit()
        {
            Vector3 assistantPos = hero.roleAnima2D.GetAssistantPosition();
            // Only entries whose CharacterId passes FTHelper.IsEnemy are stunned and count toward
            // success; the shooting damage below still receives the full list.
            List<Character> characters = roleCharacter.RayGroupAtkRange(attackData, attackAngle, assistantPos);

            List<Enemy> enemys = new List<Enemy>();
            foreach (Character item in characters)
            {
                if (FTHelper.IsEnemy(item.CharacterId))
                {
                    enemys.Add((Enemy)item);
                }
            }

            bool attackSuccess = enemys.Count > 0;
            if (openAttack)
            {
                // Stun time is the skill's harmTime plus the refit's DizzyTime; for example, 1.0
                // plus 0.5 gives 1.5 seconds for each enemy hit.
                var dizzyTime = attackData.harmTime;
                var weapon = hero.GetStrengthenRefit();
                if (weapon != null)
                {
                    dizzyTime += weapon.DizzyTime;
                }
                foreach (var item in enemys)
                {
                    item.SetSequentState(ERoleState.眩晕, dizzyTime);
                }

                // The 盾击减伤 buff needs at least one enemy hit as well as the open flag, and it
                // takes attackData.number as its value.
                if (attackSuccess && openDefBuff)
                {
                    // 盾击减伤
                    hero.AddBuff(EBuff.盾击减伤, hero, attackData.number);
                }
            }
            if (openShooting)
            {
                AttackParam attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove, EBeAttackEffect.盾牌);
                roleCharacter.AttackHarm(characters, attackParam);
            }

            // The return value is also true only when an enemy was caught in the range.
            if(attackSuccess)
            {
                // 攻击后，朝向设置为初始方向，避免角度对不准的问题
                PlayerService.Instance.ToriDefaultATKTarget(null);
            }
            return attackSuccess;
        }

        /// <summary>
        /// Reaction to an incoming attack. While lifting, an attacker that is non-null and passes
        /// IsEnemy is put into 被攻击 with this skill's beAttackedMove and a direction away from the
        /// hero. The shield hit clip plays only until shooting has finished.
        /// </summary>
        public void BeAttacked(BeAttackParam beAttackParam)
        {
            if (liftingShield)
            {
                Character attaker = beAttackParam.attacker;
                if (attaker != null && FTHelper.IsEnemy(attaker.CharacterId))
                {
                    Enemy enemy = (Enemy)attaker;
                    BeAttackParam beAttackParamTemp = new BeAttackParam(hero, attackData.beAttackedMove, enemy.GetBeAttackedDirection(hero), true);
                    enemy.SetSequentState(ERoleState.被攻击, beAttackParamTemp);
                }
            }

            if (!finishShooting)
            {
                BeAttackMotion();
            }
        }

        override public void MyUpdate()
        {
            base.MyUpdate();
            // Steering runs only in the window between the end of lifting and the setting of
            // finishShooting. The mouse branch recomputes the angle from the hero to the mouse
            // world point every frame, and AimMotion then replays the 持盾 clip for the new
            // direction.
            if (!liftingShield && !finishShooting)
            {
                if (FTConfig.kbMouseActive)
                {
                    Vector3 mouseSpace = FTConfig.GetMouseWordPos();
                    attackAngle = FTGraphic.LineToStartXAngle(hero.transform.position, mouseSpace);
                    // 盾铳无瞄准，每帧设置朝向
                    roleCharacter.ChangeStateDirection(attackAngle);
                }
                else
                {
                    // 摇杆控制
                    ChangeInputDirection();
                }
                AimMotion();
            }
        }

        protected override void DrawMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上蹲盾;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下蹲盾;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上蹲盾;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下蹲盾;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右蹲盾;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 2f);
            }
        }

        override public void AimMotion(bool motionEnd = false)
        {
            // The base call records firstAimFinished first. After shooting has finished, only an
            // ended motion does anything, playing 收盾; no hold clip is played.
            base.AimMotion(motionEnd);
            if (finishShooting)
            {
                if (motionEnd)
                {
                    FinishMotion();
                }
                return;
            }

            if (motionEnd)
            {
                // The first ended aim motion ends lifting, which disables the push-back in
                // BeAttacked and enables steering in MyUpdate.
                liftingShield = false;
            }
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上持盾;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下持盾;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上持盾;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下持盾;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右持盾;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 1f);
            }
        }
        void BeAttackMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右被攻击持盾;
                    break;
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上被攻击持盾;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上被攻击持盾;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下被攻击持盾;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下被攻击持盾;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 1f);
            }
        }
        void FinishMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右收盾;
                    break;
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上收盾;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上收盾;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下收盾;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下收盾;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 1f);
            }
        }

        void ShootingMotion()
        {
            // Setting this before the clip stops steering in MyUpdate and the hit clip in
            // BeAttacked.
            finishShooting = true;

            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右射击持盾;
                    break;
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上射击持盾;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上射击持盾;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下射击持盾;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下射击持盾;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 1.5f);
            }

            // Because weaponItemId is 盾牌, SetCD also broadcasts the CV_SID_CD_SHOUHU cooldown.
            SetCD();
            InputService.Instance.Viberate();
        }

        public override void AimTarget()
        {
            // Runs only while initAim is false and then sets it, so the facing and the 蹲盾 clip
            // happen once until initAim is cleared.
            if (!initAim)
            {
                initAim = true;
                FaceTarget(false);
                DrawMotion();
            }
        }
        public override void AimShooting()
        {
            // finishShooting is set on both paths, so steering ends whether the shot fires or the
            // shield is simply lowered.
            finishShooting = true;
            // 攻击或者改装的射击启用时，检测可否射击
            if (openAttack || openShooting)
            {
                if (CheckShootingCD())
                {
                    ShootingMotion();
                    return;
                }
            }
            FinishMotion();
        }

        IEnumerator IEDash()
        {
            // Moves the hero 0.3 units along attackAngle in two steps of 0.15, one per frame.
            // Frames during a time stop are not counted, so the dash waits rather than skipping a
            // step.
            int moveMax = 2;
            int moveCount = 0;
            Vector3 angleMove = ExtensionTool.ToQuaternion(attackAngle) * Vector3.right;
            angleMove = angleMove.normalized * 0.3f / moveMax;
            while (moveCount < moveMax)
            {
                if (!FTConfig.stopTimeFlag)
                {
                    hero.transform.Translate(angleMove);
                    moveCount++;
                }
                yield return null;
            }
        }
    }
}
