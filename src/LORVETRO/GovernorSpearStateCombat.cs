/*
 * Shared base for the spear governor's attacks. It keeps the role cast to GovernorSpear, names
 * states from RoleStateGovernorSpear, and provides helpers that fire thunder balls taken from
 * GoCacheService and show the swing effect.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GovernorSpearStateCombat : EnemyStateCombat
    {
        protected GovernorSpear governor;

        public GovernorSpearStateCombat(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            governor = (GovernorSpear)roleCharacter;
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateGovernorSpear)currentState).ToString();
        }

        protected void ShootingMultipleBall(int ballCount)
        {
            var angleMax = 45;
            // Centres the fan on attackAngle using integer math, with 45 degrees between balls.
            // For 3 balls the offset is -45, giving -45, 0 and +45. For 8 balls it is (1-8)*45/2 =
            // -157 after truncation, so the balls run from -157 to +158 and close a full circle.
            var trackAngle = (1 - ballCount) * angleMax / 2;

            var rolePos = governor.GetCenterPos();
            var attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
            // Harm is calculated once, and the same BeAttackParam goes to every ball in the
            // volley.
            var beAttackParam = governor.CalculateHarm(attackParam);

            for (var i = 0; i < ballCount; i++)
            {
                var trackAngleNow = attackAngle + trackAngle + angleMax * i;

                ShootingSingleBall(trackAngleNow, rolePos, beAttackParam);
            }
        }

        protected void ShootingSingleBall(float trackAngle, Vector3 rolePos, BeAttackParam beAttackParam)
        {
            // Unit vector at trackAngle degrees around the z axis, measured from +x.
            var tempRight = (Quaternion.Euler(0f, 0f, trackAngle) * Vector3.right).normalized;

            var thunderBallPrefab = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ThunderRotateBall;
            // Each ball starts 0.5 units out from the centre along its own direction. It is then
            // passed attackData.propSpeed and attackData.stayTime.
            thunderBallPrefab.transform.position = rolePos + tempRight * 0.5f;
            thunderBallPrefab.SetActive(true);

            var thunderBall = thunderBallPrefab.GetComponent<ThunderBall>();
            thunderBall.Shooting(trackAngle, attackData.propSpeed, attackData.stayTime, beAttackParam);
        }

        protected void ShootingEffect()
        {
            var effectPrefab = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GovernorSwing;
            effectPrefab.transform.position = governor.transform.position;
            effectPrefab.SetActive(true);
        }
    }
}
