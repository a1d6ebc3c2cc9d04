/*
 * While enabled, including in edit mode, sets a replacement shader on this object's camera for the
 * CanBeReplace shader tag. It clears the replacement when disabled.
 */
namespace LORVETRO
{
    using UnityEngine;

    [ExecuteInEditMode]
    public class TimeStopCameraNeed : MonoBehaviour
    {
        public Shader ReplacementShader;

        void OnEnable()
        {
            // 设置当替代着色器生效并渲染时传递给着色器的替代值。该值会绑定到替代标签
            if (ReplacementShader != null)
            {
                GetComponent<Camera>().SetReplacementShader(ReplacementShader, "CanBeReplace");
                Debug.LogError("success");
            }
        }

        void OnDisable()
        {
            // 清除摄像机的替代着色器.
            GetComponent<Camera>().ResetReplacementShader();
            Debug.LogError("close");
        }
    }
}
