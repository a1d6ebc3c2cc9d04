/*
 * Hero dodge. On start the hero becomes invincible, loses its collider and picks a target point
 * ahead in the input direction, with a ghost effect, sound and screen shake. OnSkill moves the
 * hero toward the target each frame until it arrives, is blocked by the map or time runs out, and
 * then calls Idle. OnStop restores collision and vulnerability and applies the dodge side effects
 * for Sid and the gear ornament.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 主角-闪避
    /// </summary>
    public class HeroStateDodge : HeroStateCombat
    {
        private Vector3 target;

        /// <summary>
        /// The value 4 is only an initializer; the constructor replaces it with attackRangeA.
        /// </summary>
        private float length = 4f;

        public HeroStateDodge(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            length = attackData.attackRangeA;
        }

        protected override void SetCD()
        {
            // The cooldown notification is sent before the base sets the cooldown.
            Stars.Game.Get().SendNotification("CV_HERO_CD_DODGE", attackData.cooldownDuration);
            base.SetCD();
        }

        public override void OnStart()
        {
            base.OnStart();
            EnableCombat(true);
            hero.SetInvincible(true);
            ChangeInputDirection();
            float angle = FTGraphic.GetCircleAngle(hero.currentDirection);
            // The target point is taken before the collider is turned off.
            target = hero.BeforeCollder(angle, length);
            hero.EnableCollider(false);
            hero.HeadWord(EHeadWord.唰);
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(500, 1f);

            var go = GoCacheService.Instance.GhostSid;
            // Sorted one above the hero and turned to 180 plus the dodge angle, so it trails
            // behind.
            go.transform.GetOrAddComponent<ParticleSortingOrder>().sorting = hero.roleSortingOrder + 1;
            go.SetActive(true);
            go.transform.localEulerAngles = new Vector3(0, 0, 180 + angle);
            go.transform.GetOrAddComponent<FollowTarget>().Init(hero.modelCenter, Vector3.zero);

            // Dodging with the 裂伤 buff triggers laceration damage.
            if (hero.info.HasBuff(EBuff.裂伤))
            {
                hero.BeHarmByLaceration();
            }
            // The shake is 0.5 long along the dodge direction: an angle of 90 gives (0, 0.5, 0).
            Vector3 temp = Quaternion.Euler(0, 0, angle) * Vector3.right;
            Vector3 dir = temp.normalized * 0.5f;
            hero.VibrateScreen(dir);
        }

        public override void OnStop()
        {
            base.OnStop();
            hero.EnableCollider(true);
            hero.SetInvincible(false);
            // For 希德 with dodgeFullBullet, the basic weapon is refilled. When
            // FullBasicBulletImmediately returns false, the bullet count is set to full capacity
            // through sceneProxy instead.
            if (hero.playerId == EPlayerId.希德)
            {
                var sid = (Sid)hero;
                var strengthenBasic = sid.GetStrengthenBasic();
                if (strengthenBasic != null && strengthenBasic.dodgeFullBullet)
                {
                    if (!sid.FullBasicBulletImmediately())
                    {
                        WeaponConfig weaponConfigBasic = sid.weaponConfigBasic;
                        PlayerPhysics basicPhysics = weaponConfigBasic.GetWeaponAttack(ERoleState.射击);
                        sceneProxy.UpdateBulletCount(sid.CharacterId, weaponConfigBasic.weaponItemId, basicPhysics.bulletCapacity);
                    }
                }
            }
            if (hero.info.ornament.GetOrnamentById(EItemId.急速齿轮) != null)
            {
                hero.AddBuff(EBuff.急速齿轮, hero, 1);
            }
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (hero.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上闪避;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下闪避;
                    break;

                case EDirection.向上:
                    motion = EMotion.正上闪避;
                    break;

                case EDirection.向下:
                    motion = EMotion.正下闪避;
                    break;

                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右闪避;
                    break;
            }
            if (motion != EMotion.None)
            {
                hero.PlayMotion(motion);
            }
        }

        public override void OnSkill()
        {
            base.OnSkill();
            // Moves at 20 units per second: a 0.02 s frame moves 0.4, so a 4-unit dodge takes
            // about 10 frames.
            float speed = 20f * Time.deltaTime;
            Vector3 currentPos = hero.transform.position;
            Vector3 nextPos = Vector3.MoveTowards(currentPos, target, speed);
            // The dodge ends as soon as the next step would cross a map block.
            if (FTGraphic.CheckMapRangeBlock(hero, currentPos, nextPos))
            {
                Idle();
            }
            else
            {
                // Distance is checked before moving, so arrival is caught on the frame after
                // reaching the target. After 0.5 s the dodge ends anyway.
                if (Vector3.Distance(target, hero.transform.position) < 0.1f || timeCount > 0.5f)
                {
                    Idle();
                }
                else
                {
                    hero.transform.position = nextPos;
                }
            }
        }
    }
}
