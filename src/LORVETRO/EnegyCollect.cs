/*
 * Flies this object along a curve toward a character's centre and re-aims whenever that centre
 * moves. Update rebuilds the path on any change and restarts IEFly, which keeps moveFrom on the
 * current position so each new path starts where the object is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class EnegyCollect : MonoBehaviour
    {
        private RoleCharacter targetCharacter;
        private Vector3 moveFrom;
        private Vector3 moveTo;
        private int hpCreate;
        public void Init(RoleCharacter targetCharacter, Vector3 moveFrom, int hpCreate)
        {
            this.targetCharacter = targetCharacter;
            this.moveFrom = moveFrom;
            this.hpCreate = hpCreate;
            // Resetting moveTo to zero makes the first Update see a change and build a path,
            // unless the target centre is exactly the origin.
            moveTo = Vector3.zero;
        }
        private void Update()
        {
            var targetPos = targetCharacter.GetCenterPos();
            if (moveTo != targetPos)
            {
                moveTo = targetPos;
                var middlePos = new Vector3(moveFrom.x, moveTo.y, moveTo.z);
                Vector3[] pos = FTGraphic.GetBeizerList(moveFrom, middlePos, moveTo, 20);
                StopAllCoroutines();
                StartCoroutine(IEFly(pos));
            }
        }
        IEnumerator IEFly(Vector3[] linePoints)
        {
            int pathIndex = 0;
            while (linePoints.Length > 0 && pathIndex < linePoints.Length - 1)
            {
                var angle = FTGraphic.LineToStartXAngle(linePoints[pathIndex], linePoints[pathIndex + 1]);
                gameObject.transform.localEulerAngles = new Vector3(0, 0, angle);
                // Lerp at 1 returns the next point, so each wait moves one whole segment.
                gameObject.transform.position = Vector3.Lerp(linePoints[pathIndex], linePoints[pathIndex + 1], 1f);
                moveFrom = gameObject.transform.position;
                yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(Time.fixedDeltaTime);
                pathIndex++;
            }
        }
    }
}
