/*
 * Plays the boss's fall with a sound. When the fall ends, the boss is marked 倒地 and sent to idle;
 * hits during the fall push nearby players back.
 */
using UnityEngine;

namespace LORVETRO
{
	public class MantaBossStateDown : MantaBossStateCombat
	{
		public MantaBossStateDown(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
		}
		
		public override void OnStart()
		{
			base.OnStart();
			AudioSystem.Get().PlayClipByVolumePercent(571, 1f);
		}

		public override void OnMotion()
		{
			mantaBoss.PlayMotion(EMotion.倒地);
		}

		public override void NextState()
		{
			// Posture is set before Idle so the idle state picks the lying-down loop.
			mantaBoss.SetRiseDownParam();
			mantaBoss.modelPosture = EModelPosture.倒地;
			Idle();
		}

		public override bool HandleHit()
		{
			BounceOff();
			return false;
		}
	}
}
