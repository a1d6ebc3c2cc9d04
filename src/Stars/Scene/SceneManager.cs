/*
 * Mediator for a running scene. Init registers it with Game, and ShutDown removes it by the same
 * MediatorName.
 */
using PureMVC.Patterns.Mediator;
using Stars;

namespace LORVETRO
{
    // 场景管理器（游戏自己的，不是 UnityEngine.SceneManagement）：场景运行期间注册为 PureMVC 的 Mediator
    public class SceneManager : Mediator
    {
        public SceneManager() : base(null)
        {
            // Uses the runtime type name, so every subclass registers under its own class name.
            MediatorName = GetType().Name;
        }

        public virtual void Init()
        {
            Game.Get().RegisterMediator(this);
        }

        public virtual void ShutDown()
        {
            Game.Get().RemoveMediator(MediatorName);
        }
    }
}
