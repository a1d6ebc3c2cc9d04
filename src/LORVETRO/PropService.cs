/*
 * Keeps registered PropCharacter objects in one list, filters it for dolls with CharacterId 3502
 * that have not exploded, and forwards time stop to every prop. PlayerService draws on the active
 * dolls for random targeting and calls TimeStop along with the players.
 */
using Stars;
using System.Collections.Generic;
using UnityEngine;
using System;
namespace LORVETRO
{
    public class PropService : SingletonMonoBehaviour<PropService>
    {
        public List<PropCharacter> propList = new List<PropCharacter>();

        public void Resetting()
        {
            propList.Clear();
        }

        //获取最快激活的人偶
        public Doll GetEarlestDoll()
        {
            // Picks the unexploded doll with the largest activeTimeCount. Starting at 0 with a
            // strict > means a doll at 0 is never returned and ties keep the first; for example,
            // counts 1.2, 3.5, 3.5 give the second.
            Doll earliestActiveDoll = null;
            float maxActiveTime = 0.0f;
            for (int i = 0; i < propList.Count; i++)
            {
                if (propList[i].CharacterId == 3502)
                {
                    Doll doll = (Doll)propList[i];
                    if (!doll.explodeFlag && doll.activeTimeCount > maxActiveTime)
                    {
                        earliestActiveDoll = doll;
                        maxActiveTime = doll.activeTimeCount;
                    }
                }
            }
            return earliestActiveDoll;
        }

        public List<Doll> GetActiveDollList()
        {
            List<Doll> dollList = new List<Doll>();
            for (int i = 0; i < propList.Count; i++)
            {
                if (propList[i].CharacterId == 3502)
                {
                    Doll doll = (Doll)propList[i];
                    if (!doll.explodeFlag)
                    {
                        dollList.Add(doll);
                    }
                }
            }
            return dollList;
        }

        public void AddProp(PropCharacter prop)
        {
            // Adds without a duplicate check; RemoveProp's Remove drops only the first occurrence.
            propList.Add(prop);
        }

        public void RemoveProp(PropCharacter prop)
        {
            if (propList.Contains(prop))
            {
                propList.Remove(prop);
            }
        }

        //角色时停
        public void TimeStop(bool IsTimeStop)
        {
            for (int i = 0; i < propList.Count; i++)
            {
                propList[i].TimeStop(IsTimeStop);
            }
        }
    }
}
