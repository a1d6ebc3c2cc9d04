/*
 * Damages all players every 0.1 seconds while a map is valid and time runs, and triggers a
 * dialogue condition when it starts.
 */
using UnityEngine;

namespace LORVETRO
{
    public class SwampGas : MonoBehaviour
    {

        float attackInterval = 0.1f;

        float timeCount;

        int gasHarm;

        void Start()
        {
            // Converts the table value to damage per tick. Example: 50 at a 0.1 interval gives 5.
            gasHarm = Mathf.RoundToInt(Stars.SingletonMonoBehaviour<TableService>.Instance.GetSwampGasHarm() * attackInterval);
            GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.托莉感知沼泽毒气);
        }

        void Update()
        {
            if (!MapMgr.MapIsValid || FTConfig.stopTimeFlag)
            {
                return;
            }
            timeCount -= Time.deltaTime;
            if (timeCount <= 0)
            {
                timeCount = attackInterval;
                foreach (Player player in Stars.SingletonMonoBehaviour<PlayerService>.Instance.GetAllPlayer())
                {
                    // Players whose HP is at or below the tick damage are skipped.
                    if (player.info.attr.HP > gasHarm)
                    {
                        player.DirectHarm(gasHarm, null);
                    }
                }
            }
        }
    }
}
