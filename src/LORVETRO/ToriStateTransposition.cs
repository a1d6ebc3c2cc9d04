/*
 * A swap state. When its parameters arrive, it exchanges the positions of the hero and this
 * character and puts a pooled smoke effect at each spot. It then plays a sound, optionally
 * switches player control, and goes straight to Idle.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ToriStateTransposition : ShiLingStateCombat
    {
        int cameraBindRole;
        public ToriStateTransposition(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {

            OnParam = (data) =>
            {
                // A null or empty argument list gives 0, which skips the control switch.
                if (data != null && data.Length > 0)
                {
                    cameraBindRole = (int)data[0];
                }
                else
                {
                    cameraBindRole = 0;
                }
                SmokeShell();
            };
        }

        void SmokeShell()
        {
            Character p1 = PlayerService.Instance.Hero;
            Player p2 = roleCharacter as Player;
            var s1 = p1.transform.localScale;
            var s2 = p2.transform.localScale;
            var t1 = p1.transform.position;
            var t2 = p2.transform.position;
            GameObject smoke1 = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetSmokeShell(1);
            smoke1.SetActive(true);
            GameObject smoke2 = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetSmokeShell(2);
            smoke2.SetActive(true);

            // Both positions are read before either character moves, so each one lands on the
            // other's original spot.
            smoke1.transform.position = t2;
            smoke2.transform.position = t1;
            p1.transform.position = t2;
            p2.transform.position = t1;

            roleCharacter.HeadWord(EHeadWord.嗵);
            AudioSystem.Get().PlayClipByVolumePercent(520u,
                1f, false, EAudioType.音效, 0f);
            if (cameraBindRole != 0)
            {
                // The IsTimeSoul result for the bound role's id is what SwitchPlayerControl
                // receives.
                PlayerService.Instance.SwitchPlayerControl(FTHelper.IsTimeSoul(cameraBindRole));
            }
            Idle();
        }


    }
}
