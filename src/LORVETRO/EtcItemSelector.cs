/*
 * Pressing this icon moves the shared uiItem onto it, shows it and dims the icon to 80% alpha;
 * releasing uses the item, hides uiItem and restores the normal icon colour.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;  //需要引用库

namespace LORVETRO
{
    public class EtcItemSelector : MonoBehaviour,
        IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public UIGameItem uiItem;

        PointerEventData dragData;

        #region 非必须,各种事件处理

        //生效
        public void OnDrag(PointerEventData eventData)
        {
            dragData = eventData;
        }

        //生效
        public void OnPointerDown(PointerEventData eventData)
        {
            uiItem.transform.position = transform.position;
            uiItem.ShowItemInMobile();

            // The Image is fetched on each press and release, so this object needs an Image
            // component.
            transform.GetComponent<Image>().color = 
                new Color(1, 1, 1, 0.8f); 
        }
        //生效
        public void OnPointerUp(PointerEventData eventData)
        {
            uiItem.UseItemOfId();
            uiItem.Display(false);
            transform.GetComponent<Image>().color =
                FTConfig.uiIconNormalColor;
        }

        #endregion
    }
}
