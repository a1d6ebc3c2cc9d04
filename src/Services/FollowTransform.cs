/*
 * Component that copies a target's position plus a fixed offset onto its own transform, once in
 * Init and then in every Update.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 跟随目标：每帧把位置设为目标位置加偏移；目标为空（或已销毁）时不动
    /// </summary>
    public class FollowTransform : MonoBehaviour
    {
        private Transform target;
        private Vector3 offset;

        public void Init(Transform target, Vector3 offset = default(Vector3))
        {
            this.target = target;
            this.offset = offset;
            // Placing it at once avoids one frame at the old position before the first Update.
            Follow();
        }

        protected virtual void Update()
        {
            Follow();
        }

        private void Follow()
        {
            // Unity's null check also treats a destroyed target as null, so the object simply
            // stays where it was.
            if (target != null)
            {
                transform.position = target.position + offset;
            }
        }
    }
}
