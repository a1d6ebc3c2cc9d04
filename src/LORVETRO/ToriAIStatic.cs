/*
 * Keeps the idle role turned toward its target by calling FaceToTarget about once per second, once
 * timeCount reaches 1.
 */
using UnityEngine;
namespace LORVETRO
{
    public class ToriAIStatic : AIStatic
    {
        public ToriAIStatic(RoleCharacter roleCharacter) : base(roleCharacter)
        {
        }
        public override void MyUpdate()
        {
            base.MyUpdate();
            if (timeCount >= 1)
            {
                aiRole.FaceToTarget();
                timeCount = 0;
            }
        }
    }
}
