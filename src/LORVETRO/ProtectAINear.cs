/*
 * Overrides the approach step so the role stands between the protected target and the enemy
 * nearest to it. The role moves to a point on the target-to-enemy line, attackRange from the
 * target. If the enemy is closer than that, the point is 0.5 short of the enemy instead.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ProtectAINear: AINear
    {
        public ProtectAINear(RoleCharacter roleCharacter) : base(roleCharacter){}

        protected override void HandleNear(Vector3 targetPos)
        {
            Vector3 refPos = aiRole.transform.position;
            // With no nearest enemy, enemyPos stays at the role's own position, so the line runs
            // from the target toward the role.
            Vector3 enemyPos = refPos;
            Enemy nearestEnemy = Stars.SingletonMonoBehaviour<EnemyService>.Instance.GetNearestEnemy(targetPos);
            if (nearestEnemy != null)
            {
                enemyPos =  nearestEnemy.transform.position;
            }
            Vector3 dirVec = (enemyPos - targetPos).normalized;
            float distance = Vector3.Distance(enemyPos, targetPos);
            Vector3 aimPos = targetPos;
            if (distance > aiRole.aiPolicy.attackRange)
            {
                aimPos += dirVec * aiRole.aiPolicy.attackRange;
            }
            else
            {
                aimPos += dirVec * (distance - 0.5f);
            }
            aiRole.MoveToTarget(aimPos);
            if (Vector3.Distance(refPos, aimPos) < 0.1f)
            {
                aiRole.FaceToTarget();
                aiRole.StopMoving();
            }
        }
    }
}
