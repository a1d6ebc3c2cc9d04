/*
 * Aims and fires a prefab-based shot. While isKeydown is set, each frame turns "angleX90" by angle
 * degrees around axis and gives "angle" a y rotation derived from the same angle. Shoot clones the
 * "shoot" child, keeps the clone under the same parent, activates it and destroys it after one
 * second. Start looks up the three children, so Update and Shoot rely on Start having run.
 */
using UnityEngine;

namespace LORVETRO
{
    public class FuYeNeed : MonoBehaviour
    {
        public float angle;
        public Transform bullet;
        public bool isKeydown;
        Transform angle90T;
        Transform angleT;
        public Vector3 axis;
        Transform shoot;
        // Start is called before the first frame update
        void Start()
        {
            angle90T = FTHelper.FindChildNode(gameObject, "angleX90").transform;
            angleT = FTHelper.FindChildNode(gameObject, "angle").transform;
            shoot = FTHelper.FindChildNode(gameObject, "shoot").transform;
        }

        // Update is called once per frame
        void Update()
        {
            if (isKeydown)
            {
                // x is the absolute remainder, so angle -30, 30 and 390 all give 30.
                float x = Mathf.Abs(angle % 360);
                float r = 0;
                float currentX;
                // r rises from 20 to 90 when x is below 90 or in [180, 270), and falls from 90 to
                // 20 in the other two quarters. For example, x = 45 and x = 135 both give r = 55,
                // and x = 90 gives r = 90.
                if (x < 90)
                {
                    currentX = x % 90;
                    r = Mathf.Lerp(20, 90, currentX / 90f);
                }
                else if (x < 180)
                {
                    currentX = x % 90;
                    r = Mathf.Lerp(90, 20, currentX / 90f);
                }
                else if (x < 270)
                {
                    currentX = x % 90;
                    r = Mathf.Lerp(20, 90, currentX / 90f);
                }
                else if (x < 360)
                {
                    currentX = x % 90;
                    r = Mathf.Lerp(90, 20, currentX / 90f);
                }

                angle90T.rotation = Quaternion.AngleAxis(angle, axis);
                angleT.rotation = Quaternion.identity;
                // The y rotation is 90 - r, so it ranges from 70° at r = 20 to 0° at r = 90.
                angleT.rotation = Quaternion.AngleAxis(90 - r, new Vector3(0, 1, 0));
            }
        }

        public void Shoot()
        {
            var a = Instantiate(shoot, shoot.position, shoot.rotation);
            // Instantiate without a parent places the clone at the scene root. SetParent then
            // moves it beside the original while keeping its world pose.
            a.SetParent(shoot.parent);
            a.gameObject.SetActive(true);
            Destroy(a.gameObject, 1);
        }
    }
}
