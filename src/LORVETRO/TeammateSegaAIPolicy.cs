using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// Combat AI for a Sega teammate. Target handling matches the MiSiTe policy: find the nearest
    /// enemy, or drop an invalid one and wait a tick. It never checks distance: while it holds a
    /// target it fights once the attack interval has run out, then resets the interval, and
    /// otherwise sets 跑位 on every tick. Nothing runs while the character is static or in
    /// EAIState.虚弱.
    /// </summary>
    public class TeammateSegaAIPolicy : AIPolicy
    {
        private TeammateSega sega;

        public TeammateSegaAIPolicy(RoleCharacter character)
            : base(character)
        {
            this.sega = (TeammateSega)character;
            PlayerConfigItem configItem = FTConfig.GetPlayerConfigItem((int)this.sega.BodyPlayerId);
            this.aiSetting = configItem.aiSetting;
            this.attackRange = aiSetting.attackDistance;
        }

        protected override void ThinkFunction()
        {
            if (this.CheckStatic()) return;

            if (this.sega.aiState == EAIState.虚弱) return;

            //检查攻击目标
            if (this.sega.ATKTarget == null)
            {
                //若没有攻击目标，在范围内寻找离自己最近的敌人
                Enemy enemy = Stars.SingletonMonoBehaviour<EnemyService>.Instance.GetNearestEnemy(this.sega.transform);
                if (enemy) this.sega.ChangeATKTarget(enemy);
            }
            else
            {
                if (!this.sega.ATKTarget ||
                    !Stars.SingletonMonoBehaviour<EnemyService>.Instance.CheckEnemyEffective(this.sega.ATKTarget))
                {
                    this.sega.ChangeATKTarget(null);
                    return;
                }
            }

            if (this.sega.ATKTarget != null)
            {
                // For example, with 0.3 left and a timeBar of 0.5, the interval falls to -0.2 and
                // a fight starts on this tick.
                this.attackInterval -= timeBar;

                if (attackInterval <= 0)
                {
                    this.sega.SetAI(EAIState.战斗);
                    this.SetAttackInterval();
                    return;
                }
                else this.sega.SetAI(EAIState.跑位);

            }
        }
    }
}
