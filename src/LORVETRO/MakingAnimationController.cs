/*
 * Drives a crafting animation. StartMaking stores the item, sets the animator state to 1 and hides
 * the button; ActiveSuccess then adds the item to the bag, restores state 0 and the button, and
 * sends a result line to uiMaking.
 */
using UnityEngine;

namespace LORVETRO
{

    public class MakingAnimationController : MonoBehaviour
    {
        [Header("动画")]
        public Animator animator;

        [Header("按钮")]
        public GameObject makingButton;

        public bool isMaking;

        public UIMaking uiMaking;

        protected ItemData itemData;

        public virtual void StartMaking(ItemData itemData)
        {
            isMaking = true;
            this.itemData = itemData;
            animator.SetInteger("state", 1);
            makingButton.SetActive(false);
        }

        protected virtual void FinishMaking()
        {
            animator.SetInteger("state", 0);
            makingButton.SetActive(true);
            isMaking = false;
        }

        /// <summary>
        /// StartMaking must have run first so that itemData is set; for example, num 3 produces the
        /// line "&lt;item name&gt; x 3".
        /// </summary>
        public void ActiveSuccess()
        {
            GameFacade.GetBagMgr().IncreaseItemInBag(itemData.itemId, itemData.num, itemData.itemType);
            FinishMaking();
            string text = GameFacade.GetBagMgr().GetItemData(itemData.itemId).name + " x " + itemData.num;
            uiMaking.AddResult(text);
        }
    }
}
