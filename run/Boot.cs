// 启动：代替 Unity 的启动场景，创建根对象并登记其它场景的根对象
using System;
using System.Text;
using UnityEngine;
using LORVETRO;

/// <summary>
/// Creates the startup objects in code and can print the live object tree as text for the host's
/// "screen" command.
/// </summary>
public static class Boot
{
    // 启动场景：Audio、GoCache 以及挂着 FTGame、FTMain 和调试面板 UIGameDebug 的主对象
    public static void Start()
    {
        // Each GameScene prefab is renamed back to its plain root name, because Instantiate adds a
        // "(Clone)" suffix to the copy.
        Host.RegisterScene("GameScene", () =>
        {
            // 游戏场景的根对象（data/Scenes/GameScene/*.prefab.json）：代码按名字找的相机与画布，以及挂着 GameFacade 的对象
            foreach (string root in new[] { "AllCamera", "Canvas", "GameFacade" })
                UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/GameScene/" + root)).name = root;
        });
        // MainScene gets an empty builder, so loading it adds no extra roots.
        Host.RegisterScene("MainScene", () => { });

        GameObject audio = new GameObject("Audio");
        new GameObject("bgm").transform.SetParent(audio.transform);
        GameObject goCache = new GameObject("GoCache");
        // Audio, together with its bgm child, and GoCache are kept across scene loads. Main is not
        // marked this way.
        UnityEngine.Object.DontDestroyOnLoad(audio);
        UnityEngine.Object.DontDestroyOnLoad(goCache);

        GameObject main = new GameObject("Main");
        main.AddComponent<FTGame>();
        main.AddComponent<FTMain>();
        main.AddComponent<UIGameDebug>();
    }

    // 屏幕：活动对象的树，以及每个标签（NGUI 的 UILabel、uGUI 的 Text）显示的文字
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Host.Roots)
            Print(root.transform, 0, sb);
        return sb.ToString();
    }

    /// <summary>
    /// Walks the tree depth-first and indents two spaces per level, so a child of a root prints as
    /// "  Name". An inactive object is skipped together with its whole subtree.
    /// </summary>
    static void Print(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf)
            return;
        sb.Append(' ', depth * 2).Append(t.name);
        UILabel label = t.GetComponent<UILabel>();
        UnityEngine.UI.Text text = t.GetComponent<UnityEngine.UI.Text>();
        // When an object has both kinds of label, the UILabel text is used. Null or empty text
        // adds nothing after the name.
        string shown = label != null ? label.text : text != null ? text.text : null;
        if (!string.IsNullOrEmpty(shown))
            sb.Append(" \"").Append(shown).Append('"');
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++)
            Print(t.GetChild(i), depth + 1, sb);
    }
}
