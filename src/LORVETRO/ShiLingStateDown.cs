/*
 * Holds the character knocked down. On start it offsets the head, makes the character invincible,
 * clears its attack target, notifies the UI and hides the shadow. A 萌布朗 buff lifts HP to the
 * buff's rate. After a table-set time, HP is raised to the return rate if it is lower, and the
 * character goes to rest with auto-idle on rest end. OnStop undoes the head offset, invincibility
 * and shadow.
 */
using UnityEngine;
namespace LORVETRO
{
    public class ShiLingStateDown : StateSequent
    {
        private ShiLing shiLing;
        private float intoRestTime;
        /// <summary>
        /// Read from the table once, in the constructor.
        /// </summary>
        private float returnHpRate;
        public ShiLingStateDown(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            shiLing = (ShiLing)character;
            returnHpRate = Stars.SingletonMonoBehaviour<TableService>.Instance.GetToriDownHpReturnRate();
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateShiLing)this.currentState).ToString();
        }

        public override void OnStart()
        {
            base.OnStart();
            // Unlike the HP rate, this is reread on every start.
            intoRestTime = Stars.SingletonMonoBehaviour<TableService>.Instance.GetToriDownToRestTime();
            shiLing.OffsetHead(new Vector3(1, -0.5f, 0));
            shiLing.SetInvincible(true);
            shiLing.SetAttackTarget(null);

            Stars.Game.Get().SendNotification(StarNotificationName.CV_SHILING_STATE, EToriState.倒地);
            BuffInfo buff = shiLing.info.GetBuff(EBuff.萌布朗);
            if (buff != null)
            {
                float hpRate = buff.table.hpRate;
                // Only HP below the rate is raised. With a rate of 0.3, max HP 100 and HP 10, 20
                // HP is added.
                if (shiLing.GetHpRate() < hpRate)
                {
                    int addHpNum = Mathf.RoundToInt(shiLing.GetMaxHp() * hpRate) - shiLing.info.attr.HP;
                    shiLing.AddHP(addHpNum, shiLing);
                }
            }
            shiLing.DisplayShadow(false);
            ShowDustDown();
        }

        public override void OnStop()
        {
            base.OnStop();
            shiLing.OffsetHead(Vector3.zero);
            shiLing.SetInvincible(false);
            shiLing.DisplayShadow(true);
        }

        /// <summary>
        /// After the fall motion the sequence moves on to the looping down-idle motion.
        /// </summary>
        public override void NextState()
        {
            shiLing.PlayMotion(EMotion.倒地闲置);
        }

        public override void OnMotion()
        {
            shiLing.PlayMotion(EMotion.倒地);
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            if (timeCount > intoRestTime)
            {
                // Cleared so the rest handling fires once per interval.
                timeCount = 0;
                if (shiLing.GetHpRate() < returnHpRate)
                {
                    int addHpNum = Mathf.RoundToInt(shiLing.GetMaxHp() * returnHpRate) - shiLing.info.attr.HP;
                    shiLing.AddHP(addHpNum, shiLing);
                }

                // The flag is set before HandleRest so the rest ends in Idle.
                shiLing.autoIdleOnRestEnd = true;
                shiLing.HandleRest();
            }
        }
    }
}
