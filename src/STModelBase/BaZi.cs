using UnityEngine;

namespace LORVETRO
{
    // 巴奇：地图上的标记物，MapMgr.FoundBaZi 在当前地图下找出它们的 GameObject
    public class BaZi : MonoBehaviour
    {
    }
}
