/*
 * Maps a SceneType to a new scene manager. Main gives MainSceneManager, Game gives
 * GameSceneManager, and any other value returns null.
 */
namespace LORVETRO {
    public class SceneManagerFactory {
        public static SceneManager CreateSceneManager(SceneType _sceneType) {
            SceneManager sceneManager = null;
            switch (_sceneType) {
                case SceneType.Main:
                    sceneManager = new MainSceneManager();
                    break;
                case SceneType.Game:
                    sceneManager = new GameSceneManager();
                    break;
            }
            return sceneManager;
        }
    }
}
