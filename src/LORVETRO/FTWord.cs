/*
 * Shows a word sprite on the child "帧". Both Show overloads map an enum value v to spriteArr[v -
 * 1], so value 1 takes the first sprite and a value of 0 is out of range.
 */
using LORVETRO;
using UnityEngine;

namespace LORVETRO
{
    public class FTWord : MonoBehaviour
    {
        public Sprite[] spriteArr;

        public void Show(ESpecialCharacter word)
        {
            FTHelper.FindChildNodeComponent<SpriteRenderer>(this.gameObject, "帧").sprite = spriteArr[(int)word - 1];
        }
        public void Show(EHeadWord word)
        {
            var sr = FTHelper.FindChildNodeComponent<SpriteRenderer>(this.gameObject, "帧");
            sr.sprite = spriteArr[(int)word - 1];
            // 哒 sorts one below mapSortOrder + roleSortOrderOffset, which puts it behind roles at
            // that order. Every other head word sorts one above it.
            if (word == EHeadWord.哒)
            {
                sr.sortingOrder = FTConfig.mapSortOrder + FTConfig.roleSortOrderOffset - 1;
            }
            else
            {
                sr.sortingOrder = FTConfig.mapSortOrder + FTConfig.roleSortOrderOffset + 1;
            }
        }
    }
}
