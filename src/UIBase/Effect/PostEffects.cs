using UnityEngine;

namespace LORVETRO
{
    // 相机后处理：只保存参数（开关用 enabled），无头运行不绘制

    /// <summary>
    /// 主相机描边
    /// </summary>
    public class OutlinePostEffect : MonoBehaviour
    {
    }

    /// <summary>
    /// 角色相机上的角色阴影
    /// </summary>
    public class ShadowOnRolePostEffect : MonoBehaviour
    {
    }

    /// <summary>
    /// 小地图相机：遮罩与着色
    /// </summary>
    public class MiniMapPostEffect : MonoBehaviour
    {
        public Shader shader;
        public Shader colorShader;
    }

    /// <summary>
    /// 时停的黑白网点效果
    /// </summary>
    public class CameraBlackWhite : MonoBehaviour
    {
        public float DotSize;
        public float _SmoothEnd;
    }
}
