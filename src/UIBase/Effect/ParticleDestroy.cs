/*
 * On Start, destroys the object after the longest constant start lifetime among all child particle
 * systems, inactive ones included. With no particle systems the delay is 0.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 一次性的粒子：最长的粒子寿命过后删除物体
    /// </summary>
    public class ParticleDestroy : MonoBehaviour
    {
        //粒子名（掉落金币等），便于区分
        public string parstr;

        private void Start()
        {
            float lifeTime = 0;
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                lifeTime = Mathf.Max(lifeTime, ps.main.startLifetime.constant);
            }
            Destroy(gameObject, lifeTime);
        }
    }
}
