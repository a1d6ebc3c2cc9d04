/*
 * Shows floating combat text on a uGUI canvas. NewText creates a child Text object, registers it
 * and places it at once. Each Update advances every entry's progress by speed times
 * Time.deltaTime, moves the text to its target's screen point plus height times progress upward,
 * and fades alpha by 1 − progress. An entry whose progress reaches 1, or whose Text object has
 * been destroyed elsewhere, is removed from the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    /// <summary>
    /// 飘字的方向
    /// </summary>
    public enum HudGuidance
    {
        Up
    }

    /// <summary>
    /// 战斗飘字（挂在 Canvas/Hud 上）：文字跟随目标在屏幕上的位置，
    /// 沿方向飘出 height 像素，同时淡出，进度每秒增加 speed，飘完删除
    /// </summary>
    public class HudManager : MonoBehaviour
    {
        //字号按 35 为 1 倍缩放（uGUI 的 Text 按缩放表示字号）
        private const float baseFontSize = 35f;

        private class HudText
        {
            public Text text;
            public Transform target;
            public Color color;
            public float height;
            public float speed;
            public HudGuidance guidance;
            public float progress;
        }

        private readonly List<HudText> texts = new List<HudText>();

        /// <summary>
        /// 新建飘字
        /// </summary>
        /// <param name="text">文字</param>
        /// <param name="target">跟随的目标</param>
        /// <param name="color">颜色</param>
        /// <param name="fontSize">字号</param>
        /// <param name="height">飘动距离</param>
        /// <param name="speed">每秒的进度</param>
        /// <param name="scale">整体缩放</param>
        /// <param name="guidance">飘动方向</param>
        public void NewText(string text, Transform target, Color color, int fontSize, float height, float speed, float scale, HudGuidance guidance)
        {
            var go = new GameObject("HudText");
            go.transform.SetParent(transform, false);
            // Example: fontSize 70 at scale 1 gives localScale 2; fontSize 35 at scale 0.5 gives
            // 0.5.
            go.transform.localScale = Vector3.one * (fontSize / baseFontSize * scale);
            var label = go.AddComponent<Text>();
            label.text = text;
            label.color = color;

            var hudText = new HudText
            {
                text = label,
                target = target,
                color = color,
                height = height,
                speed = speed,
                guidance = guidance
            };
            texts.Add(hudText);
            UpdateText(hudText);
        }

        private void Update()
        {
            // Iterates backwards so RemoveAt(i) does not skip the entry after the removed one.
            for (int i = texts.Count - 1; i >= 0; i--)
            {
                HudText hudText = texts[i];
                hudText.progress += hudText.speed * Time.deltaTime;
                if (hudText.progress >= 1f || hudText.text == null)
                {
                    if (hudText.text != null)
                    {
                        Destroy(hudText.text.gameObject);
                    }
                    texts.RemoveAt(i);
                    continue;
                }
                UpdateText(hudText);
            }
        }

        private void UpdateText(HudText hudText)
        {
            Vector3 offset = Vector3.zero;
            switch (hudText.guidance)
            {
                case HudGuidance.Up:
                    // Example: height 100 at progress 0.4 puts the text 40 units above the
                    // target's screen point.
                    offset.y = hudText.height * hudText.progress;
                    break;
            }
            Camera cam = Camera.main;
            // Without a target or a main camera the text keeps its last position but still fades.
            if (hudText.target != null && cam != null)
            {
                hudText.text.transform.position = cam.WorldToScreenPoint(hudText.target.position) + offset;
            }
            Color color = hudText.color;
            // Example: alpha 1 at progress 0.25 gives 0.75; with speed 2 the text is gone after
            // half a second of scaled time.
            color.a *= 1f - hudText.progress;
            hudText.text.color = color;
        }
    }
}
