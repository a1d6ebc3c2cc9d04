/*
 * While a collider that FTHelper.IsHero accepts stays in this trigger, platform[0] is activated
 * and platform[1] and platform[2] are deactivated. The array therefore needs at least three
 * entries.
 */
using LORVETRO;
using UnityEngine;

namespace LORVETRO
{
    public class For2_6Platform : MonoBehaviour
    {
        public GameObject[] platform;
        private void OnTriggerStay2D(Collider2D collision)
        {
            if (FTHelper.IsHero(collision))
            {
                platform[0].SetActive(true);
                platform[1].SetActive(false);
                platform[2].SetActive(false);
            }
        }
    }
}
