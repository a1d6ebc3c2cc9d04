/*
 * Describes the game scene for the scene-state machine. The constructor sets its name and Unity
 * scene resource path, and each lifecycle override only calls the base ISceneState behaviour.
 */
using UnityEngine;

namespace LORVETRO {
    public class GameScene : ISceneState {
        public GameScene() {
            SceneName = "GameScene";
            SceneResource = "Scenes/GameScene.unity";
        }

        public override void OnEnter() {
            base.OnEnter();
        }

        public override void OnLoadEnd() {
            base.OnLoadEnd();
        }

        public override void OnUpdate() {
            base.OnUpdate();
        }

        public override void OnExit() {
            base.OnExit();
        }
    }
}
