/*
 * Lays a list of sprite transforms out in a row, spaced xRange apart, and scrolls them as a
 * wrapping strip. Setting position shifts every sprite by the position modulo the strip width,
 * wraps sprites that leave the strip to its other end, then shifts the whole strip left by a
 * fraction of its width. The component also runs in edit mode, so Awake lays the strip out at
 * position 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace LORVETRO
{
    [ExecuteInEditMode]
    public class FTSpriteCycle : MonoBehaviour
    {
        public List<Transform> spriteTransformList = new List<Transform>();
        public float xRange;
        [Range(0f, 1f)]
        public float offset;
        private float totalWidth = 1;

        private float mPosition;
        public float position
        {
            get
            {
                return mPosition;
            }
            set
            {
                float scaleX = transform.localScale.x;
                mPosition = value;
                if(scaleX > 0)
                {
                    // The position is divided by the X scale so that the shift is in local units.
                    // A zero or negative scale leaves it unscaled.
                    mPosition /= scaleX;
                }
                int count = spriteTransformList.Count;
                Vector3 tempPos = Vector3.zero;
                // Each sprite is reset to its unshifted slot first. Null entries are skipped and
                // add no width.
                totalWidth = 0f;
                for (int i = 0; i < count; i++)
                {
                    Transform tempTransfrom = spriteTransformList[i];
                    if (tempTransfrom)
                    {
                        tempTransfrom.localPosition = tempPos;
                        tempPos.x += xRange;
                        totalWidth += xRange;
                    }
                }

                // Example: xRange 2 with three sprites gives width 6, and position 7 gives a shift
                // of 1, so the sprites sit at 1, 3 and 5. C# % keeps the sign, so -7 gives -1.
                // With no live sprites the width is 0 and this is NaN, but the next loop then
                // changes nothing.
                float tempPosition = mPosition % totalWidth;
                for (int i = 0; i < count; i++)
                {
                    Transform tempTransfrom = spriteTransformList[i];

                    if (tempTransfrom)
                    {
                        Vector3 m = tempTransfrom.localPosition + Vector3.right * tempPosition;
                        // A sprite pushed to -xRange or below jumps forward by the width. For
                        // example, width 6 with shift -5 moves the sprite at 0 to -5, and then to
                        // 1.
                        if (m.x <= -xRange)
                        {
                            m.x += totalWidth;
                        }
                        else if (m.x > totalWidth)
                        {
                            m.x -= totalWidth;
                        }
                        // For example, offset 0.5 on width 6 moves every sprite left by 3.
                        m.x -= offset * totalWidth;
                        tempTransfrom.localPosition = m;
                    }
                }
            }
        }

        private void Awake()
        {
            position = 0;
        }
    }
}
