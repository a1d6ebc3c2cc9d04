/*
 * Straight-line bullet fired by a character. Shooting activates it, stores lifetime and hit data,
 * and tags the model by the attacker's camp so HandleTriggerEnter can tell allies from foes. It
 * then picks a run motion by direction, rotates the bullet and disables its collider. After a 0.1
 * s time-stop-aware delay, IEShooting applies the velocity and enables the collider. Hits on
 * players only land while player control is allowed; touching the 假人 role in its own camp removes
 * the bullet.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 直线发射子弹
    /// </summary>
    public class ShootingBullet : PropCharacter
    {
        Transform spriteTrans;
        BoxCollider2D boxCollider;
        private int attackerId;

        protected override void SetParam()
        {
            base.SetParam();
            roleTag = "Enemy";
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            autoDestroy = true;
            spriteTrans = FTHelper.FindChildNode(gameObject, "sprite");
            boxCollider = model.transform.GetComponent<BoxCollider2D>();
        }

        public void Shooting(float trackAngle, float speed, float time, BeAttackParam _beAttackParam)
        {
            gameObject.SetActive(true);
            liveTime = time;
            targetBeAttackParam = _beAttackParam;
            attackerId = targetBeAttackParam.GetAttackerId();
            // The model tag chosen here feeds the same-camp test against EnemyBody or PlayerBody
            // colliders.
            if (FTHelper.IsEnemy(attackerId))
                model.tag = "Enemy";
            else if (FTHelper.IsPlayer(attackerId))
                model.tag = "Player";
            else if (FTHelper.IsNpc(attackerId))
                model.tag = "NPC";
            else
                gameObject.tag = "Untagged";

            // Wraps the angle into 0–360 for inputs from −360 upward: −90 becomes 270 and 450
            // becomes 90.
            trackAngle = (trackAngle + 360) % 360;//0-360
            // Angles below 180 use Run01, so 90 plays Run01 and 270 plays Run02.
            EMotion motion = (trackAngle < 180 ? EMotion.Run01 : EMotion.Run02);
            PlayMotion(motion);
            angleSpeed = Quaternion.Euler(0, 0, trackAngle) * Vector3.right * speed;
            transform.localEulerAngles = new Vector3(0, 0, trackAngle);
            // The collider stays off during the launch delay, so the bullet cannot hit anything at
            // its spawn point.
            boxCollider.enabled = false;
            angleSpeed = Quaternion.Euler(0, 0, trackAngle) * Vector3.right * speed;
            StartCoroutine(IEShooting());

        }

        System.Collections.IEnumerator IEShooting()
        {
            // Waits with TimerService so the delay respects time stop.
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.1f);
            propRigidbody.velocity = angleSpeed;
            boxCollider.enabled = true;
        }

        public override void DifferentCamp(Character character)
        {
            //根机解除角色控制时不能释放子弹,需要走该判断
            if (FTConfig.IsPlayerControllable && FTHelper.IsPlayer(character.CharacterId))
            {
                base.DifferentCamp(character);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        public override void SameCamp(Character character)
        {
            // Same-camp contacts with any other role do nothing.
            if (character.CharacterId == (int)ERoleId.假人)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
