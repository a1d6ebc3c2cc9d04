/*
 * Companion AI base for ShiLing characters, configured from the player config of its body. While
 * joined with the hero, it falls back to 跟随 when idle without a target and stops all updates once
 * the hero is 死透. While separated, it hunts the nearest enemy. Each step validates the target,
 * hands valid ones to ThinkStyle and, when joined, may rescue a stunned hero.
 */
using UnityEngine;

namespace LORVETRO {
    public class ShiLingAIPolicy : AIPolicy {
        protected ShiLing shiLing;
        private float timeSlap;

        public ShiLingAIPolicy(RoleCharacter character) : base(character) {
            shiLing = (ShiLing)character;
            var conf = FTConfig.GetPlayerConfigItem((int)shiLing.BodyPlayerId);
            aiSetting = conf.aiSetting;
            attackRange = aiSetting.attackDistance;
        }

        public override void Update() {
            if (!shiLing.isSeparation) {
                if (shiLing.aiState != EAIState.跟随 && shiLing.aiState != EAIState.探索) {
                    if (shiLing.ATKTarget == null && shiLing.IsFree()) {
                        shiLing.SetAI(EAIState.跟随);
                    }
                }
                Hero hero = PlayerService.Instance.Hero;
                // Returning here skips base.Update, so neither the behaviour nor decisions run.
                if (hero != null && hero.sequentState == ERoleState.死透) {
                    return;
                }
            }
            base.Update();
        }

        protected override void ThinkFunction() {
            if (CheckStatic()) {
                return;
            }
            if (shiLing.ATKTarget != null) {
                // The implicit bool check also catches a destroyed Unity object.
                if (!shiLing.ATKTarget || !EnemyService.Instance.CheckEnemyEffective(shiLing.ATKTarget)) {
                    shiLing.ChangeATKTarget(null, true, true);
                    // Returning skips the stun check for this step.
                    return;
                }
                ThinkStyle();
            }
            else {
                if (shiLing.isSeparation) {
                    Enemy nearestEnemy = EnemyService.Instance.GetNearestEnemy(shiLing.transform);
                    if (nearestEnemy) {
                        shiLing.ChangeATKTarget(nearestEnemy, true, true);
                    }
                }
            }

            if (!shiLing.isSeparation) {
                Hero hero = PlayerService.Instance.Hero;
                // Fires at most once per 10 seconds. timeSlap starts at 0, so it cannot fire
                // within the first 10 seconds of game time.
                if (hero != null &&
                    hero.sequentState == ERoleState.眩晕 &&
                    shiLing.IsMovable() && shiLing.IsAttackable() &&
                    Time.time - timeSlap > 10) {
                    // The target point is 0.8 to the left of the hero and 0.05 below.
                    Vector3 v = hero.transform.position + new Vector3(-0.8f, -0.05f, 0);
                    shiLing.SetSequentState(ERoleState.死透, ERoleState.抓命, v);
                    timeSlap = Time.time;
                }
            }
        }

        protected override void SidClimbStairs() {
            base.SidClimbStairs();
            shiLing.SetAI(EAIState.静止);
        }

        protected virtual void ThinkStyle() {

        }
    }
}
