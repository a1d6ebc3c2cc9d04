/*
 * Moves a cached bamboo-leaves object along a looping chain of waypoints at a constant speed, and
 * holds it still while the global stop-time flag is set.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class BambooLeavesEnvironment : MonoBehaviour
    {
        public float speed = 3;

        private int nextPosIndex = 1;

        private GameObject bambooleaves;

        private Transform startPos;

        public Transform[] trackPosList;

        private void Awake()
        {
            bambooleaves = SingletonMonoBehaviour<GoCacheService>.Instance.BambooLeaves;
            bambooleaves.SetActive(true);
            // The leaves start on the first waypoint, which is why nextPosIndex starts at 1.
            bambooleaves.transform.position = trackPosList[0].position;
        }

        private void Update()
        {
            if (!FTConfig.stopTimeFlag)
            {
                // Past the last waypoint the index wraps to 0 and that frame moves nothing. The
                // leaves then travel back to the first point, which closes the loop.
                if (nextPosIndex >= trackPosList.Length)
                {
                    nextPosIndex = 0;
                }
                else
                {
                    bambooleaves.transform.position = Vector3.MoveTowards(bambooleaves.transform.position, trackPosList[nextPosIndex].position, speed * Time.deltaTime);
                }

                // The equality test works because MoveTowards lands exactly on the target once the
                // target is within one step.
                if (bambooleaves.transform.position == trackPosList[nextPosIndex].position)
                {
                    nextPosIndex++;
                }
            }
        }
    }
}
