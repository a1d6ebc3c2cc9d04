/*
 * Guard field spawned by Sid. Init sets its range from the attack data, scaled by the strengthen
 * equipment, and starts a coroutine. For attackData.liveTime seconds of unstopped time, each frame
 * rescans players and enemies inside the oval. Players get a buff carrying the equipment's attack
 * and defence additions, and enemies get a different buff. IsRoleInRange answers from the latest
 * scan.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace LORVETRO
{
    public class ShouHuZhiShi : MonoBehaviour
    {
        Sid sid;
        PlayerPhysics attackData;
        List<RoleCharacter> hitTargetList;
        float hitRange;

        public void Init(PlayerPhysics attackData, Sid sid)
        {
            this.attackData = attackData;
            this.sid = sid;
            // Cleared so that IsRoleInRange returns false until the first scan fills the list.
            hitTargetList = null;
            Equip strengthen = sid.GetStrengthenRefit();
            // Example: with HitRangeRate 0.5 and a base range of 4, the range is 6 and the scale
            // is 6/3 = 2.
            hitRange = (1 + strengthen.HitRangeRate) * attackData.hitRange;//触发范围
            transform.localScale = Vector3.one * hitRange / 3f;
            StartCoroutine(IEAction());
        }

        public bool IsRoleInRange(RoleCharacter target)
        {
            if (hitTargetList == null)
            {
                return false;
            }
            return hitTargetList.Contains(target);
        }

        protected IEnumerator IEAction()
        {
            Equip strengthen = sid.GetStrengthenRefit();
            float attackBuff = strengthen.AtkBuffAddition;
            float defBuff = strengthen.DefAddition;
            float timeCount = 0;
            float timeMax = attackData.liveTime;
            // The timer only advances when time is not stopped, so a time stop lengthens the
            // field's life.
            while (timeCount <= timeMax)
            {
                if (!FTConfig.stopTimeFlag)
                {
                    timeCount += Time.deltaTime;
                    // The list is replaced every frame, so IsRoleInRange reflects only the latest
                    // scan.
                    hitTargetList = FTGraphic.GetRolesInOval(transform.position, hitRange, ETagName.Player.ToString(), ETagName.Enemy.ToString());
                    if (hitTargetList.Count > 0)
                    {
                        foreach (RoleCharacter role in hitTargetList)
                        {
                            if (FTHelper.IsPlayer(role.CharacterId))
                            {
                                ((Player)role).AddBuff(EBuff.气动热力强化, sid, 1, attackBuff, defBuff, this);
                            }
                            else if (FTHelper.IsEnemy(role.CharacterId))
                            {
                                ((Enemy)role).AddBuff(EBuff.气动破血, sid, 1, 0, 0, this);
                            }
                        }
                    }
                }
                yield return null;
            }
            gameObject.SetActive(false);
        }

    }
}
