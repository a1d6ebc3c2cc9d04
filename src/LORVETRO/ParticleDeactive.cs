/*
 * Switches this object off once every child particle system has stopped. With stopWhenTimeStop
 * set, it also pauses the systems while FTConfig.stopTimeFlag is raised and resumes them when it
 * clears.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ParticleDeactive : MonoBehaviour
    {
        public bool stopWhenTimeStop;
        ParticleSystem[] pars;

        private void Awake()
        {
            pars = GetComponentsInChildren<ParticleSystem>();
        }

        private void Update()
        {
            bool flag = true;
            foreach (ParticleSystem ps in pars)
            {
                // Without stopWhenTimeStop, the loop stops at the first running system. With it,
                // the loop keeps going so that every system gets the pause or resume step.
                if (!ps.isStopped)
                {
                    flag = false;
                    if (!stopWhenTimeStop)
                    {
                        break;
                    }
                }
                if (stopWhenTimeStop)
                {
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
            // Also true when there are no child systems at all, so such an object turns off on its
            // first Update.
            if (flag)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
