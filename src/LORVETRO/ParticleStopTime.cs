/*
 * Pauses every child particle system while FTConfig.stopTimeFlag is raised and plays them again
 * once it clears.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ParticleStopTime : MonoBehaviour
    {
        ParticleSystem[] pars;

        private void Awake()
        {
            pars = GetComponentsInChildren<ParticleSystem>();
        }

        private void Update()
        {
            foreach (ParticleSystem ps in pars)
            {
                // Checks are made per system and per frame, so only systems whose state differs
                // are touched.
                if (FTConfig.stopTimeFlag)
                { //时间暂停
                    if (!ps.isPaused)
                    {
                        ps.Pause();
                    }
                }
                else
                {
                    if (ps.isPaused)
                    {
                        ps.Play();
                    }
                }
            }
        }
    }
}
