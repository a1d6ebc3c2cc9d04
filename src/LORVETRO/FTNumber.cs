/*
 * Shows one digit of a floating number. Show picks a sprite array from the blood-color value, puts
 * the sprite at index num onto the SpriteRenderer of the child "帧", then sets the Animator integer
 * "EMotion" to 1. The arrays are filled in the Inspector, and nothing is kept between calls.
 */
using LORVETRO;
using UnityEngine;

namespace LORVETRO
{
    public class FTNumber : MonoBehaviour
    {
        public Sprite[] redArr;
        public Sprite[] whiteArr;
        public Sprite[] greenArr;

        public Sprite[] redBorderArr;
        public Sprite[] blueBorderArr;

        public Sprite[] sidCRITArr;
        public Sprite[] toriCRITArr;

        /// <summary>
        /// num is used directly as an array index, so it must lie inside the array chosen for
        /// bloodColor. For example, num 7 needs at least eight sprites in that array.
        /// </summary>
        public void Show(EBloodColor bloodColor, int num)
        {
            Sprite[] arr = null;
            switch (bloodColor)
            {
                case EBloodColor.白色:
                    arr = whiteArr;
                    break;
                case EBloodColor.红色:
                    arr = redArr;
                    break;
                case EBloodColor.绿色:
                    arr = greenArr;
                    break;
                case EBloodColor.浅红:
                    arr = redBorderArr;
                    break;
                case EBloodColor.浅蓝:
                    arr = blueBorderArr;
                    break;
                case EBloodColor.英雄暴击:
                    arr = sidCRITArr;
                    break;
                case EBloodColor.时灵暴击:
                    arr = toriCRITArr;
                    break;
            }
            FTHelper.FindChildNodeComponent<SpriteRenderer>(this.gameObject, "帧").sprite = arr[num];
            //挂载animator上
            this.GetComponent<Animator>().SetInteger("EMotion", 1);
        }
    }
}
