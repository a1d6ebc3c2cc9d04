/*
 * Gives a MonoBehaviour type one shared instance. Reading Instance creates a GameObject carrying
 * T, kept across scene loads, when none exists, unless the application is quitting; Awake stores
 * the component.
 */
using UnityEngine;

namespace Stars
{
    // MonoBehaviour 单例：挂在以类型命名、切换场景不销毁的 GameObject 上；第一次访问 Instance 时若不存在则创建
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;
        private static bool quitting;

        public static T Instance
        {
            get
            {
                if (instance == null && !quitting)
                {
                    CreateInstance();
                }
                return instance;
            }
        }

        public static void CreateInstance()
        {
            if (instance != null)
            {
                return;
            }
            GameObject go = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(go);
            // AddComponent runs T's Awake immediately, and that Awake assigns instance. A subclass
            // that overrides Awake must call the base, or instance stays null.
            go.AddComponent<T>();
        }

        protected virtual void Awake()
        {
            instance = this as T;
        }

        // 退出时不再重新创建单例
        protected virtual void OnApplicationQuit()
        {
            quitting = true;
        }
    }
}
