using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// Each frame, points an icon at the ShiLing and draws a line from a marker child to the
    /// ShiLing.
    /// </summary>
    public class SighFollow : MonoBehaviour
    {
        Transform iconTrans;
        Transform iconTransLinePos;
        LineRenderer line;

        void Awake()
        {
            iconTrans = FTHelper.FindChildNode(gameObject, "图标");
            iconTransLinePos = FTHelper.FindChildNode(gameObject, "图标LinePos");
            line = FTHelper.FindChildNodeComponent<LineRenderer>(gameObject, "line");
        }

        void Update()
        {
            // Skipped while the ShiLing is absent, which leaves the line where it was last drawn.
            if (Stars.SingletonMonoBehaviour<PlayerService>.Instance.ShiLing != null)
            {
                Vector3 shilingPos = Stars.SingletonMonoBehaviour<PlayerService>.Instance.ShiLing.transform.position;
                Vector3 sightPos = iconTransLinePos.transform.position;
                // The angle is measured from the x axis, from the icon to the ShiLing, and becomes
                // the icon's z rotation.
                float angle = FTGraphic.LineToStartXAngle(iconTrans.transform.position, shilingPos);
                iconTrans.localEulerAngles = new Vector3(0, 0, angle);
                line.SetPosition(0, sightPos);
                line.SetPosition(1, shilingPos);
            }
        }
    }
}
