/*
 * Names the main scene and gives its Unity scene resource path.
 */
namespace LORVETRO {
    public class MainScene : ISceneState {
        public MainScene() {
            SceneName = "MainScene";
            SceneResource = "Scenes/MainScene.unity";
        }
    }
}
