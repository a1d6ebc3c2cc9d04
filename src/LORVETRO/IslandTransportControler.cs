/*
 * In Awake, activates transportPointObjArr[i] when mapForUnlockArr[i] is a key in the scene
 * proxy's RoomArriveTimes. The two arrays are paired by index, and points for maps without an
 * entry keep their state.
 */
using UnityEngine;

namespace LORVETRO
{
    public class IslandTransportControler : MonoBehaviour
    {
        public EGameMap[] mapForUnlockArr;
        public GameObject[] transportPointObjArr;
        SceneProxy sceneProxy;

        void Awake()
        {
            sceneProxy = Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            if (mapForUnlockArr != null)
            {
                for (int i = 0; i < mapForUnlockArr.Length; i++)
                {
                    if (sceneProxy.RoomArriveTimes.ContainsKey(mapForUnlockArr[i]))
                    {
                        transportPointObjArr[i].SetActive(true);
                    }
                }
            }
        }
    }
}
