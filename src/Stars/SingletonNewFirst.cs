/*
 * Keeps one shared T. Get creates it on demand, and the protected constructor records every newly
 * built T, so the most recent construction becomes the instance.
 */
namespace Stars
{
    // 普通类单例：Get 第一次调用时创建；直接 new 出来的对象（如 Game.addObject 加入的子系统）也成为单例
    public class SingletonNewFirst<T> where T : class, new()
    {
        private static T instance;

        protected SingletonNewFirst()
        {
            instance = this as T;
        }

        public static T Get()
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
