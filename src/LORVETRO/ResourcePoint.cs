/*
 * A map resource point that gets its data and character through Init. DropItems rolls drops from
 * the point's drop configs and plays the drop animation, or hides the model when there is no
 * Animator. It then adds the items to the bag. SetOpened shows the opened state the same way.
 */
namespace LORVETRO
{
    using Stars;
    using System.Collections.Generic;
    using UnityEngine;

    public class ResourcePoint : MonoBehaviour
    {
        public List<Item> items = new List<Item>();
        public MapResourcePoint resourcePointData;
        protected Animator animator;
        public ResourceCharacter resourceCharacter;           //资源角色

        void Start()
        {
            // May stay null; without an Animator, state changes hide the model through
            // resourceCharacter instead.
            animator = gameObject.GetComponent<Animator>();
        }

        public virtual void Init(MapResourcePoint resourcePointData, ResourceCharacter resourceCharacter)
        {
            this.resourcePointData = resourcePointData;
            this.resourceCharacter = resourceCharacter;
        }

        public void SetOpened()
        {
            if (animator != null)
            {
                animator.SetInteger("EMotion", 2);
            }
            else
            {
                resourceCharacter.DisplayModel(false);
            }
        }

        public void DropItems()
        {
            // Points of type 空 or 提示点 drop nothing and keep their current look.
            if (resourcePointData.resourceType == EResourceType.空 || resourcePointData.resourceType == EResourceType.提示点)
            {
                return;
            }


            // Bag
            var dropItemDatas = GameFacade.GetBagMgr().GetItemDrop(resourcePointData.dropConfigs);
            if (animator != null)
            {
                animator.SetInteger("EMotion", 1);
            }
            else
            {
                resourceCharacter.DisplayModel(false);
            }
            GameFacade.GetBagMgr().IncreaseItemsInBag(dropItemDatas);
        }

        //打开碰撞范围
        private void OnDrawGizmos()
        {
            // Marks the offset hit point of breakable points in red; needs resourcePointData from
            // Init.
            if (resourcePointData.allowBroken)
            {
                Vector3 realPos = this.transform.position + new SVector3(resourcePointData.posOffset.V2).V3; 
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(realPos, 0.1f);
            }
        }
    }

}
