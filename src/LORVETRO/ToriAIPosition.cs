/*
 * Keeps AIPosition as it is, except for setting runningInterval to 1.5.
 */
using UnityEngine;
namespace LORVETRO
{
    public class ToriAIPosition : AIPosition
    {
        public ToriAIPosition(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            runningInterval = 1.5f;
        }
    }
}
