/*
 * A pot projectile that flies in a straight line to a target point at a fixed speed. Any player it
 * touches is put into a timed state for the given duration.
 */
namespace LORVETRO
{
    using Stars;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class EnemyWinePot : PropAttack
    {
        Vector3 targetPos = Vector3.zero;
        float harmTime;

        public void Init(Vector3 targetPos, float harmTime)
        {
            this.targetPos = targetPos;
            this.harmTime = harmTime;
            StartCoroutine(IEFly());
        }

        public override void DifferentCamp(Character character)
        {
            // Only player characters are affected; harmTime is passed as the state's duration.
            if (FTHelper.IsPlayer(character.CharacterId))
            {
                ((RoleCharacter)character).SetSequentState(ERoleState.眩晕, harmTime);
            }
        }

        IEnumerator IEFly()
        {
            float timeCount = 0f;
            float speed = 18f;

            // Flight time is distance over speed, e.g. 9 units at 18 gives 0.5 s. Velocity is the
            // offset divided by that time, and movement pauses during time stop.
            float dropTime = Vector3.Distance(this.targetPos, this.transform.position) / speed;
            Vector3 moveSpeed = (this.targetPos - this.transform.position) / dropTime;
            while (timeCount <= dropTime)
            {
                yield return null;
                if (FTConfig.stopTimeFlag == false)
                {
                    timeCount += Time.deltaTime;
                    transform.position += moveSpeed * Time.deltaTime;
                }
            }
            this.gameObject.SetActive(false);
        }
    }
}
