/*
 * Deactivates the snake's GameObject on death; OnDead does not call the base EnemyStateDead
 * handling.
 */
using UnityEngine;

namespace LORVETRO
{
    public class SnakeStateDead : EnemyStateDead
    {
        public SnakeStateDead(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnDead()
        {
            roleCharacter.gameObject.SetActive(false);
        }
    }
}
