/*
 * Runs a ground-spike trap. Characters tagged Player or Enemy that enter its trigger are tracked
 * in a list. While the trap is idle, any such contact starts a coroutine that plays the spike
 * animation and sound, waits 0.3 seconds, damages everyone still in the list, then waits a
 * table-driven interval before the trap can fire again. Init must run first, since it loads the
 * damage and interval values from TableService.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class GroundThornResource : ResourcePoint
    {
        /// <summary>
        /// When false, enter and stay events are ignored, so the trap neither tracks new characters
        /// nor fires; exits are still processed.
        /// </summary>
        public bool isUsable = true;
        public int harm;
        float timeInterval;
        public override void Init(MapResourcePoint resourcePointData, ResourceCharacter resourceCharacter)
        {
            base.Init(resourcePointData, resourceCharacter);
            timeInterval = Stars.SingletonMonoBehaviour<TableService>.Instance.GetGroundThornInterval();
            harm = Stars.SingletonMonoBehaviour<TableService>.Instance.GetGroundThornHarm();
        }
        /// <summary>
        /// Characters currently inside the trigger. Enter adds them, skipping null and duplicates;
        /// exit removes them. Harm reads the list at the moment of the strike.
        /// </summary>
        private List<RoleCharacter> roleCharacterList = new List<RoleCharacter>();

        /// <summary>
        /// 进入
        /// </summary>
        /// <param name="character"></param>
        void Enqueue(RoleCharacter character)
        {
            if (character != null && !roleCharacterList.Contains(character))
            {
                roleCharacterList.Add(character);
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="character"></param>
        void Dequeue(RoleCharacter character)
        {
            if (roleCharacterList.Contains(character))
            {
                roleCharacterList.Remove(character);
            }
        }


        public ETrapState trapState;
        /// <summary>
        /// The state flag blocks re-entry: the enter and stay handlers start this coroutine only
        /// while the state is 默认, so one cycle runs at a time. Example: with an interval of 2, a
        /// character standing still is hit once every 2.3 seconds.
        /// </summary>
        IEnumerator Flow()
        {
            trapState = ETrapState.触发;
            animator.SetTrigger("Trigger");
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(213u, 1f, false, EAudioType.音效);
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.3f);
            Harm();
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(timeInterval);

            trapState = ETrapState.默认;

        }
        void Harm()
        {
            for (int i = 0; i < roleCharacterList.Count; i++)
            {
                // Each character in the list gets its own BeAttackParam, with the owning resource
                // character as attacker and the table damage.
                BeAttackParam beAttackParam = new BeAttackParam(resourceCharacter, harm, 0f);
                roleCharacterList[i].BeATK(beAttackParam);
            }
        }

        void OnTriggerEnter2D(Collider2D collision)
        {
            if (!isUsable || FTConfig.stopTimeFlag) //角色和资源点分离，只是暂停到刷新布刺的时间逻辑,供布刺和范围索敌使用
            {
                return;
            }
            if (collision.CompareTag("Player") || collision.CompareTag("Enemy"))
            {
                RoleCharacter character = collision.GetComponentInParent<RoleCharacter>();
                Enqueue(character);
                if (trapState == ETrapState.默认)
                {
                    StartCoroutine(Flow());
                }
            }
        }

        void OnTriggerStay2D(Collider2D collision)
        {
            if (!isUsable || FTConfig.stopTimeFlag) //角色和资源点分离，只是暂停到刷新布刺的时间逻辑,供布刺和范围索敌使用
            {
                return;
            }
            if (collision.CompareTag("Player") || collision.CompareTag("Enemy"))
            {
                if (trapState == ETrapState.默认)
                {
                    StartCoroutine(Flow());
                }
            }
        }
        /// <summary>
        /// Exit runs even when the trap is unusable or time is stopped, so a character that leaves
        /// during a pause is still dropped from the list.
        /// </summary>
        void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.CompareTag("Player") || collision.CompareTag("Enemy"))
            {
                RoleCharacter character = collision.GetComponentInParent<RoleCharacter>();
                Dequeue(character);
            }
        }
    }
}
