/*
 * Scales a fire-gun particle effect with one factor, angleRate. The factor multiplies the shape
 * cone angle and the first burst count of four particle systems: this object's own system plus the
 * children "Slash Opposite", "Sparks" and "Sparks Opposite". Init caches their shape and emission
 * modules. Adjust runs Init if it has not run yet and then writes the scaled values. OnEnable
 * calls Adjust with no argument so the current angleRate is applied again, and [ExecuteAlways]
 * makes these callbacks run in the editor too.
 */
using UnityEngine;
namespace LORVETRO
{
    [ExecuteAlways]
    public class FireGunAdjust : MonoBehaviour
    {
        /// <summary>
        /// Base values at angleRate 1: the slash pair gets a 12° cone and a burst of 4, and the
        /// sparks pair gets 20° and 10.
        /// </summary>
        private float fixedangle1 = 12;
        private float fixedangle2 = 20;
        private float burstCount1 = 4;
        private float burstCount2 = 10;
        [Range(0, 5)]public float angleRate = 1;

        /// <summary>
        /// These modules are struct handles onto their particle systems, so setting a property on a
        /// cached copy still changes the system.
        /// </summary>
        ParticleSystem.ShapeModule effectpssm;
        ParticleSystem.ShapeModule slashOppositepssm;
        ParticleSystem.ShapeModule sparkspssm;
        ParticleSystem.ShapeModule sparksOppositepssm;
        ParticleSystem.EmissionModule effectpsem;
        ParticleSystem.EmissionModule slashOppositepsem;
        ParticleSystem.EmissionModule sparkspsem;
        ParticleSystem.EmissionModule sparksOppositepsem;

        bool isInit = false;
        void Init()
        {
            ParticleSystem ps1 = this.gameObject.GetComponent<ParticleSystem>();
            ParticleSystem ps2 = FTHelper.FindChildNode(this.gameObject, "Slash Opposite").GetComponent<ParticleSystem>();
            ParticleSystem ps3 = FTHelper.FindChildNode(this.gameObject, "Sparks").GetComponent<ParticleSystem>();
            ParticleSystem ps4 = FTHelper.FindChildNode(this.gameObject, "Sparks Opposite").GetComponent<ParticleSystem>();

            effectpssm = ps1.shape;
            slashOppositepssm = ps2.shape;
            sparkspssm = ps3.shape;
            sparksOppositepssm = ps4.shape;

            effectpsem = ps1.emission;
            slashOppositepsem = ps2.emission;
            sparkspsem = ps3.emission;
            sparksOppositepsem = ps4.emission;

            isInit = true;
        }
        private void Start()
        {
            Init();
        }
        void Update()
        {
        }

        /// <summary>
        /// Only a positive argument replaces angleRate; the default -1, or 0, keeps the current
        /// value. With angleRate 1.5 the angles become 18 and 30 and the bursts (int)6 and (int)15.
        /// With 0.3 the slash burst truncates from 1.2 to 1.
        /// </summary>
        public void Adjust(float newAngleRate = -1)
        {
            if (newAngleRate > 0)
            {
                angleRate = newAngleRate;
            }

            // OnEnable runs before Start, so the first Adjust call arrives before Start's Init.
            // This lazy Init keeps the cached modules from being empty at that point.
            if (!isInit)
                Init();

            effectpssm.angle = fixedangle1 * angleRate;
            slashOppositepssm.angle = fixedangle1 * angleRate;
            sparkspssm.angle = fixedangle2 * angleRate;
            sparksOppositepssm.angle = fixedangle2 * angleRate;

            // Each call replaces burst index 0 with a burst that fires at time 0 with the
            // truncated count.
            effectpsem.SetBurst(0, new ParticleSystem.Burst(0, (int)(burstCount1 * angleRate)));
            slashOppositepsem.SetBurst(0, new ParticleSystem.Burst(0, (int)(burstCount1 * angleRate)));
            sparkspsem.SetBurst(0, new ParticleSystem.Burst(0, (int)(burstCount2 * angleRate)));
            sparksOppositepsem.SetBurst(0, new ParticleSystem.Burst(0, (int)(burstCount2 * angleRate)));
        }

        private void OnEnable()
        {
            Adjust();
        }
    }
}
