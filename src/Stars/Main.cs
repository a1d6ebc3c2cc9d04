using UnityEngine;

namespace Stars
{
    // 启动对象的基类（FTMain）：启动对象（与 Game 同在一个 GameObject 上）切换场景时不销毁
    public class Main : MonoBehaviour
    {
        protected virtual void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
