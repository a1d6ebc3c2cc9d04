/*
 * A door that swaps to its open sprites when the hero enters its trigger and closes again one
 * second after the hero leaves, unless the hero has come back meanwhile. doorIE keeps at most one
 * close coroutine running, and open is rechecked after the wait so a re-entry cancels the close.
 */
using Stars;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class GongFangDoor : ObjectCharacter
    {
        private bool open;
        private IEnumerator doorIE;//协程

        protected override void HandleTriggerEnter(Collider2D collision)
        {
            if (FTHelper.IsHero(collision))
            {
                FTHelper.FindChildNode(gameObject, "开的门左").gameObject.SetActive(true);
                FTHelper.FindChildNode(gameObject, "开的门右").gameObject.SetActive(true);
                FTHelper.FindChildNode(gameObject, "关闭的门").gameObject.SetActive(false);
                open = true;
            }
        }

        protected override void HandleTriggerExit(Collider2D collision)
        {
            if (FTHelper.IsHero(collision))
            {
                open = false;
                // A second exit during the wait starts nothing new; the pending close still checks
                // open when it fires.
                if (doorIE == null)
                {
                    doorIE = CloseDoor();
                    StartCoroutine(doorIE);
                }
            }
        }

        /// <summary>
        /// 关门
        /// </summary>
        IEnumerator CloseDoor()
        {
            // Waits in scaled Unity time, not through the game's time-stop wait.
            yield return new WaitForSeconds(1f);
            if (!open)
            {
                FTHelper.FindChildNode(this.gameObject, "开的门左").gameObject.SetActive(false);
                FTHelper.FindChildNode(this.gameObject, "开的门右").gameObject.SetActive(false);
                FTHelper.FindChildNode(this.gameObject, "关闭的门").gameObject.SetActive(true);
            }
            doorIE = null;
        }

    }
}
