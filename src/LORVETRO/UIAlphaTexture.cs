/*
 * At Start, sets this object's UITexture alpha to 0.98, but only in handheld mode unless
 * onlyHandheld is cleared.
 */
using UnityEngine;

namespace LORVETRO
{
    public class UIAlphaTexture : MonoBehaviour
    {
        public bool onlyHandheld = true;

        void Start()
        {
            if (onlyHandheld && !FTConfig.HandheldMode)
            {
                return;
            }

            UITexture tex = gameObject.GetComponent<UITexture>();
            if (tex)
                tex.alpha = 0.98f;
        }

    }
}
