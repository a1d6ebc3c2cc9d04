/*
 * Applies one sorting order to every child particle renderer and, once an order has been set,
 * applies it again each time the object is enabled.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 设置特效下所有粒子的渲染层级（包括未激活的），设置过后每次激活再设置一次，包含后加的粒子
    /// </summary>
    public class ParticleSortingOrder : MonoBehaviour
    {
        private int _sorting;
        private bool hasSet;

        public int sorting
        {
            get { return _sorting; }
            set { Set(value); }
        }

        public void Set(int order)
        {
            _sorting = order;
            hasSet = true;
            foreach (ParticleSystemRenderer render in GetComponentsInChildren<ParticleSystemRenderer>(true))
            {
                render.sortingOrder = order;
            }
        }

        private void OnEnable()
        {
            // Before any Set, the renderers keep their own orders. Reapplying here also covers
            // renderers that were added while the object was disabled.
            if (hasSet)
            {
                Set(_sorting);
            }
        }
    }
}
