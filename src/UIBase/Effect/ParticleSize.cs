/*
 * Multiplies each child particle system's start size and emission shape scale and position by a
 * factor. The factor always applies to the values recorded the first time that system is seen.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 按倍数缩放粒子特效：以第一次缩放前的大小为准，缓存池里反复使用不会累积
    /// </summary>
    public class ParticleSize : MonoBehaviour
    {
        private class OriginSize
        {
            public float startSizeX;
            public float startSizeY;
            public Vector3 shapeScale;
            public Vector3 shapePosition;
        }

        private readonly Dictionary<ParticleSystem, OriginSize> originSizes = new Dictionary<ParticleSystem, OriginSize>();

        public void Init(float scale)
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                ParticleSystem.MainModule main = ps.main;
                ParticleSystem.ShapeModule shape = ps.shape;
                // Values are recorded once per system: Init(2) followed by Init(0.5) leaves half
                // the original size, not the original. A system added later is recorded at the
                // size it has at that point.
                if (!originSizes.TryGetValue(ps, out OriginSize origin))
                {
                    origin = new OriginSize
                    {
                        startSizeX = main.startSizeX.constant,
                        startSizeY = main.startSizeY.constant,
                        shapeScale = shape.scale,
                        shapePosition = shape.position
                    };
                    originSizes.Add(ps, origin);
                }
                // Only the constant value of each start-size curve is read, and the result is
                // written back as a constant.
                main.startSizeX = origin.startSizeX * scale;
                main.startSizeY = origin.startSizeY * scale;
                shape.scale = origin.shapeScale * scale;
                shape.position = origin.shapePosition * scale;
            }
        }
    }
}
