/*
 * A death state for a ShiLing character. Dust is shown, the sprite order is kept, and the head is
 * offset while down. NextState does nothing, so the state never leaves by itself. From a timeCount
 * of 1 the sprite fades using separationColor, and from 2 the object is hidden and handed to
 * PlayerService.AddSeparation.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ToriStateDead : StateDead
    {
        ShiLing shiLing;
        public ToriStateDead(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            // The cast uses as, so another character type gives null, and every later shiLing call
            // relies on it.
            shiLing = character as ShiLing;
            showDustFlag = true;
            reduceOrder = false;
        }

        public override void NextState()
        {
        }

        public override void OnStart()
        {
            base.OnStart();

            shiLing.OffsetHead(new Vector3(1, -0.5f, 0));
        }
        public override void OnStop()
        {
            base.OnStop();

            shiLing.OffsetHead(Vector3.zero);
        }
        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.倒地, 1f);
        }
        public override void MyUpdate()
        {
            base.MyUpdate();
            if (timeCount >= 2f)
            {
                shiLing.gameObject.SetActive(false);
                PlayerService.Instance.AddSeparation(shiLing);
            }
            else if (timeCount >= 1f)
            {
                Color color = shiLing.separationColor;
                // Alpha falls linearly from 1 at a timeCount of 1 to 0 at 2. For example, 1.25
                // gives 0.75.
                color.a = 2f - timeCount;
                shiLing.roleAnima2D.mainSprite.color = color;
            }
        }
    }
}
