/*
 * Each frame sets the 2D light's radius from the hero's distance, capped at maxDistance, plus
 * modiRadius.
 */
using UnityEngine;
namespace LORVETRO
{
    public class dynamicShadow : MonoBehaviour
    {
        DynamicLight2D.DynamicLight my2Dlight;       
        Transform sid;
        float toSidDistance;
        public float modiRadius;
        public float maxLightInternsity;
        public float maxDistance;
        private void Awake()
        {
            // This requires a DynamicLight on this same object.
            my2Dlight = GetComponent<DynamicLight2D.DynamicLight>();
        }
        private void Update()
        {        
            sid = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero.transform;
            toSidDistance = Vector3.Distance(sid.position, transform.position);
            // For example, maxDistance 5, a hero 8 away and modiRadius 1 give radius 6.
            toSidDistance = toSidDistance < maxDistance ? toSidDistance : maxDistance;
            my2Dlight.LightRadius = toSidDistance + modiRadius;
        }
    }
}
