/*
 * A trigger zone. When the hero enters, it fires a murmur condition and plays one movie. When the
 * hero leaves, it plays another movie.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class LieGouStairs : MonoBehaviour
    {
        void OnTriggerEnter2D(Collider2D collision)
        {
            if (FTHelper.IsHero(collision))
            {
                GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.鬣狗公会一楼希德上楼触发);
                GameFacade.GetEventMgr().PlayMovie("序章-演出/序章-鬣狗工会托莉站边上");
            }
        }
        private void OnTriggerExit2D(Collider2D collision)
        {
            if (FTHelper.IsHero(collision))
            {
                GameFacade.GetEventMgr().PlayMovie("序章-演出/序章-鬣狗工会托莉跟随");
            }
        }
    }
}
