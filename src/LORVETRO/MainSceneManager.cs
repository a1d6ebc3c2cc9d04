/*
 * Prepares the main scene after base initialisation by stopping all background music, then calling
 * UpdateBgm on AudioSystem and fading the screen colour out. It subscribes to no notifications
 * beyond the base set and hands each one to the base handler.
 */
using PureMVC.Interfaces;
using Stars;
using System.Collections.Generic;

namespace LORVETRO {
    public class MainSceneManager : SceneManager {
        public override void Init() {
            base.Init();
            SingletonNewFirst<AudioSystem>.Get().StopAllBgm();
            SingletonNewFirst<AudioSystem>.Get().UpdateBgm(16u, 0);
            FlipService.Instance.FadeScreenColorOut();
        }

        public override string[] ListNotificationInterests() {
            List<string> list = new List<string>(base.ListNotificationInterests());
            list.AddRange(new string[]
            {
            });
            return list.ToArray();
        }

        public override void HandleNotification(INotification notification) {
            base.HandleNotification(notification);
        }
    }
}
