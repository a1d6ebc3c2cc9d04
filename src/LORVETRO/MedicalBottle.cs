/*
 * Throws a bottle that heals the roles near its landing point at fixed intervals. Init starts
 * ThrowProp's arc at half scale and sets Explode as the finish callback. Explode shows the
 * explosion effect, heals for the skill's attack duration, then hides both the effect and the
 * bottle.
 */
using Stars;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO {
    public class MedicalBottle : ThrowProp {
        private EnemySkill enemySkill;

        public void Init(Vector3 targetPos, EnemySkill enemySkill) {
            this.enemySkill = enemySkill;
            Throw(targetPos, 0.5f);

            // Setting the callback after Throw still works because IEThrow waits 0.1 s before it
            // can read callBack.
            callBack = delegate () {
                StartCoroutine(Explode());
            };
        }

        IEnumerator Explode() {
            Vector3 bottlePos = transform.position;
            GameObject explodeGo = GoCacheService.Instance.ExplodeMedicalBottle;
            explodeGo.SetActive(true);
            explodeGo.transform.position = bottlePos;
            // The bottle is shrunk rather than deactivated because the healing coroutine runs on
            // this object.
            this.transform.localScale = Vector3.zero;
            yield return TimerService.Instance.WaitWithTimeStop(0.2f);

            float timeCount = 0;
            float waitInterval = enemySkill.cycleInterval;
            // Ticks count only while time is not stopped. For example, a duration of 2 and an
            // interval of 0.5 give heals at 0, 0.5, 1, 1.5 and 2, which is five in all.
            while (timeCount <= enemySkill.attackDuration) {
                if (!FTConfig.stopTimeFlag) {
                    List<RoleCharacter> hitList = FTGraphic.GetRolesInOval(bottlePos, 3.2f, 1.2f, "Player", "Enemy");
                    if (hitList.Count > 0) {
                        foreach (RoleCharacter hitChar in hitList) {
                            int addHpVal = enemySkill.hpIncrease;
                            if (FTHelper.IsEnemy(hitChar.CharacterId)) {
                                addHpVal *= 10;
                            }
                            hitChar.AddHP(addHpVal);
                        }
                    }
                    timeCount += waitInterval;
                }
                yield return TimerService.Instance.WaitWithTimeStop(waitInterval);
            }

            explodeGo.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }
}
