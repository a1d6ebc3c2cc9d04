/*
 * Sets up and tears down game-scene state on top of SceneManager. Init resets the current and
 * previous map ids and the map type to None, then creates the InputService instance. ShutDown
 * clears player event listeners and cached game objects before the base shutdown runs. It adds no
 * notification interests and passes every notification to the base handler.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;

namespace LORVETRO {
    public class GameSceneManager : SceneManager {
        public override void Init() {
            base.Init();
            MapMgr.nowMapId = EGameMap.None;
            MapMgr.lastMapId = EGameMap.None;
            MapMgr.lastMapType = EMapType.None;

            InputService.CreateInstance();
        }

        public override void ShutDown() {
            PlayerEventListener.Clear();
            GoCacheService.Instance.ClearAll();
            base.ShutDown();
        }

        public override string[] ListNotificationInterests() {
            List<string> list = new List<string>(base.ListNotificationInterests());
            list.AddRange(new string[] {
            });
            return list.ToArray();
        }

        public override void HandleNotification(INotification notification) {
            base.HandleNotification(notification);
        }
    }
}
