/*
 * Holds a target's flags and visuals. OnEnable clears hitRange and fullFlag, the Active and
 * UnActive methods set them, and Disable sets the Animator integer "state" to 2.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GunTarget : MonoBehaviour
    {
        public bool hitRange;
        public bool fullFlag;
        private void OnEnable()
        {
            hitRange = false;
            fullFlag = false;
        }
        public void SetOvalRange(float attackRange)
        {
            // Scales the child "sprite" by 0.465 * attackRange and divides y by
            // FTConfig.ovalLWTextureRatio. Range 2 with ratio 2 gives (0.93, 0.465, 0.93).
            // MeshRenderers under this object then sort at mapSortOrder + 49.
            FTHelper.FindChildNode(gameObject, "sprite").localScale = new Vector3(1, 1 / FTConfig.ovalLWTextureRatio, 1) * 0.465f * attackRange;
            int offset = FTConfig.mapSortOrder + 49;
            FTHelper.SetRenderOrder<MeshRenderer>(transform, offset);
        }
        public void ActiveHit()
        {
            hitRange = true;
        }
        public void UnActiveHit()
        {
            hitRange = false;
        }

        public void ActiveFull()
        {
            fullFlag = true;
        }
        public void Disable()//充满种子相关内容都会调用该方法
        {
            GetComponent<Animator>().SetInteger("state", 2);
        }
    }

}
