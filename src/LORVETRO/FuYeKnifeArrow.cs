/*
 * A knife projectile of the FuYe spirit. Shooting sets its lifetime, angle, collider, layer and
 * velocity from the knife info. A hit on another camp deals damage through FuYe and sets the knife
 * on an enemy's head. Touching the hero during time stop heals the hero instead. Either hit places
 * a cached explosion effect and deactivates the knife.
 */
namespace LORVETRO
{
    using Stars;
    using System.Collections.Generic;
    using UnityEngine;

    public class FuYeKnifeArrow : AutoDestroyProp
    {
        FuYeKnifeInfo knifeInfo;
        CircleCollider2D circleCollider;
        FuYe fuYe;

        private void Awake()
        {
            ignoreStopTime = true;
        }

        public void Shooting(FuYeKnifeInfo knifeInfo)
        {
            this.knifeInfo = knifeInfo;
            // Requires the player service's ShiLing to be a FuYe; otherwise the cast throws.
            this.fuYe = (FuYe)Stars.SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
            this.liveTime = knifeInfo.skillData.stayTime;
            transform.localEulerAngles = new Vector3(0f, 0f, knifeInfo.shootingAngle);

            this.circleCollider = gameObject.GetComponent<CircleCollider2D>();
            // The collider is reset to a small centered circle on every shot.
            circleCollider.offset = Vector2.zero;
            circleCollider.radius = 0.1f;

            // The layer follows time stop at fire time: Effect while stopped, Role otherwise.
            // Children are relabeled only when the root's layer differs.
            var needLayer = LayerMask.NameToLayer(FTConfig.stopTimeFlag ? "Effect" : "Role");
            if (gameObject.layer != needLayer)
                FTHelper.SetChildLayer(transform, needLayer);

            gameObject.SetActive(true);
            Rigidbody2D rigidbody = gameObject.GetComponent<Rigidbody2D>();
            Vector3 shooting = Quaternion.Euler(0, 0, knifeInfo.shootingAngle) * Vector3.right * knifeInfo.skillData.propSpeed;
            rigidbody.velocity = shooting;
        }

        public override void SameCamp(Character character)
        {
            // Healing applies only during time stop and only to the hero; e.g. hpRate 0.1 and max
            // HP 250 heals 25.
            if (FTConfig.stopTimeFlag && FTHelper.IsHero(character.CharacterId))
            {
                Hero hero = (Hero)character;
                
                // 按最大血量比例回血
                int harm = Mathf.RoundToInt(knifeInfo.skillData.hpRate * hero.GetMaxHp());
                hero.AddHP(harm, this.fuYe);

                // 爆炸特效
                Explode(character.GetCenterPos());

                base.OnDeactive();
            }
        }

        public override void DifferentCamp(Character character)
        {
            AttackParam attackParam = new AttackParam(this.knifeInfo.skillData.attackBuff, this.knifeInfo.skillData.beAttackedMove, EBeAttackEffect.浮叶匕首);
            fuYe.AttackHarm(new List<Character>() { character }, attackParam);
            if (FTHelper.IsEnemy(character.CharacterId))
            {
                ((Enemy)character).enemyHead.SetKnife(knifeInfo);
            }

            // 爆炸特效
            Explode(character.transform.position);

            base.OnDeactive();
        }

        private void Explode(Vector3 pos)
        {
            var go = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.FuYeAttackExplode;
            go.SetActive(true);
            go.transform.position = pos;
        }
    }

}
