/*
 * Sets this sprite's sorting order to the map's base order plus a per-object offset when the
 * object starts.
 */
using UnityEngine;

namespace LORVETRO
{
    public class TextureSortingOrder : MonoBehaviour
    {
        public int startSortingOrder;

        void Start()
        {
            int baseSortingOrder = (FTConfig.mapSortOrder + startSortingOrder);
            SpriteRenderer sr = transform.GetComponent<SpriteRenderer>();
            // Objects without a SpriteRenderer are left unchanged.
            if (sr)
            {
                sr.sortingOrder = baseSortingOrder;
            }
        }
    }
}
