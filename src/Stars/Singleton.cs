/*
 * Creates one T the first time Instance is read and returns that same object on every later read.
 */
namespace Stars
{
    // 普通类单例：第一次访问 Instance 时创建
    public class Singleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
