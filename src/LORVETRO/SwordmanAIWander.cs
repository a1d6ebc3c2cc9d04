/*
 * Keeps an idle swordman shuffling around its attack target. Every 0.5 to 1.4 idle seconds,
 * MyUpdate starts a coroutine that steps two units toward or away from the target. The step is
 * retried until a move succeeds.
 */
using System;
using System.Collections;
using UnityEngine;
namespace LORVETRO
{
    public class SwordmanAIWander : AIWander
    {
        private float timeCheckMove;
        private float randomInterval;
        public SwordmanAIWander(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            // Range(5,15) gives an int from 5 to 14, which becomes 0.5 to 1.4 seconds. Starting
            // the counter at the interval makes the first check run on the first update.
            randomInterval = UnityEngine.Random.Range(5, 15) * 0.1f;
            timeCheckMove = randomInterval;
        }
        public override void MyUpdate()
        {
            if (timeCheckMove >= randomInterval)
            {
                aiRole.StartCoroutine(CheckMove());
                timeCheckMove = 0;
            }
            if (aiRole.sequentState == ERoleState.闲置)
            {
                timeCheckMove += Time.deltaTime;
            }
        }
        IEnumerator CheckMove()
        {
            // Without an attack target the coroutine ends at once.
            if (aiRole.ATKTarget == null)
            {
                yield break;
            }
            if (aiRole.sequentState == ERoleState.闲置)
            {
                var pos = aiRole.transform.position;
                bool hasPath = false;
                var mapMgr = GameFacade.GetMapMgr();
                while (!hasPath)
                {
                    // Values 51 to 99 count as a retreat, so a retreat happens 49% of the time.
                    bool isBack = UnityEngine.Random.Range(0, 100) > 50;
                    var target = GetNextRandomPos(isBack);
                    var cellTarget = mapMgr.pathEngine.tilemap.WorldToCell(target);
                    var obstacles = mapMgr.GetTileObstacle();
                    // Without obstacle data the loop exits with no move.
                    if (obstacles == null) break;
                    // A cell blocked by an obstacle is skipped with a one-physics-step wait before
                    // a new random pick. A failed MoveToTarget waits 0.1 seconds before retrying.
                    if (obstacles.Contains(cellTarget))
                    {
                        yield return new WaitForFixedUpdate();
                        continue;
                    }
                    hasPath = aiRole.MoveToTarget(target, isBack);
                    if (!hasPath)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                }
            }
        }
        /// <summary>
        /// Returns a point two units along the line to the target, on the far side when isBack is
        /// true. With no target, it returns the current position.
        /// </summary>
        Vector3 GetNextRandomPos(bool isBack)
        {
            var pos = aiRole.transform.position;
            var targetPos = aiRole.GetTargetPos();
            if (targetPos != null)
            {
                var targetDir = (targetPos.Value - pos).normalized;
                var nextPos = pos + (isBack ? -1 : 1 ) * targetDir * 2;
                return nextPos;
            }
            return pos;
        }
    }
}
