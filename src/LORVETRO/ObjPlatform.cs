/*
 * Fades a platform and its box and lifts them above the Hero while the Hero walks through an aisle
 * under them. While the Hero is inside, the stair, lamp and box colliders are switched off and a
 * blocking object is hidden. The time soul's presence is tracked separately, and the original
 * orders, full opacity and the blocker come back only after both have left.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ObjPlatform : MonoBehaviour
    {
        public GameObject stairTrigger;
        public GameObject lamp;
        public GameObject box;
        public GameObject stairFobidden;

        SpriteRenderer platformSprite;
        SpriteRenderer boxSprite;
        int defaultPlatformOrder;
        int defaultBoxOrder;
        /// <summary>
        /// Tracked separately so that restoring waits until neither character is in the aisle.
        /// </summary>
        bool sidIntoAisle;
        bool toriIntoAisle;


        // Use this for initialization
        void Start()
        {
            // The platform sprite sits on the parent object. Its starting orders are saved here so
            // that Exit can restore them.
            platformSprite = transform.parent.GetComponent<SpriteRenderer>();
            boxSprite = box.GetComponent<SpriteRenderer>();
            defaultPlatformOrder = platformSprite.sortingOrder;
            defaultBoxOrder = boxSprite.sortingOrder;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            bool flag = false;
            // Only the Hero's entry changes how the sprites look; the time soul's entry only sets
            // its flag.
            if (FTHelper.IsHero(collision))
            {
                sidIntoAisle = true;
                stairFobidden.SetActive(false);
                flag = true;
            }
            else if (FTHelper.IsTimeSoul(collision))
            {
                toriIntoAisle = true;
            }
            if (flag)
            {
                // Example: with a Hero order of 10, the platform goes to 11 and the box to 12,
                // both at 0.6 alpha.
                int order = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero.roleSortingOrder;
                platformSprite.sortingOrder = order + 1;
                platformSprite.color = new Color { r = 1, g = 1, b = 1, a = 0.6f };
                boxSprite.sortingOrder = order + 2;
                boxSprite.color = new Color { r = 1, g = 1, b = 1, a = 0.6f };
            }
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            if (FTHelper.IsHero(collision))
            {
                // Runs on every physics frame while the Hero is inside; Exit turns these colliders
                // back on.
                stairTrigger.GetComponent<BoxCollider2D>().enabled = false;
                lamp.GetComponent<CircleCollider2D>().enabled = false;
                box.GetComponent<PolygonCollider2D>().enabled = false;
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (FTHelper.IsHero(collision))
            {
                stairTrigger.GetComponent<BoxCollider2D>().enabled = true;
                lamp.GetComponent<CircleCollider2D>().enabled = true;
                box.GetComponent<PolygonCollider2D>().enabled = true;
                sidIntoAisle = false;
            }
            else if (FTHelper.IsTimeSoul(collision))
            {
                toriIntoAisle = false;
            }
            // Checked on any exit, not only a player's, but nothing changes until both flags are
            // false.
            if (!sidIntoAisle && !toriIntoAisle)
            {
                platformSprite.sortingOrder = defaultPlatformOrder;
                platformSprite.color = new Color { r = 1, g = 1, b = 1, a = 1 };
                boxSprite.sortingOrder = defaultBoxOrder;
                boxSprite.color = new Color { r = 1, g = 1, b = 1, a = 1 };
                stairFobidden.SetActive(true);
            }
        }
    }
}
