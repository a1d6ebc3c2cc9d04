/*
 * Fires a claw projectile from an enemy skill along a given angle and deactivates it after the
 * skill's stay time. Each hit on a character of another camp also places a cached explosion effect
 * on that character.
 */
namespace LORVETRO
{
    using Stars;
    using UnityEngine;

    public class CrabPlier : PropAttack
    {
        private float liveTime;
        Vector3 rolePosStart;

        void Update()
        {
            // A count of -1 marks the claw as already expired, so counting stops from then on.
            if (this.timeCount != -1)
            {
                if (this.timeCount > liveTime)
                {
                    gameObject.SetActive(false);
                    this.timeCount = -1;
                }
                this.timeCount += Time.deltaTime;
            }
        }

        public void Shooting(float trackAngle, Vector3 posStart, EnemySkill skillData)
        {
            atk = skillData.harm;
            beAttackedMove = skillData.beAttackedMove;
            liveTime = skillData.stayTime;
            rolePosStart = posStart;

            // Normalizes the angle into 0–360, e.g. -90 becomes 270.
            trackAngle = (trackAngle + 360) % 360;
            transform.localEulerAngles = new Vector3(0f, 0f, trackAngle);
            Vector3 scale = Vector3.one * 0.4f;
            // Angles on the right half (0–90 or 270–360) get a negative y scale, which mirrors the
            // sprite; e.g. 270 flips and 180 does not.
            if ((trackAngle >= 0 && trackAngle <= 90) || (trackAngle >= 270 && trackAngle <= 360))
            {
                scale.y *= -1;
            }
            transform.localScale = scale;
            gameObject.SetActive(true);
            // Velocity is the x axis rotated by the angle, times the skill's prop speed.
            Vector3 shooting = Quaternion.Euler(0, 0, trackAngle) * Vector3.right * skillData.propSpeed;
            GetComponent<Rigidbody2D>().velocity = shooting;
        }

        public override void DifferentCamp(Character character)
        {
            base.DifferentCamp(character);
            var explodeCrabFeiQuan = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ExplodeCrabFeiQuan;
            explodeCrabFeiQuan.transform.position = character.transform.position;
            explodeCrabFeiQuan.SetActive(true);
        }
    }
}
