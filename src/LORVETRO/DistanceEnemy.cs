/*
 * Pairs an Enemy with a float distance; both public fields are assigned by the constructor.
 */
using Stars;
using UnityEngine;

namespace LORVETRO {
    public class DistanceEnemy {
        public float distance;
        public Enemy enemy;

        public DistanceEnemy(float distance, Enemy enemy) {
            this.distance = distance;
            this.enemy = enemy;
        }
    }
}
