/*
 * Fades sprites to 0.4 alpha on the ForeGround layer while players pass through, then returns them
 * to full opacity on the Default layer one second after the last player leaves.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ObjectPass : MonoBehaviour
    {
        /// <summary>
        /// Set again when a player enters, so a re-entry during the one-second delay stops the
        /// delayed recovery.
        /// </summary>
        bool allowRecover;
        int restPeopleNum;

        void OnTriggerEnter2D(Collider2D collision)
        {
            if (FTHelper.IsPlayer(collision))
            {
                Alpha(0.4f);
                allowRecover = false;
                restPeopleNum++;
            }

        }

        void OnTriggerExit2D(Collider2D collision)
        {
            if (FTHelper.IsPlayer(collision))
            {
                restPeopleNum--;
            }
            if (restPeopleNum == 0)
            {
                allowRecover = true;
                // The callback checks allowRecover when the delay ends rather than when the player
                // leaves.
                Stars.SingletonMonoBehaviour<TimerService>.Instance.RunDeday(1f, () =>
                {
                    if (allowRecover)
                    {
                        Alpha(1);
                    }
                });
            }
        }

        private void Alpha(float alpha)
        {
            // Full opacity goes back to the Default layer; any other alpha moves the sprites to
            // ForeGround.
            string layer = alpha == 1 ? "Default" : "ForeGround";
            FTHelper.SetSpriteRendererColor(transform, new Color(1f, 1f, 1f, alpha), (sr) => { sr.sortingLayerName = layer; });
        }
    }
}
