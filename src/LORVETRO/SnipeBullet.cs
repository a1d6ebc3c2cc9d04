/*
 * Moves a bullet in three legs and then applies damage. Init places the bullet above the attacker,
 * turns it to the attacker's facing, colours its trail by crit and starts IEShooting. The
 * coroutine flies des1 forward, then des2 at a random angle, then straight to posEnd. It then
 * calls AttackHarm on hitList and plays the hit effects and marks. If the hero's equipment has
 * attackAgainBuff, it chains five more hops toward nearby enemies before deactivating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO {
    public class SnipeBullet : MonoBehaviour {
        public float speed = 1;
        /// <summary>
        /// des1 and des2 are the lengths of the first two flight legs.
        /// </summary>
        public float des1 = 1.8f;
        public float des2 = 0.8f;
        public RoleCharacter attacker;
        public List<Character> hitList;
        public AttackParam attackParam;
        private bool isCrit;
        private Vector3 posEnd;
        private Transform sprite;

        public void Init(Vector3 _posEnd, RoleCharacter _attacker, List<Character> _hitList, AttackParam _attackParam) {
            attacker = _attacker;
            posEnd = _posEnd;
            hitList = _hitList;
            attackParam = _attackParam;
            // A critRate of 1 or more selects the critical trail colours, the critical hit effect
            // and a stronger shake. A null attackParam counts as non-critical.
            isCrit = attackParam != null && attackParam.critRate >= 1;

            Vector3 posStart = attacker.transform.position + Vector3.up * 0.65f;
            transform.position = posStart;
            sprite = FTHelper.FindChildNode(gameObject, "sprite");
            // Every leg moves along the local right axis, so this rotation sets the first leg's
            // direction.
            transform.localEulerAngles = new Vector3(0, 0, attacker.GetDirectionAngle());
            gameObject.SetActive(true);
            TrailRenderer trail = gameObject.GetComponent<TrailRenderer>();
            // Clear drops trail points recorded before this flight, including any left by the jump
            // to posStart.
            trail.Clear();
            if (isCrit) {
                trail.startColor = new Color(0.96f, 0.25f, 0, 1);
                trail.endColor = new Color(1, 0, 0, 1);
            } else {
                trail.startColor = new Color(0.87f, 0.83f, 0.37f, 1);
                trail.endColor = new Color(0.82f, 0.82f, 0.1f, 1);
            }

            StartCoroutine(IEShooting());
        }

        IEnumerator IEShooting() {
            float offsetrate = 1;

            // The frame time is sampled once and drives every leg's step count and wait. For
            // example, speed 1, des1 1.8 and timestep 0.02 give yuqizhenshu 90 steps of 0.02
            // units, about 1.8 s.
            float timestep = Time.deltaTime;
            int yuqizhenshu = (int)(des1 / speed / timestep / offsetrate);
            Vector3 step = Vector3.right * des1 / yuqizhenshu;
            for (int i = 0; i < yuqizhenshu; ++i) {
                transform.Translate(step);
                yield return TimerService.Instance.WaitWithTimeStop(timestep);
            }

            // Turns the sprite child toward the camera, then gives the second leg a random angle
            // between -120 and 120 degrees.
            sprite.LookAt(Camera.main.transform.position);
            transform.localEulerAngles = new Vector3(0, 0, Random.Range(-120f, 120f));

            yuqizhenshu = (int)(des2 / speed / timestep / offsetrate);
            step = Vector3.right * des2 / yuqizhenshu;
            for (int i = 0; i < yuqizhenshu; ++i) {
                transform.Translate(step);
                yield return TimerService.Instance.WaitWithTimeStop(timestep);
            }

            // Truncating the step count only lengthens each step, so yuqizhenshu steps still add
            // up to the full distance to posEnd.
            Vector3 posNorm = (posEnd - transform.position).normalized;
            transform.right = posNorm;

            float distance = (posEnd - transform.position).magnitude;
            yuqizhenshu = (int)(distance / speed / timestep / offsetrate);
            step = Vector3.right * distance / yuqizhenshu;
            for (int i = 0; i < yuqizhenshu; ++i) {
                transform.Translate(step);
                yield return TimerService.Instance.WaitWithTimeStop(timestep);
            }

            attacker.AttackHarm(hitList, attackParam);
            GameObject go = isCrit ? GoCacheService.Instance.BeAttackByJuJiCRIT : GoCacheService.Instance.BeAttackByJuJi;
            go.transform.position = posEnd;
            go.SetActive(true);

            bool hasEnemy = false;
            // Sets the shake along the attacker-to-target direction: 0.5 on a crit, 0.2 otherwise.
            float vibrateRange = isCrit ? 0.5f : 0.2f;
            // Only enemies in hitList shake the screen and can receive the mark buff. Other
            // characters only take the damage above.
            foreach (Character character in hitList) {
                if (FTHelper.IsEnemy(character.CharacterId)) {
                    hasEnemy = true;
                    Vector3 dir = (character.transform.position - attacker.transform.position).normalized;
                    ((Enemy)character).VibrateScreen(dir * vibrateRange);
                    //加减速buff
                    if (attackParam.tagAttackBuff > 0) {
                        ((Enemy)character).AddBuff(EBuff.狙击标记, attacker, 1, 0f, -attackParam.tagAttackBuff);
                    }
                }
            }
            if (hasEnemy) {
                PlayerService.Instance.ToriDefaultATKTarget();
            }

            // Chaining needs a hit, EnemyService reporting enemies, and the hero's strengthen
            // refit equipment with attackAgainBuff above zero.
            if (hitList.Count > 0 && EnemyService.Instance.HasEnemy) {
                Player hero = PlayerService.Instance.Hero;
                ShiLing shiLing = PlayerService.Instance.ShiLing;
                Equip equip = hero.GetStrengthenRefit();
                float equipAgain = equip == null ? 0 : equip.attackAgainBuff;
                if (equipAgain > 0) {
                    //连锁5次
                    int count = 5;
                    // Each hop searches from the previous target, or from lastPos when that target
                    // is null.
                    Character lastReAttackTarget = hitList[0];
                    Vector3 lastPos = posEnd;
                    for (int i = 0; i < count; ++i) {
                        Enemy enemyNear = null;
                        if (lastReAttackTarget != null) {
                            enemyNear = EnemyService.Instance.GetNearestEnemy(lastReAttackTarget.transform);
                        } else {
                            enemyNear = EnemyService.Instance.GetNearestEnemy(lastPos);
                        }

                        // If no enemy is found, the bullet flies toward ShiLing if present,
                        // otherwise the hero, and deals no damage on that hop. The loop still runs
                        // all five iterations.
                        if (enemyNear == null) {
                            if (shiLing) {
                                lastReAttackTarget = shiLing;
                            } else {
                                lastReAttackTarget = hero;
                            }
                        } else {
                            // From the second iteration on, each found enemy halves attackBuff
                            // before its hit, giving hop buffs of 1, 0.5, 0.25 and so on.
                            if (i != 0) {
                                attackParam.attackBuff = attackParam.attackBuff * 0.5f;
                            }
                            lastReAttackTarget = enemyNear;
                        }

                        // The chosen target's centre becomes this hop's destination.
                        lastPos = lastReAttackTarget.GetCenterPos();
                        Vector3 nextPos = lastPos;
                        posNorm = (nextPos - transform.position).normalized;
                        transform.right = posNorm;

                        distance = (nextPos - transform.position).magnitude;
                        yuqizhenshu = (int)(distance / speed / timestep / offsetrate);
                        step = Vector3.right * distance / yuqizhenshu;
                        for (int j = 0; j < yuqizhenshu; ++j) {
                            transform.Translate(step);
                            yield return TimerService.Instance.WaitWithTimeStop(timestep);
                        }

                        if (enemyNear != null) {
                            // Each chained hit damages only the enemy reached, using the current
                            // attackParam.
                            attacker.AttackHarm(new List<Character>() { enemyNear }, attackParam);
                            Vector3 dir = (enemyNear.transform.position - attacker.transform.position).normalized;
                            enemyNear.VibrateScreen(dir * vibrateRange);
                            go = isCrit ? GoCacheService.Instance.BeAttackByJuJiCRIT : GoCacheService.Instance.BeAttackByJuJi;
                            go.transform.position = nextPos;
                            go.SetActive(true);
                            //加减速buff
                            if (attackParam.tagAttackBuff > 0) {
                                enemyNear.AddBuff(EBuff.狙击标记, attacker, 1, 0f, -attackParam.tagAttackBuff);
                            }
                        }

                        PlayerService.Instance.ToriDefaultATKTarget();
                    }
                }
            }

            gameObject.SetActive(false);
        }
    }
}
