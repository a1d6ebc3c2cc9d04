/*
 * Stair trigger that, while isUSE is true, toggles two wall groups as the hero enters and leaves:
 * either wallUp on and wallDown off, or the reverse. On entry it sets the hero's stair, direction
 * and walking state and records which side the hero entered from. On exit it compares the exit
 * side with the entry side to send the hero to the up or down point and switch the walls.
 */
namespace LORVETRO
{
    using UnityEngine;
    using Stars;

    public class Stairs : MonoBehaviour
    {
        public EDirection roleDirection;
        public bool isUSE = true;

        public GameObject[] wallUp;
        public GameObject[] wallDown;

        public Transform up;
        public Transform down;
        /// <summary>
        /// Entry side: false when the hero is on the side the stair's up axis points to, true
        /// otherwise.
        /// </summary>
        bool UpOrDown;
        /// <summary>
        /// Set and cleared by any collider, before the isUSE check; while it is true,
        /// SwitchPlatformDown does nothing.
        /// </summary>
        private bool staying;

        void Start()
        {

            up = FTHelper.FindChildNode(gameObject, "上");
            down = FTHelper.FindChildNode(gameObject, "下");
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            staying = true;
            if (isUSE == false)
                return;

            if (collision.CompareTag("Player"))
            {
                var hero = collision.GetComponentInParent<Hero>();
                if (hero != null)
                {
                    var distUp = Vector3.Distance(collision.transform.position, up.transform.position);
                    var distDown = Vector3.Distance(collision.transform.position, down.transform.position);
                    // A hero nearer the down node than the up node switches the walls up at once.
                    if (distUp > distDown)
                    {
                        SwitchPlatformUp();
                    }
                    hero.nowStair = this;
                    hero.SetDirection(roleDirection);
                    hero.SetSequentState(ERoleState.行走);

                    var dir = hero.transform.position - this.transform.position;
                    if (Vector3.Dot(this.transform.up, dir.normalized) > 0)
                    {
                        UpOrDown = false;
                    }
                    else
                    {
                        UpOrDown = true;
                    }
                }
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            staying = false;
            if (isUSE == false)
                return;

            if (collision.CompareTag("Player"))
            {
                var hero = collision.GetComponentInParent<Hero>();
                if (hero != null)
                {
                    var distUp = Vector3.Distance(collision.transform.position, up.transform.position);
                    var distDown = Vector3.Distance(collision.transform.position, down.transform.position);
                    if (distUp > distDown)
                    {
                        // Runs 0.3 s later and does nothing if a collider has entered by then.
                        Invoke("SwitchPlatformDown", 0.3f);
                    }
                    hero.nowStair = null;
                    hero.SetSequentState(ERoleState.闲置);
                    // The vector is reversed here (hero to stair), so a positive dot means the
                    // hero is on the side opposite the up axis.
                    var dir = this.transform.position - hero.transform.position;
                    if (Vector3.Dot(this.transform.up, dir.normalized) > 0)
                    {
                        // Entered on the up-axis side and left on the other, so the hero moves to
                        // the down point and the walls switch down after 0.3 s.
                        if (!UpOrDown)//检测人物离开的时候的位置
                        {
                            Stars.SingletonMonoBehaviour<PlayerService>.Instance.ToriClimbStair(down);
                            Invoke("SwitchPlatformDown", 0.3f);
                        }
                        return;
                    }
                    else
                    {
                        // Mirror case: entered opposite the up axis and left on its side, so the
                        // hero moves to the up point and the walls switch up at once.
                        if (!UpOrDown)
                            return;
                        Stars.SingletonMonoBehaviour<PlayerService>.Instance.ToriClimbStair(up);
                        SwitchPlatformUp();
                        return;
                    }
                }
            }
        }

        private void SwitchPlatformUp()
        {
            if (wallUp.Length!=0)
            {
                for (int i = 0; i < wallUp.Length; i++)
                {
                    wallUp[i].SetActive(true);
                }
            }
            if (wallDown.Length != 0)
            {
                for (int i = 0; i < wallDown.Length; i++)
                {
                    wallDown[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Only reached through Invoke by name, so renaming it silently stops the delayed switch.
        /// </summary>
        private void SwitchPlatformDown()
        {
            if(staying)
            {
                return;
            }

            if (wallUp.Length != 0)
            {
                for (int i = 0; i < wallUp.Length; i++)
                {
                    wallUp[i].SetActive(false);
                }
            }
            if (wallDown.Length != 0)
            {
                for (int i = 0; i < wallDown.Length; i++)
                {
                    wallDown[i].SetActive(true);
                }
            }
        }
    }
}
