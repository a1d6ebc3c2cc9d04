/*
 * Grows this object from zero to a target local scale over 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class ObjectScale : MonoBehaviour
    {
        public void Scale(Vector3 value)
        {
            StartCoroutine(IEScale(value));
        }

        IEnumerator IEScale(Vector3 value)
        {
            // The ratio timeCount/0.2 rises from 0 by frame time. The loop can stop just short of
            // 1, so the exact value is set after it.
            for (float timeCount = 0, timeMax = 0.2f; timeCount <= timeMax; timeCount += Time.deltaTime)
            {
                Vector3 v = Vector3.Lerp(Vector3.zero, value, timeCount / timeMax);
                transform.localScale = v;
                yield return null;
            }
            transform.localScale = value;
        }
    }
}
