/*
 * Scales two child particle effects to a travel distance whenever the object is enabled; Init only
 * stores the distance, so it must be called before enabling.
 */
using UnityEngine;

namespace LORVETRO
{
    public class FeiniaoNeed : MonoBehaviour
    {
        ParticleSystem shootparticleSystem;
        ParticleSystem blinkparticleSystem;
        ParticleSystem.MainModule shootmain;
        ParticleSystem.MainModule blinkmain;

        [Range(0, 1000)]public float buchang = 0.78f;
        float moveDistance = 10;
        private void OnEnable()
        {
            // The children are looked up only on the first enable.
            if (shootparticleSystem== null)
            {
                shootparticleSystem = FTHelper.FindChildNode(gameObject,"运动").GetComponent<ParticleSystem>();
                shootmain = shootparticleSystem.main;
                blinkparticleSystem = FTHelper.FindChildNode(gameObject, "一闪").GetComponent<ParticleSystem>();
                blinkmain = blinkparticleSystem.main;
            }
            // With the default distance 10, lifetime becomes 0.28 and the blink start height
            // 22.22.
            shootmain.startLifetime = moveDistance * 0.028f;
      
            blinkmain.startSizeY = moveDistance*2.222f;
        }
        public void Init(float distance)
        {
            moveDistance = distance;
        }
    }

}
