using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// Combat AI for a MiSiTe teammate. The constructor loads aiSetting from the player config for
    /// BodyPlayerId and takes attackRange from it. Each think tick it picks the nearest enemy when
    /// it has none, drops a target that is destroyed or no longer effective, and counts the attack
    /// interval down. Within dashDistance it either fights, choosing the second phase after an
    /// unconfirmed 技能1 or 技能2 and otherwise the first, or repositions while the interval runs.
    /// Farther away it approaches in attack mode.
    /// </summary>
    public class TeammateMiSiTeAIPolicy : AIPolicy
    {
        private TeammateMiSiTe miSiTe;

        public TeammateMiSiTeAIPolicy(RoleCharacter character)
            : base(character)
        {
            this.miSiTe = (TeammateMiSiTe)character;
            // Requires a config entry for the body's player id; the cast of BodyPlayerId to int is
            // its key.
            PlayerConfigItem configItem = FTConfig.GetPlayerConfigItem((int)this.miSiTe.BodyPlayerId);
            this.aiSetting = configItem.aiSetting;
            this.attackRange = aiSetting.attackDistance;
        }

        protected override void ThinkFunction()
        {
            if (this.CheckStatic()) return;

            //检查攻击目标
            if (this.miSiTe.ATKTarget == null)
            {
                //若没有攻击目标，在范围内寻找离自己最近的敌人
                Enemy enemy = Stars.SingletonMonoBehaviour<EnemyService>.Instance.GetNearestEnemy(this.miSiTe.transform);
                // A newly found target is used in the same tick, since there is no return here.
                if (enemy) this.miSiTe.ChangeATKTarget(enemy);
            }
            else
            {
                // The Unity truthiness check catches a destroyed target that is not yet a C# null.
                if (!this.miSiTe.ATKTarget ||
                    !Stars.SingletonMonoBehaviour<EnemyService>.Instance.CheckEnemyEffective(this.miSiTe.ATKTarget))
                {
                    this.miSiTe.ChangeATKTarget(null);
                    return;
                }
            }

            if (this.miSiTe.ATKTarget != null)
            {
                // The interval only counts down while a target exists.
                this.attackInterval -= timeBar;

                //如果与目标的距离，小于攻击在范围
                Vector3 targetPos = aiRole.GetTargetPos().Value;
                Vector3 nowPos = aiRole.transform.position;
                // The fight or reposition choice uses dashDistance, not attackRange.
                if (Vector3.Distance(targetPos, nowPos) <= this.aiSetting.dashDistance)
                {
                    //进入攻击状态
                    if (attackInterval <= 0)
                    {
                        bool hitPartSequent = false;
                        // For example, lastSkill 技能2 with lastHitFlag false leads to 第二阶段; with
                        // lastHitFlag true it falls back to 第一阶段.
                        if (!aiRole.lastHitFlag)
                        {
                            if (aiRole.lastSkill == ERoleState.技能1) hitPartSequent = true;
                            else if (aiRole.lastSkill == ERoleState.技能2) hitPartSequent = true;
                        }

                        if (hitPartSequent)
                        {
                            aiRole.SetAI(EAIState.战斗, EAttackPeriod.第二阶段);
                            this.SetAttackInterval();
                            return;
                        }
                        else
                        {
                            aiRole.SetAI(EAIState.战斗, EAttackPeriod.第一阶段);
                            this.SetAttackInterval();
                        }
                    }
                    else
                    {
                        aiRole.SetAI(EAIState.跑位);
                        return;
                    }
                }
                else
                {
                    // 靠近 is only entered once, so aiType is set on the switch and not reset every
                    // tick.
                    if (aiRole.aiState != EAIState.靠近)
                    {
                        aiRole.SetAI(EAIState.靠近);
                        ((AINear)aiRole.aiBehaviour).aiType = EAIPolicyType.攻击;
                    }
                }
            }
        }
    }
}
