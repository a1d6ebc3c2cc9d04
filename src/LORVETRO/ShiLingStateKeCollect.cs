/*
 * A one-shot ShiLing passive that sends CV_KE_ADD with attackData.number as a float when it
 * starts, then flags itself to stop on the next update.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class ShiLingStateKeCollect : StateConcurrent
    {
        public ShiLingStateKeCollect(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateHongLian)currentState).ToString();
        }

        public override void OnStart()
        {
            base.OnStart();
            // Multiplying by 1f makes the body a float, the same type ShuiYue sends with this
            // notification.
            Game.Get().SendNotification(NotificationName.CV_KE_ADD, (attackData.number * 1f));
            stop = true;
        }
    }
}
