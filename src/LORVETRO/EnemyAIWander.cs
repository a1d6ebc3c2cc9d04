/*
 * Makes an enemy wander around its MapEnemyPoint. While the role is 闲置 a timer counts up. Each
 * time it reaches a random interval of 4.0 to 5.9 seconds, a coroutine sends the role back to the
 * centre if it is outside the circle, or otherwise to one of eight evenly spaced points on its
 * edge. The circle's radius is the point's range less the role's collider radius.
 */
using UnityEngine;

namespace LORVETRO
{
    public class EnemyAIWander : AIWander
    {
        private MapEnemyPoint centerPoint;
        private float sin45Range;
        private float timeCheckMove;
        private float randomInterval;
        private float circleRange;

        public EnemyAIWander(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            // The hard cast means this behaviour can only be built for an Enemy; any other role
            // throws InvalidCastException here.
            centerPoint = ((Enemy) roleCharacter).movePoint;
            circleRange = centerPoint.range - aiRole.GetColliderRadius(false);
            // sin45Range is the x and y offset of a diagonal edge point. With circleRange 2 it is
            // about 1.414.
            sin45Range = Mathf.Sin(45 * Mathf.Deg2Rad) * circleRange;
            // Integer Range(40, 60) returns 40 to 59, so the interval is 4.0 to 5.9 seconds and is
            // drawn once. Starting the timer at that interval makes the first update move at once.
            randomInterval = Random.Range(40, 60) * 0.1f;
            timeCheckMove = randomInterval;
        }

        // 常规方法，在一个update里只会占用一个心跳时间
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

        private System.Collections.IEnumerator CheckMove()
        {
            if (centerPoint != null && aiRole.sequentState == ERoleState.闲置)
            {
                Vector3 curPos = aiRole.transform.position;
                Vector3 nextPos = Vector3.zero;
                Vector3 referPos = centerPoint.position.V2;
                referPos.z = curPos.z;
                // 移动的方向看是否超出圆形的范围
                if (Vector3.Distance(curPos, referPos) > circleRange)
                {
                    nextPos = referPos;
                }
                else
                {
                    nextPos = GetNextRandomPos();
                }
                if (curPos != nextPos)
                {
                    aiRole.MoveToTarget(nextPos);
                }
            }
            yield break;
        }

        // 获取下一个移动点
        private Vector3 GetNextRandomPos()
        {
            Vector3 referPos = centerPoint.position.V2;
            referPos.z = aiRole.transform.position.z;
            // Range(1, 9) yields 1 to 8, cast directly to EDirection. A value that matches none of
            // the eight cases leaves referPos at the centre.
            EDirection direction = (EDirection)Random.Range(1, 9);
            switch (direction)
            {
                case EDirection.向右:
                    referPos.x += circleRange;
                    break;
                case EDirection.向左:
                    referPos.x -= circleRange;
                    break;
                case EDirection.向上:
                    referPos.y += circleRange;
                    break;
                case EDirection.向下:
                    referPos.y -= circleRange;
                    break;
                case EDirection.上右:
                    referPos.x += sin45Range;
                    referPos.y += sin45Range;
                    break;
                case EDirection.下右:
                    referPos.x += sin45Range;
                    referPos.y -= sin45Range;
                    break;
                case EDirection.上左:
                    referPos.x -= sin45Range;
                    referPos.y += sin45Range;
                    break;
                case EDirection.下左:
                    referPos.x -= sin45Range;
                    referPos.y -= sin45Range;
                    break;
            }

            return referPos;
        }
    }
}
