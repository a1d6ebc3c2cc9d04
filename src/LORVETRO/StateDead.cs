/*
 * A death state. On start it sets the 倒地 posture, marks the character dead, optionally lowers its
 * sprite order and shows dust, and its motion is 死亡. Subclasses tune the behaviour through the
 * flags below.
 */
namespace LORVETRO
{
    public class StateDead : StateSequent
    {
        /// <summary>
        /// Taken from the first OnParam argument when one is given. Otherwise it keeps its earlier
        /// value.
        /// </summary>
        protected int attackerId;

        /// <summary>
        /// Passed to SetDead together with the dead flag.
        /// </summary>
        protected bool colliderFlag = false;
        protected bool showDustFlag = false;
        protected bool reduceOrder = true;

        public StateDead(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);

            OnParam = (data) =>
            {
                if (data.Length > 0)
                {
                    attackerId = (int)data[0];
                }
            };
        }

        public override void OnStart()
        {
            base.OnStart();
            roleCharacter.modelPosture = EModelPosture.倒地;
            roleCharacter.SetDead(true, colliderFlag);
            if (reduceOrder)
            {
                // Moves the anima2D transform's sprite order by -1. Setting reduceOrder to false
                // skips this.
                roleCharacter.SetSpriteOrder(roleCharacter.roleAnima2D.transform, -1);
            }

            if (showDustFlag)
            {
                ShowDustDown();
            }
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.死亡, 1f);
        }

        public virtual void OnDead()
        {

        }

    }
}
