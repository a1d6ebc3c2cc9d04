/*
 * On start, moves the player-type role three units from where it stands, in the direction given by
 * GetSecurityAngle.
 */
using UnityEngine;
namespace LORVETRO
{
    public class ToriAIElud : AIElude
    {
        public ToriAIElud(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            // aiRole is cast to Player, so a non-Player role fails here.
            aiRole = (Player)roleCharacter;
        }
        public override void OnStart()
        {
            base.OnStart();
            Player player = (Player)aiRole;
            var targetPos = FTGraphic.GetAnglePosOfDistance(aiRole.transform.position, player.GetSecurityAngle(), 3);
            aiRole.MoveToTarget(targetPos, false);
        }
    }
}
