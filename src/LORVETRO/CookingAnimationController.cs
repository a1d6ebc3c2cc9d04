/*
 * Drives the cooking animation for UICooking. StartMaking picks a random start delay of 2 to 4
 * seconds and allows control. Finishing resets the cooking timer, has the owning UICooking rebuild
 * its ingredient cost list, and records the first-cooking achievement.
 */
using UnityEngine;

namespace LORVETRO
{
    //烹饪动画
    public class CookingAnimationController : MakingAnimationController
    {
        public GameObject successButton;
        public bool allowControl;

        private bool isShine;
        private float cookingTime;
        private float startTime;

        public override void StartMaking(ItemData itemData)
        {
            base.StartMaking(itemData);
            startTime = Random.Range(2f, 4f);
            allowControl = true;
        }

        protected override void FinishMaking()
        {
            base.FinishMaking();
            isShine = false;
            cookingTime = 0;
            ((UICooking)uiMaking).InitCost();
            SaveService.UpdateAchievement(EAchievement.第一次料理);
        }

        public void UnActiveSuccess()
        {
            // Failed outcome: finishes first so the cost list refreshes, then adds one of item 38
            // to the dish bag and reports the made item's num as failed dishes.
            FinishMaking();
            GameFacade.GetBagMgr().IncreaseItemInBag(38, 1, EItemType.料理);
            GameFacade.GetBagMgr().GetItemData(38);
            string result = "失败的料理x" + itemData.num.ToString();
            uiMaking.AddResult(result);
        }
    }
}
