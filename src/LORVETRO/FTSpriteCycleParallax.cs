/*
 * Each frame, including in edit mode, sets the sibling FTSpriteCycle's scroll position to the
 * target's world X times factorX.
 */
using UnityEngine;


namespace LORVETRO
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(FTSpriteCycle))]
    public class FTSpriteCycleParallax : MonoBehaviour
    {
        public Transform target;
        public float factorX;

        FTSpriteCycle spriteCicle;

        private void Awake()
        {
            spriteCicle = GetComponent<FTSpriteCycle>();
        }

        private void Start()
        {
        }

        private void Update()
        {
            if (target && spriteCicle)
            {
                // For example, factorX 0.5 with the target at x 10 sets position 5, so the strip
                // scrolls at half the target's speed.
                spriteCicle.position = target.position.x * factorX;
                Vector3 localPosition = transform.localPosition;
                transform.localPosition = localPosition;
            }
        }
    }
}
