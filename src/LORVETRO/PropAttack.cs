/*
 * Deactivates this prop on contact with anything tagged other than Map, Stair, Item or
 * GroundThorn.
 */
using UnityEngine;

namespace LORVETRO {
    public class PropAttack : CampAttack {
        public override void Other(string tag, Transform obj) {
            if (tag != "Map" && tag != "Stair" && tag != "Item" && tag != "GroundThorn") {
                gameObject.SetActive(false);
            }
        }
    }
}
