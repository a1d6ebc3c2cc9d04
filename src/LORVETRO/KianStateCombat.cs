/*
 * Base class for Kian's combat states: it caches the character as Kian for subclasses and names
 * the current state by casting it to RoleStateKian.
 */
using UnityEngine;

namespace LORVETRO
{
	public class KianStateCombat : EnemyStateCombat
	{
		protected Kian kian;
		public KianStateCombat(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
			kian = character as Kian;
		}
		
		protected override string GetCustomStateName()
		{
			return ((RoleStateKian)currentState).ToString();
		}
	}
}
