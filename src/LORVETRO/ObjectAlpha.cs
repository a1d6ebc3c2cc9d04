/*
 * Fades every sprite under this object to 0.6 alpha while a player is inside its trigger and
 * restores full opacity when the count of players inside reaches zero.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ObjectAlpha : MonoBehaviour
    {
        /// <summary>
        /// Player colliders currently inside; the sprites return to full opacity only at zero.
        /// </summary>
        int restPeopleNum;

        void OnTriggerEnter2D(Collider2D collision)
        {
            if (FTHelper.IsPlayer(collision))
            {
                FTHelper.SetSpriteRendererColor(transform, new Color(1f, 1f, 1f, 0.6f));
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
                FTHelper.SetSpriteRendererColor(transform, new Color(1f, 1f, 1f, 1f));
            }
        }
    }
}
