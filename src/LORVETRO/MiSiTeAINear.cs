/*
 * Reuses AINear unchanged except for setting the inherited timeInterval to 0.2.
 */
using UnityEngine;
namespace LORVETRO
{
    public class MiSiTeAINear : AINear
    {
        public MiSiTeAINear(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            timeInterval = 0.2f;
        }
    }
}
