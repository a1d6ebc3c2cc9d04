/*
 * Deactivates a prop attack once its own clock passes a set lifetime; the clock only advances
 * while global time stop is off, and subclasses get a per-frame hook for each of the two states.
 */
namespace LORVETRO
{
    using UnityEngine;

    public class AutoDestroyProp : PropAttack
    {
        /// <summary>
        /// Seconds before deactivation; zero or less means the prop never deactivates on its own.
        /// </summary>
        protected float liveTime;  // 时间结束自动销毁
        void Update()
        {
            if (this.liveTime > 0 && this.timeCount > liveTime)
            {
                OnDeactive();
            }

            if (!FTConfig.stopTimeFlag)
            {
                this.timeCount += Time.deltaTime;
                TimeStopOff();
            }
            else
            {
                TimeStopOn();
            }
        }

        protected virtual void OnDeactive()
        {
            gameObject.SetActive(false);
        }

        protected virtual void TimeStopOn()
        {
            
        }

        protected virtual void TimeStopOff()
        {

        }
    }

}
