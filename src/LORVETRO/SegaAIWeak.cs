/*
 * Handles a weakened Sega. OnStart plays 受击, and once timeCount passes the configured stayTime,
 * MyUpdate tops HP up to a table-defined fraction of max, returns the role to idle and switches
 * its AI to 静止.
 */
using UnityEngine;
namespace LORVETRO
{
    public class SegaAIWeak : AIWeak
    {
        private float timeBreak;
        private float hpReturnRate;
        TeammateSega sega;
        public SegaAIWeak(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            sega = (TeammateSega)roleCharacter;
            timeBreak = sega.aiPolicy.aiSetting.stayTime;
            hpReturnRate = Stars.SingletonMonoBehaviour<TableService>.Instance.GetSegaHpReturnRate();
        }

        public override void OnStart()
        {
            base.OnStart();
            sega.SetSequentState(ERoleState.受击);
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            if (timeCount > timeBreak)
            {
                // The heal only covers the gap to the fraction. For example, max 200 at rate 0.3
                // targets 60: HP 45 gets 15 added, while HP 70 gets nothing.
                var addHp = aiRole.GetMaxHp() * hpReturnRate - sega.info.attr.HP;
                if (addHp > 0)
                {
                    sega.AddHP(Mathf.RoundToInt(addHp), sega, true);
                }
                sega.StartIdle(EDirection.None);
                sega.SetAI(EAIState.静止);
            }
        }
    }
}
