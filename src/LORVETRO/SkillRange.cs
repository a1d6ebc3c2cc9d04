/*
 * Places and sizes a skill-aiming indicator made of three child parts: an area circle, a movable
 * target marker and a directional arrow. Init must run before MoveTarget or Show, because only
 * Init looks up the child transforms; it also activates the object, and Deactive hides it again.
 * The flags set in Init choose which parts Show turns on.
 */
using UnityEngine;

namespace LORVETRO
{
   public class SkillRange : MonoBehaviour
   {
        private Transform skillArrow;
        private Transform skillArrowHead;
        private Transform skillArrowBody;
        private Transform skillTarget;
        private Transform skillCircle;

        /// <summary>
        /// These hold the prefab's own y scales, read once in Init, so that later sizes multiply
        /// the authored size instead of replacing it.
        /// </summary>
        private float skillTargetScale = 1f;
        private float skillCircleScale = 1f;

        /// <summary>
        /// Guards the one-time child lookup, so calling Init again only moves, rescales and
        /// re-shows the indicator.
        /// </summary>
        private bool initiated = false;

        private bool showCircle = false;
        private bool showArrow = false;
        private bool showTarget = false;

        public  void Init(Vector3 pos, float attackRange, bool showCircle = true, bool showArrow = false, bool showTarget = false)
        {
            this.showCircle = showCircle;
            this.showArrow = showArrow;
            this.showTarget = showTarget;
            if (initiated == false)
            {
                int sortValue = FTConfig.mapSortOrder;

                skillCircle = FTHelper.FindChildNode(gameObject, "作用区域");
                skillTarget = FTHelper.FindChildNode(gameObject, "准镜指示");
                skillArrow  = FTHelper.FindChildNode(gameObject, "箭头指示");

                skillArrowBody = FTHelper.FindChildNode(skillArrow.gameObject, "尾部");
                skillArrowHead = FTHelper.FindChildNode(skillArrowBody.gameObject, "ArrowIndicator");

                // The ordering is relative to the map's base order: the circle draws at +60 and
                // the arrow head and target at +61, so they render above it.
                skillCircle.GetComponent<SpriteRenderer>().sortingOrder = sortValue + 60;
                skillArrowHead.GetComponent<MeshRenderer>().sortingOrder = sortValue + 61;

                if (skillTarget != null)
                {
                    skillTarget.GetComponent<SpriteRenderer>().sortingOrder = sortValue + 61;
                }
                    
                skillTargetScale = skillTarget.localScale.y;
                skillCircleScale = skillCircle.localScale.y;

                initiated = true;

            }

            transform.position = pos;

            if (showCircle)
            {
                // Dividing y by the texture ratio squashes the circle into an oval. For example,
                // with a ratio of 2, a base scale of 1 and a range of 3, the scale becomes (3,
                // 1.5, 3).
                var scale     = new Vector3 (1, 1/FTConfig.ovalLWTextureRatio ,1);
                skillCircle.localScale  = scale * skillCircleScale * attackRange;
            }
               
            gameObject.SetActive(true);
        }

        // 相对中心的定位
        public  Vector3 MoveTarget (float attackLen, float hl, float vl)
        {
            // Joystick input is doubled before it is added, so an input of (1, 0) moves the marker
            // 2 units along x.
            var moveRate = 2;  //每次移动摇杆对应的坐标

            var v          = skillTarget.localPosition + new Vector3(hl, vl, 0) * moveRate;
            var len        = Vector3.Distance(Vector3.zero, v);

            var angle      = FTGraphic.LineToStartXAngle(Vector3.zero, v); 

            // This clamps the marker to the oval's edge at the current angle. For example, if the
            // marker sits at (0,0) and hl is 1, then v is (2,0,0); with a maxLen of 1.5 it is
            // pulled back to (1.5,0,0).
            var maxLen     = FTGraphic.GetOvalLen(attackLen, angle, FTConfig.ovalLWTextureRatio);

            if (len > maxLen)
            {
                v = v.normalized * maxLen;
            }

            skillTarget.localPosition = v;

            // The clamp works in local space, but the caller gets the world position.
            return skillTarget.position;
        }

        public void Show(float attackLen=0f, float attackWidth=0f, float attackAngle=0f)
        {
            if (showTarget)
            {
                skillTarget.localScale = Vector3.one * skillTargetScale * attackWidth;
            }

            if (showArrow)
            {
                // The arrow body is rotated around z by attackAngle and stretched to attackLen
                // along x and attackWidth along y, so the head, a child of the body, moves with
                // it.
                skillArrowBody.localEulerAngles = new Vector3(0, 0, attackAngle);
                skillArrowBody.localScale = new Vector3(attackLen, attackWidth, 1);
            }

            // The visibility of each part follows the flags from the last Init, not the arguments
            // given here.
            skillCircle.gameObject.SetActive(showCircle);
            skillArrowBody.gameObject.SetActive(showArrow);
            skillTarget.gameObject.SetActive(showTarget);
        }

        public void Deactive()
        {
            gameObject.SetActive(false);
        }
   }
}
