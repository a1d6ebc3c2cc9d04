/*
 * Extends the ShiLing down state so FuYe's knife stays hidden while down: it is hidden after
 * base.OnStart and shown again after base.OnStop.
 */
using UnityEngine;

namespace LORVETRO
{
    public class FuYeStateDown : ShiLingStateDown
    {
        FuYe fuYe;

        public FuYeStateDown(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            fuYe = (FuYe)character;
        }

        public override void OnStart()
        {
            base.OnStart();
            fuYe.FuYeKnife.Display(false);
        }

        public override void OnStop()
        {
            base.OnStop();
            fuYe.FuYeKnife.Display();
        }
    }
}
