/*
 * Short-lived gas cloud started by Init. Every 0.1 seconds of unstopped time it finds players
 * within an oval of hitRange and gives the gas debuff, tied to the releasing enemy, to any who
 * lack it. It switches itself off once its lifetime runs out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class PoisonGas : MonoBehaviour
    {
        float attackInterval = 0.1f;
        float timeCount;
        float hitRange;
        float lifeTime;
        Enemy releaser;

        /// <summary>
        /// lifeTime is in seconds; the object is activated here, so calling Init starts the cloud.
        /// </summary>
        public void Init(float lifeTime, float hitRange, Enemy releaser)
        {
            this.hitRange = hitRange;
            this.lifeTime = lifeTime;
            this.releaser = releaser;
            gameObject.SetActive(true);
        }

        private void Update()
        {
            // Expiry is checked before the time-stop check, but lifetime only drops while time
            // runs, so a time stop lengthens the cloud's life.
            if (lifeTime < 0)
            {
                gameObject.SetActive(false);
                return;
            }
            if (FTConfig.stopTimeFlag)
            {
                return;
            }
            lifeTime -= Time.deltaTime;
            timeCount -= Time.deltaTime;
            // timeCount starts at 0, so the first scan happens on the first running frame.
            if (timeCount <= 0)
            {
                timeCount = attackInterval;
                List<RoleCharacter> list = FTGraphic.GetRolesInOval(transform.position, hitRange, ETagName.Player.ToString());
                if (list.Count > 0)
                {
                    // Each entry is cast to Player, and a player who already has the buff is
                    // skipped, so it is not stacked.
                    foreach (Player item in list)
                    {
                        if (!item.info.HasBuff(EBuff.毒雾))
                        {
                            item.AddBuff(EBuff.毒雾, releaser, 1);
                        }
                    }
                }
            }
        }
    }
}
