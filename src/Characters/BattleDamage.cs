using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 副本地图的战斗破坏（Map 上的组件）：BOSS 血量越低破坏等级越高（Map.SetBattleDamage 传 1-3），等级只升不降；
    /// 等级 N 时显示 damageObjects 的前 N 个（场景的破损层）
    /// </summary>
    public class BattleDamage : MonoBehaviour
    {
        [Header("各级破坏的显示物体")]
        public GameObject[] damageObjects = new GameObject[0];

        private int damageLevel;

        public void SetDamage(int level)
        {
            if (level <= damageLevel)
            {
                return;
            }
            damageLevel = level;
            for (int i = 0; i < damageObjects.Length && i < level; i++)
            {
                damageObjects[i].SetActive(true);
            }
        }
    }
}
