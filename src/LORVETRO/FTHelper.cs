/*
 * Static helpers for a Unity game with no state of their own. They cover several jobs: searching
 * and clearing scene hierarchies, restyling renderers and UI widgets, and parsing config strings
 * into vectors and text markup. Others pick window sizes against the screen, serialize objects
 * with BinaryFormatter, open a folder through cmd on a worker thread, and sort integer ids and map
 * enums into categories by numeric range. GetCharacterName, GetCharacterType and GetMapRange call
 * those range predicates in a fixed order, and the first match wins, so a changed range must stay
 * consistent with each chain. The window-size methods all start from GetWindowSizeName.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using Object2 = System.Object;

namespace LORVETRO
{
  /// <summary>
  /// 游戏工具的静态函数类;
  /// </summary>
  public static class FTHelper
  {

    #region 设置节点

    /// <summary>
    /// 查找子节点
    /// </summary>
    /// <param name="goParent"></param>
    /// <param name="childName"></param>
    /// <returns></returns>
    public static Transform FindChildNode(this GameObject goParent, string childName)
    {
      // Returns null when goParent is null or no descendant has the name.
      Transform findChild = null;
      if (goParent != null)
      {
        // Transform.Find looks only at direct children, though it also accepts a slash-separated
        // path such as "a/b" relative to goParent.
        findChild = goParent.transform.Find(childName);
        if (findChild == null)
        {
          //子目录中没有，查找孙子目录
          foreach (Transform childSelect in goParent.transform)
          {
            // Depth-first: the whole subtree of one child is searched before the next child is
            // tried. Each level checks its direct children before going deeper. If child A has a
            // match three levels down and child B has a match one level down, the one under A is
            // returned because A comes first.
            findChild = FindChildNode(childSelect.gameObject, childName);
            if (findChild != null)
            {
              return findChild;
            }
          }
        }
      }
      return findChild;
    }

    /// <summary>
    /// 查找节点类型；
    /// </summary>
    /// <param name="goParent"></param>
    /// <param name="childName"></param>
    /// <returns></returns>
    public static T FindChildNodeComponent<T>(this GameObject goParent, string childName) where T : Component
    {
      Transform findChild = null;
      // Finds the first node by name (same search order as FindChildNode) and only then asks that
      // node for T. A deeper node with the same name that does carry T is never considered, and
      // null comes back.
      findChild = FindChildNode(goParent, childName);
      if (findChild != null)
      {
        return findChild.gameObject.GetComponent<T>();
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// 把子节点添加到父节点;
    /// </summary>
    /// <param name="parents"></param>
    /// <param name="child"></param>
    public static void AddChildNodeToParentNode(Transform parents, Transform child)
    {
      // Passing false keeps the local values rather than the world pose. The three lines after it
      // then snap the child onto the parent's origin with unit scale and no rotation.
      child.SetParent(parents, false);
      child.localPosition = Vector3.zero;
      child.localScale = Vector3.one;
      child.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// 清除自节点；
    /// </summary>
    /// <param name="t"></param>
    public static void DestroyChildrenImmediate(this Transform t)
    {
      // DestroyImmediate removes the child at once, so childCount drops each pass and index 0
      // always holds the next remaining child.
      while (t.childCount != 0)
        Object.DestroyImmediate(t.GetChild(0).gameObject);
    }

    /// <summary>
    /// 清除自节点；
    /// </summary>
    /// <param name="t"></param>
    public static void DestroyChildren(Transform t)
    {
      // Object.Destroy only takes effect at the end of the frame, so childCount would never drop
      // inside this loop. Detaching each child first is what shrinks childCount and ends the loop.
      while (t.childCount != 0)
      {
        Transform tran = t.GetChild(0);
        //销毁前需要现解绑父节点
        tran.SetParent(null);
        Object.Destroy(tran.gameObject);
      }
    }

    /// <summary>
    /// 使无效节点；
    /// </summary>
    /// <param name="t"></param>
    public static void InactiveChildren(Transform t, List<string> ignoreList = null)
    {
      // Only direct children are switched off; grandchildren keep their own active flag, and t
      // itself stays active.
      if (t == null || t.childCount == 0)
        return;
      for (int i = 0; i < t.childCount; i++)
      {
        GameObject child = t.GetChild(i).gameObject;
        // ignoreList matches on exact GameObject names; a null list deactivates every direct
        // child.
        if (ignoreList != null && ignoreList.Contains(child.name))
          continue;
        child.SetActive(false);
      }
    }

    /// <summary>
    /// 设置子节点Layer;
    /// </summary>
    /// <param name="t"></param>
    /// <param name="layer"></param>
    public static void SetChildLayer(Transform t, int layer)
    {
      // Sets the layer on t first and then recurses, so the whole subtree, root included, ends up
      // on the same layer.
      t.gameObject.layer = layer;
      for (int i = 0; i < t.childCount; i++)
        SetChildLayer(t.GetChild(i), layer);

    }

    #endregion

    #region 设置碰撞框

    /// <summary>
    /// 添加碰撞范围
    /// </summary>
    /// <param name="radius"></param>
    /// <param name="offset"></param>
    public static void AddCircleCollider(GameObject go, float radius, Vector2 offset, bool trigger = true)
    {
      // Each call adds another CircleCollider2D, even when go already has one. By default the
      // collider is a trigger, reporting overlaps rather than blocking.
      CircleCollider2D cc = go.AddComponent<CircleCollider2D>();
      cc.isTrigger = trigger;
      cc.offset = offset;
      cc.radius = radius;
    }

    #endregion

    #region 触发器

    /// <summary>
    /// 给物体添加事件触发事件 
    /// </summary>
    /// <param name="obj">组件物体</param>
    /// <param name="eventType">触发器类型</param>
    /// <param name="callback">触发触发函数</param>
    public static void AddEventTriggerEvent(this GameObject obj, EventTriggerType eventType, UnityEngine.Events.UnityAction<BaseEventData> callback)
    {
      EventTrigger.Entry eventEntry = null;
      // Either reuses the EventTrigger already on obj or adds one.
      EventTrigger eventTrigger = obj.GetComponent<EventTrigger>();
      if (eventTrigger != null)
      {
        foreach (var one in eventTrigger.triggers)
        {
          if (one.eventID == eventType)
          {
            eventEntry = one;
            // Old listeners on an existing entry for this event type are dropped, so the callback
            // replaces rather than joins them. Only the first entry with a matching eventID is
            // reused.
            eventEntry.callback.RemoveAllListeners();
            break;
          }
        }
      }
      else
        eventTrigger = obj.AddComponent<EventTrigger>();

      // A new entry is needed when no trigger existed or no entry had this event type. The entry
      // gets its own TriggerEvent so AddListener has a target.
      if (eventEntry == null)
      {
        eventEntry = new EventTrigger.Entry();
        eventEntry.eventID = eventType;
        eventEntry.callback = new EventTrigger.TriggerEvent();
        eventTrigger.triggers.Add(eventEntry);
      }
      // After this call the entry for eventType holds the new callback; listeners that other
      // entries registered for the same type stay in place.
      eventEntry.callback.AddListener(callback);
    }

    #endregion

    #region 渲染

    /// <summary>
    /// 设置渲染效果
    /// </summary>
    /// <param name="material"></param>
    public static void SetRenderShader<T>(Transform p, Material material, List<string> ignoreList = null) where T : Renderer
    {
      // Passing true includes inactive objects, and the search also covers p itself, not just its
      // children.
      var arr = p.GetComponentsInChildren<T>(true);
      foreach (var one in arr)
      {
        // ignoreList compares each renderer's GameObject name; a null list leaves no renderer out.
        if (ignoreList != null && ignoreList.Contains(one.gameObject.name))
          continue;
        one.material = material;
      }
    }

    /// <summary>
    /// 设置精灵颜色
    /// </summary>
    /// <param name="p"></param>
    /// <param name="color"></param>
    public static void SetSpriteRendererColor(Transform p, Color color, RenderAction action = null)
    {
      // Includes inactive children and p itself. action, when given, runs on each renderer right
      // after its colour is set, so it sees the new colour.
      var arr = p.GetComponentsInChildren<SpriteRenderer>(true);
      foreach (var one in arr)
      {
        one.color = color;
        if (action != null)
          action(one);
      }
    }

    /// <summary>
    /// Per-renderer callback used by SetSpriteRendererColor and AddRenderOrder for extra work after
    /// their own change.
    /// </summary>
    public delegate void RenderAction(Renderer one);

    public static void SetUIWidgetColor<T>(GameObject obj, Color color) where T : UIWidget
    {
      // Unlike the Renderer helpers, this search has no includeInactive argument, so widgets on
      // inactive objects keep their old colour.
      var arr = obj.GetComponentsInChildren<T>();
      foreach (var one in arr)
      {
        one.color = color;
      }
    }

    public static void SetUIWidgetMaterial<T>(GameObject obj, Material mat, string ignoreTag = null) where T : UIWidget
    {
      var arr = obj.GetComponentsInChildren<T>();
      foreach (var one in arr)
      {
        // Widgets whose GameObject carries ignoreTag keep their material; with a null ignoreTag
        // every active widget is changed.
        if (ignoreTag != null && one.gameObject.CompareTag(ignoreTag))
          continue;
        one.material = mat;
      }
    }

    /// <summary>
    /// 设置排序层级
    /// </summary>
    /// <param name="p"></param>
    /// <param name="order"></param>
    public static void SetRenderOrder<T>(Transform p, int order) where T : Renderer
    {
      // Overwrites each order with the same value, so the relative stacking among p's renderers is
      // lost, unlike AddRenderOrder.
      var arr = p.GetComponentsInChildren<T>(true);
      foreach (var one in arr)
      {
        one.sortingOrder = order;
      }
    }

    /// <summary>
    /// 添加排序层级
    /// </summary>
    /// <param name="p"></param>
    /// <param name="baseOrder"></param>
    public static void AddRenderOrder<T>(Transform p, int baseOrder, RenderAction action = null) where T : Renderer
    {
      var arr = p.GetComponentsInChildren<T>(true);
      foreach (var one in arr)
      {
        // Adds rather than sets, so the relative stacking inside p survives. Orders 0, 1 and 3
        // with baseOrder 10 become 10, 11 and 13. A second call adds 10 again.
        one.sortingOrder += baseOrder;
        if (action != null)
          action(one);
      }
    }

    #endregion 

    #region 列表功能

    /// <summary>
    /// 上移一层；
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <param name="index"></param>
    public static bool UpwardListItem<T>(List<T> list, int index)
    {
      // Valid indices are 1 through Count-1, since index 0 has nothing above it. With three items,
      // index 2 swaps with index 1; index 0 or 3 returns false and leaves the list as it was.
      if (index > 0 && index < list.Count)
      {
        Swap(list, index, index - 1);
        return true;
      }
      return false;
    }

    /// <summary>
    /// 下移一层；
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static bool DownListItem<T>(List<T> list, int index)
    {
      // Valid indices are 0 through Count-2, since the last item has nothing below it. With three
      // items, index 2 returns false. An empty list fails every index.
      if (index >= 0 && index < list.Count - 1)
      {
        Swap(list, index, index + 1);
        return true;
      }
      return false;
    }


    /// <summary>
    /// 交换顺序；
    /// </summary>
    /// <param name="list"></param>
    /// <param name="index1"></param>
    /// <param name="index2"></param>
    private static void Swap<T>(List<T> list, int index1, int index2)
    {
      // Plain three-step swap through a temporary. Callers check both indices first, so this
      // method has no bounds check of its own.
      var item = list[index1];
      list[index1] = list[index2];
      list[index2] = item;
    }

    #endregion

    #region 动画设置;

    /// <summary>
    /// 移动动画;
    /// </summary>
    /// <param name="go"></param>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="isWorldSpace"></param>
    /// <param name="duration"></param>
    public static void MoveAnimation(GameObject go, Vector3 from, Vector3 to, bool isWorldSpace = false, float duration = 0.5f)
    {
      // Begin creates or fetches the tween on go and starts it. The fields set below then override
      // its start and end points.
      TweenPosition tweenPos = UITweener.Begin<TweenPosition>(go, duration);
      tweenPos.from = from;
      tweenPos.to = to;
      tweenPos.duration = duration;
      // With worldSpace true, from and to are world positions; otherwise they are local positions
      // relative to go's parent.
      tweenPos.worldSpace = isWorldSpace;
      // Plays from start to end a single time with an ease-in curve, slow at first and faster near
      // the end.
      tweenPos.style = UITweener.Style.Once;
      tweenPos.method = UITweener.Method.EaseIn;
    }

    #endregion

    #region 表格配置

    /// <summary>
    /// 设置透明度
    /// </summary>
    /// <param name="spriteRenderer"></param>
    /// <param name="alhpa"></param>
    public static void SetAlpha(SpriteRenderer spriteRenderer, float alhpa)
    {
      // Color is a struct, so the value is copied, edited and assigned back; changing
      // spriteRenderer.color.a in place would not compile.
      var oldColor = spriteRenderer.color;
      oldColor.a = alhpa;
      spriteRenderer.color = oldColor;
    }

    /// <summary>
    /// 转换坐标字符串
    /// </summary>
    public static Vector3 TranslatePosString(this string posStr, float directionX = 1f)
    {
      Vector3 ret = Vector3.zero;
      // A null or empty string gives Vector3.zero. Otherwise at least two comma-separated parts
      // are needed, because arr[1] is read unconditionally.
      if (!string.IsNullOrEmpty(posStr))
      {
        string[] arr = posStr.Split(',');
        float xNum, yNum;
        // TryParse leaves 0 in the output when a part does not parse, so "abc,4" yields x 0 and y
        // 4 instead of throwing.
        float.TryParse(arr[0], out xNum);
        float.TryParse(arr[1], out yNum);
        // directionX mirrors the x value: "3,4" with directionX -1 gives (-3, 4, 0). z is always
        // 0.
        ret.x = xNum * directionX;
        ret.y = yNum;
      }
      return ret;
    }

    /// <summary>
    /// 转换坐标字符串
    /// </summary>
    public static Vector3 TransVector3(string vectorStr)
    {
      string[] arr = vectorStr.Split(',');
      Vector3 vec = Vector3.zero;
      // The part count picks how many axes are filled: "1,2" gives (1, 2, 0). A string with more
      // than three parts matches no case and returns Vector3.zero. float.Parse throws on any part
      // that is not a number.
      switch (arr.Length)
      {
        case 1:
          vec.x = float.Parse(arr[0]);
          break;
        case 2:
          vec.x = float.Parse(arr[0]);
          vec.y = float.Parse(arr[1]);
          break;
        case 3:
          vec.x = float.Parse(arr[0]);
          vec.y = float.Parse(arr[1]);
          vec.z = float.Parse(arr[2]);
          break;
      }
      return vec;
    }

    /// <summary>
    /// 转换坐标字符串
    /// </summary>
    public static Vector2 TransVector2(string vectorStr)
    {
      string[] arr = vectorStr.Split(',');
      // Needs at least two comma-separated numeric parts. Any parts after the second are ignored,
      // so "1,2,3" gives (1, 2).
      Vector2 vec = new Vector2(float.Parse(arr[0]), float.Parse(arr[1]));
      return vec;
    }

    /// <summary>
    /// 换行
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static string WrapLine(this string text)
    {
      // Turns each "<n>" token in config text into a real newline; null or empty input gives an
      // empty string rather than null.
      if (!string.IsNullOrEmpty(text))
        return text.Replace("<n>", "\n");
      else
        return "";
    }

    #endregion

    #region 字符串功能

    /// <summary>
    /// 文本加粗
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static string BoldText(this string text)
    {
      // Wraps the text in [b]...[/b] bold markup; empty input returns "" with no tags around it.
      if (!string.IsNullOrEmpty(text))
        return "[b]" + text + "[/b]";
      else
        return "";
    }


    /// <summary>
    /// 文本颜色
    /// </summary>
    /// <param name="s"></param>
    /// <param name="color"></param>
    /// <returns></returns>
    public static string ColorText(string s, Color color)
    {
      // ToHtmlStringRGB writes six hex digits without alpha, so Color.red with s "Hi" gives
      // "[FF0000]Hi[-]", where [-] ends the colour.
      return string.Format("[{0}]{1}[-]", ColorUtility.ToHtmlStringRGB(color), s);
    }

    /// <summary>
    /// 剪辑文本;
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static string TrimText(this string text)
    {
      // Trims the whitespace at both ends first, then removes every '\n' left inside the text;
      // '\r' characters are kept.
      if (!string.IsNullOrEmpty(text))
        return text.Trim().Replace("\n", "");
      else
        return "";
    }

    /// <summary>
    /// 合并空格
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static string UnWrapSpace(string text)
    {
      // Each ordinary space becomes a no-break space (U+00A0), so the text reads the same but
      // cannot wrap at those spaces.
      if (!string.IsNullOrEmpty(text))
        return text.Replace(" ", "\u00A0");
      else
        return "";
    }

    #endregion

    #region 随机概率

    /// <summary>
    /// 百分比概率随机
    /// </summary>
    /// <param name="percent"></param>
    /// <returns></returns>
    public static bool Probability(int percent)
    {
      // The integer Range excludes its upper bound, so it yields 0 to 99. With percent 30, rolls 0
      // to 29 succeed, 30 chances in 100. A percent of 0 or less never passes, and 100 or more
      // always does.
      if (UnityEngine.Random.Range(0, 100) < percent)
        return true;
      else
        return false;
    }

    #endregion

    #region 系统功能

    /// <summary>
    /// 获取屏幕分辨率大小
    /// </summary>
    /// <returns></returns>
    public static Vector2 GetScreenSize()
    {
      return new Vector2(Screen.width, Screen.height);
    }

    /// <summary>
    /// 获取最大屏幕分辨率
    /// </summary>
    /// <returns></returns>
    public static int[] GetFullScreenSize()
    {
      // Starts from the current resolution and scans every mode the display reports, so the result
      // is never narrower than the current screen.
      Resolution[] availableResolutions = Screen.resolutions;
      Resolution currentResolution = Screen.currentResolution;
      int maxWidth = currentResolution.width;
      int maxHeight = currentResolution.height;

      UnityEngine.Debug.Log("当前屏幕分辨率：" + maxWidth.ToString() + "x" + maxHeight.ToString());

      for (int i = 0; i < availableResolutions.Length; i++)
      {
        // A wider mode replaces the best so far, along with its height.
        if (availableResolutions[i].width > maxWidth)
        {
          maxWidth = availableResolutions[i].width;
          maxHeight = availableResolutions[i].height;
        }

        // At equal width the taller mode wins. Current 1920x1080 with modes 1280x720, 2560x1440
        // and 2560x1600 gives 2560x1440 first, then 2560x1600 through this check.
        if (availableResolutions[i].width == maxWidth && maxHeight < availableResolutions[i].height)
        {
          maxWidth = availableResolutions[i].width;
          maxHeight = availableResolutions[i].height;
        }
      }

      UnityEngine.Debug.Log("最大屏幕分辨率：" + maxWidth.ToString() + "x" + maxHeight.ToString());

      // Returned as a two-element array, width then height, which is the shape GetWindowSize
      // expects for fullScreenSize.
      int[] sizing = new int[] { maxWidth, maxHeight };
      return sizing;
    }

    /// <summary>
    /// 解析窗口分辨率字符串
    /// </summary>
    /// <param name="windowSize"></param>
    /// <returns></returns>
    public static int[] ParseWindowSize(EWindowSize windowSize)
    {
      // The enum name with its W letters removed must read as width, an "x", then height. A member
      // named W1280x720 would give { 1280, 720 }. int.Parse throws for any other shape.
      string sizeNumStr = GetWindowSizeName(windowSize);
      string[] sizeStr = sizeNumStr.Split("x");
      int size1 = int.Parse(sizeStr[0]);
      int size2 = int.Parse(sizeStr[1]);
      int[] sizeNum = new int[] { size1, size2 };
      return sizeNum;
    }

    /// <summary>
    /// 呼出窗口大小；
    /// </summary>
    /// <param name="windowSize"></param>
    public static string GetWindowSize(EWindowSize windowSize, int[] fullScreenSize)
    {
      string sizeNumStr = GetWindowSizeName(windowSize);
      string[] sizeStr = sizeNumStr.Split("x");
      int size1 = int.Parse(sizeStr[0]);
      int size2 = int.Parse(sizeStr[1]);
      // The size is returned as text only when it fits inside fullScreenSize on both axes;
      // otherwise the result is null, and callers must handle that.
      if (size1 <= fullScreenSize[0] && size2 <= fullScreenSize[1])
      {
        return sizeNumStr;
      }
      return null;
    }

    /// <summary>
    /// 呼出窗口大小；
    /// </summary>
    /// <param name="windowSize"></param>
    public static string GetWindowSizeName(EWindowSize windowSize)
    {
      // Every W is removed, not only a leading one, and the rest of the name is returned
      // unchanged.
      return windowSize.ToString().Replace("W", "");
    }

    #endregion

    #region 路径查询

    public static Vector3 GetPosWithOffset(this Vector3 targetPos, float range = 0.02f)
    {
      // Range(-10, 10) on ints yields -10 to 9, and only 1 to 9 count as positive. Each sign is
      // therefore +1 with 9 chances in 20 and -1 with 11 chances in 20.
      int index1 = UnityEngine.Random.Range(-10, 10) > 0 ? 1 : -1;
      // Range(10, 15) yields 10 to 14, so with the default range of 0.02 each offset has a size
      // between 0.2 and 0.28.
      float offset1 = UnityEngine.Random.Range(10, 15) * range * index1;
      int index2 = UnityEngine.Random.Range(-10, 10) > 0 ? 1 : -1;
      float offset2 = UnityEngine.Random.Range(10, 15) * range * index2;
      // x and y are jittered independently; z is left at targetPos.z.
      Vector3 offset = new Vector3(offset1, offset2, 0);
      var randPos = targetPos + offset;
      return randPos;
    }

    #endregion

    #region 二进制转换

    /// <summary>
    /// 序列化对象
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static Object2 DepthClone(Object2 obj)
    {
      Object2 retval = new Object2();
      //深度序列化赋值
      using (Stream stream = new MemoryStream())
      {
        // Makes a deep copy by writing the whole object graph to memory and reading it back. obj
        // and everything it references must be marked [Serializable], or Serialize throws.
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize(stream, obj);
        stream.Seek(0, SeekOrigin.Begin);
        retval = formatter.Deserialize(stream);
      }
      return retval;
    }

    /// <summary>
    /// 序列化对象
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static byte[] Object2Bytes(Object2 obj)
    {
      byte[] bytes;
      using (MemoryStream stream = new MemoryStream())
      {
        IFormatter formatter = new BinaryFormatter();
        formatter.Serialize(stream, obj);
        // The array is taken from the stream before the using block disposes it.
        bytes = stream.GetBuffer();
      }
      return bytes;
    }

    /// <summary>
    /// 序列化对象
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static byte[] Object2Bytes(Object2 obj, int size)
    {
      byte[] bytes;
      // size is only the starting capacity; the MemoryStream grows if the serialized data needs
      // more room.
      using (MemoryStream stream = new MemoryStream(size))
      {
        IFormatter formatter = new BinaryFormatter();
        formatter.Serialize(stream, obj);
        bytes = stream.GetBuffer();
      }
      return bytes;
    }

    /// <summary>
    /// 反序列化对象
    /// </summary>
    /// <param name="buff"></param>
    /// <returns></returns>
    public static Object2 Bytes2Object(byte[] buff)
    {
      Object2 obj;
      // buff must hold data written by BinaryFormatter, as from Object2Bytes. The caller casts the
      // returned object to its real type.
      using (MemoryStream stream = new MemoryStream(buff))
      {
        IFormatter formatter = new BinaryFormatter();
        obj = formatter.Deserialize(stream);
      }
      return obj;
    }

    #endregion

    #region 进程服务

    /// <summary>
    /// 打开目录；
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static void OpenDirectory(string path)
    {
      // The folder is opened on a new thread because CmdOpenDirectory waits for cmd to exit, and
      // the calling thread should not wait with it.
      Thread th = new Thread(new ParameterizedThreadStart(CmdOpenDirectory));
      th.Start(path);
    }

    //在pc上是否有cmd；  
    private static void CmdOpenDirectory(Object2 obj)
    {
      // Quote characters are stripped from the path so it cannot end its own quoted argument
      // early. The empty "" after start fills start's window-title slot, so the quoted path is
      // taken as the target.
      Process proc = new Process()
      {
        StartInfo =
        {
          FileName = "cmd.exe",
          Arguments = "/c start \"\" \"" + obj.ToString().Replace("\"", "") + "\"",
        }
      };
      UnityEngine.Debug.Log(proc.StartInfo.Arguments);

      // UseShellExecute must be false for the redirect settings to apply; together with
      // CreateNoWindow this keeps a console window from appearing.
      proc.StartInfo.UseShellExecute = false;
      proc.StartInfo.RedirectStandardInput = true;
      proc.StartInfo.RedirectStandardOutput = true;
      proc.StartInfo.RedirectStandardError = true;
      proc.StartInfo.CreateNoWindow = true; //使用false可以显示窗口，显示cmd窗口;
      proc.Start();

      // Blocks only the worker thread until cmd has finished, then releases the process handle.
      proc.WaitForExit();
      proc.Close();
    }

    #endregion

    #region 角色ID转换

    /// <summary>
    /// 获得角色ID;
    /// </summary>
    /// <param name="trans"></param>
    /// <returns></returns>
    public static int GetCharacterId(Transform trans)
    {
      // Returns -1 when trans is null or has no Character component, so -1 means "no character".
      if (trans != null)
      {
        Character character = trans.GetComponent<Character>();
        if (character != null)
        {
          return character.CharacterId;
        }
      }
      return -1;
    }

    /// <summary>
    /// 获取角色名字
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static string GetCharacterName(this int eid)
    {
      // Falls back to the id as text. 0 returns "0" straight away, and so does any id that none of
      // the range checks below accepts.
      string name = eid + "";
      if (eid == 0)
        return name;

      // The first matching range picks the enum, so order matters. Ids 1 to 99 always use
      // EPlayerId. Id 3044 passes IsMapObject before IsDoor is reached and is named from
      // EObjectId.
      if (IsPlayer(eid))
        name = ((EPlayerId)eid).ToString();
      else if (IsNpc(eid))
        name = ((ENpcId)eid).ToString();
      else if (IsWildlife(eid))
        name = ((EWildlifeId)eid).ToString();
      else if (IsEnemy(eid))
        name = ((EEnemyId)eid).ToString();
      else if (IsMapObject(eid))
        name = ((EObjectId)eid).ToString();
      else if (IsResource(eid))
        name = ((EResouceId)eid).ToString();
      else if (IsDoor(eid))
        name = ((EDoorId)eid).ToString();
      else if (IsProp(eid))
        name = ((EPropId)eid).ToString();
      return name;
    }

    /// <summary>
    /// 获取角色类型；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static ECharacterType GetCharacterType(int eid)
    {
      // IsHero rather than IsPlayer starts this chain, so id 2 and ids 41 to 99 match nothing
      // below and come back as None.
      if (eid == 0)
        return ECharacterType.None;

      if (IsHero(eid))
        return ECharacterType.英雄;
      else if (IsNpc(eid))
        return ECharacterType.Npc;
      else if (IsWildlife(eid))
        return ECharacterType.环境生物;
      else if (IsEnemy(eid))
        return ECharacterType.敌人;
      else if (IsMapObject(eid))
        return ECharacterType.物件;
      else if (IsResource(eid))
        return ECharacterType.资源点;
      else if (IsDoor(eid))
        return ECharacterType.出入口;
      else if (IsProp(eid))
        return ECharacterType.道具;

      return ECharacterType.None;
    }

    /// <summary>
    /// 获取地图的类型；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static EMapRange GetMapRange(EGameMap mapId)
    {
      // The enum value 0 is filtered out here, although IsUnderground would count it as
      // underground.
      if ((int)mapId == 0)
        return EMapRange.None;

      // Checked in this order, first match wins. Town comes before Underground, so a Boss map
      // claimed by both reports 城镇. IsPassage and IsSecondMap are not part of this chain.
      if (IsTown(mapId))
        return EMapRange.城镇;
      else if (IsUnderground(mapId))
        return EMapRange.下水道;
      else if (IsIsland(mapId))
        return EMapRange.海岛;
      else if (IsLuShanHu(mapId))
        return EMapRange.陆珊瑚;
      else if (IsHongShanLin(mapId))
        return EMapRange.红杉林;
      else if (IsSecretTunnel(mapId))
        return EMapRange.暗道;
      else if (IsSwamp(mapId))
        return EMapRange.沼泽;
      else if (IsBambooForest(mapId))
        return EMapRange.竹林副本;
      else if (IsGovernorResidence(mapId))
        return EMapRange.总督府副本;
      else if (IsSnowMountainTower(mapId))
        return EMapRange.雪山塔;
      else if (IsMiniGame(mapId))
        return EMapRange.小游戏;
      return EMapRange.None;
    }

    /// <summary>
    /// 根据ID获取名称；
    /// </summary>
    /// <param name="characterId"></param>
    /// <returns></returns>
    public static string GetPortraitName(int characterId)
    {
      // Starts from the enum name from GetCharacterName; the switch then maps several NPC variants
      // onto one shared portrait key.
      string portraitKey = GetCharacterName(characterId);
      switch (characterId)
      {
        case (int)ENpcId.混混导玩_1:
        case (int)ENpcId.混混导玩_3:
          portraitKey = "混混男";
          break;
        case (int)ENpcId.混混导玩_2:
          portraitKey = "混混女";
          break;
        case (int)ENpcId.羚羊_17:
        case (int)ENpcId.羚羊导玩_1:
          portraitKey = "羚羊男";
          break;
        case (int)ENpcId.羚羊导玩_2:
        case (int)ENpcId.羚羊_11:
          portraitKey = "羚羊女";
          break;
        case (int)ENpcId.走私犯_1:
        case (int)ENpcId.走私犯_2:
        case (int)ENpcId.走私犯_3:
          portraitKey = "走私犯";
          break;
        case (int)ENpcId.总督警卫_1:
        case (int)ENpcId.总督警卫_2:
          portraitKey = "总督警卫";
          break;
        case (int)ENpcId.鬣狗成员:
        case (int)ENpcId.鬣狗教官:
        case (int)ENpcId.鬣狗成员2:
        case (int)ENpcId.鬣狗成员3:
        case (int)ENpcId.鬣狗成员4:
          portraitKey = "鬣狗成员";
          break;
        case (int)ENpcId.码头工人_1:
          // This variant uses the name of a different enum member as its portrait key rather than
          // a fixed string.
          portraitKey = ENpcId.码头工人3.ToString();
          break;
        case (int)ENpcId.总督_1:
        case (int)ENpcId.总督_2:
          portraitKey = "总督";
          break;
      }
      return portraitKey;
    }

    #endregion

    #region 角色状态

    /// <summary>
    /// 是否功能UI；
    /// </summary>
    /// <param name="uiName"></param>
    /// <returns></returns>
    public static bool IsFuntionUI(UIName uiName)
    {
      // UI enum values 180 to 200, both ends included, count as function UIs.
      return (int)uiName >= 180 && (int)uiName <= 200;
    }

    /// <summary>
    /// 主角ID，是否；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsTori(int eid)
    {
      // Both ids also pass IsTimeSoul, and only 51 passes IsHero, since IsHero excludes 2.
      return eid == 2 || eid == 51;
    }

    /// <summary>
    /// 时灵ID，是否；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsTimeSoul(this int eid)
    {
      // && binds tighter than ||, so this reads eid == 2 || (51..80). Id 50 is not a time soul,
      // but 51 and 80 are.
      return eid == 2 || eid > 50 && eid <= 80;
    }

    /// <summary>
    /// 时灵ID，是否；
    /// </summary>
    /// <param name="collision"></param>
    /// <returns></returns>
    public static bool IsTimeSoul(Collider2D collision)
    {
      // True only for colliders tagged "Player" that have a ShiLing component on themselves or an
      // ancestor.
      return collision.CompareTag("Player") && collision.GetComponentInParent<ShiLing>() != null;
    }

    /// <summary>
    /// 英雄ID，是否；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsHero(this int eid)
    {
      // Heroes are ids 1 to 40 with 2 carved out, so IsHero(2) is false even though 2 lies inside
      // the range.
      if (eid == 2)
        return false;
      else
        return eid > 0 && eid <= 40;
    }

    /// <summary>
    /// 英雄ID，是否；
    /// </summary>
    /// <param name="collision"></param>
    /// <returns></returns>
    public static bool IsHero(Collider2D collision)
    {
      return collision.CompareTag("Player") && collision.GetComponentInParent<Hero>() != null;
    }

    /// <summary>
    /// 队友ID，是否；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsTeammate(this int eid)
    {
      // Ids 41 to 50; these sit inside IsPlayer's range but outside IsHero's.
      return eid > 40 && eid <= 50;
    }

    /// <summary>
    /// 角色ID,是否；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsPlayer(this int eid)
    {
      // Covers ids 1 to 99, which spans heroes, teammates, id 2 and the time-soul ids 51 to 80.
      return eid > 0 && eid < 100;
    }

    /// <summary>
    /// 角色ID,是否；
    /// </summary>
    /// <param name="collision"></param>
    /// <returns></returns>
    public static bool IsPlayer(Collider2D collision)
    {
      // Needs both the "Player" tag and a Player component on the collider or an ancestor; either
      // alone gives false.
      return collision.CompareTag("Player") && collision.GetComponentInParent<Player>() != null;
    }

    /// <summary>
    /// NPC的ID，是否，NPC；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsNpc(int eid)
    {
      // NPC ids take the block 100 to 499.
      return eid >= 100 && eid < 500;
    }

    /// <summary>
    /// NPC的ID,是否商店NPC；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsBusiness(int eid)
    {
      // Fixed list of shop NPC ids, all inside the NPC block; any other id, NPC or not, returns
      // false.
      switch (eid)
      {
        case 104:
        case 166:
        case 170:
        case 133:
        case 134:
        case 135:
          return true;
      }
      return false;
    }

    /// <summary>
    /// 是否环境生物，环境生物；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsWildlife(int eid)
    {
      // Environment creatures take 500 to 999.
      return eid >= 500 && eid < 1000;
    }

    /// <summary>
    /// 是否敌人，战斗生物；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsEnemy(this int eid)
    {
      // Enemies take 1000 to 2999, so every boss id (2000 to 2999) also passes here.
      return eid >= 1000 && eid < 3000;
    }

    /// <summary>
    /// 是否角色；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsRole(this int eid)
    {
      // Any id from 1 to 2999, the players, NPCs, wildlife and enemy blocks together.
      return eid > 0 && eid < 3000;
    }

    /// <summary>
    /// 是否Boss；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsBoss(int eid)
    {
      // Bosses are the top of the enemy block, 2000 to 2999.
      return eid >= 2000 && eid < 3000;
    }

    /// <summary>
    /// 不是NPC，不是资源，可交互；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsMapObject(int eid)
    {
      // Map objects use two blocks, 3000 to 3199 and 3300 to 3499, with the resource block between
      // them.
      if (eid >= 3000 && eid < 3200)
      {
        return true;
      }
      else if (eid >= 3300 && eid < 3500)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// 是否资源；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsResource(int eid)
    {
      // Resources take the gap 3200 to 3299 between the two map-object blocks.
      return eid >= 3200 && eid < 3300;
    }

    /// <summary>
    /// 道具Id,是否；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsProp(int eid)
    {
      // Props take 3500 to 3699.
      return eid >= 3500 && eid < 3700;
    }

    /// <summary>
    /// 是否出入口;
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool IsDoor(int eid)
    {
      // Doors are 4000 to 4999, plus the single id 3044, which also lies in the map-object block.
      bool isDoor = eid >= 4000 && eid < 5000;
      if (isDoor)
        return isDoor;
      else
        return eid == 3044;
    }

    /// <summary>
    /// 地下区域；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsUnderground(EGameMap mapId)
    {
      // Map values 0 to 99 are underground, plus the four Boss maps named below, wherever their
      // values lie.
      uint mapInt = (uint)mapId;
      if (mapInt >= 0 && mapInt < 100)
        return true;
      if (mapId == EGameMap.初始房间)
        return true;
      if (mapId == EGameMap.Boss关卡下水道)
        return true;
      if (mapId == EGameMap.Boss关卡巨鼠)
        return true;
      if (mapId == EGameMap.Boss关卡瑟加)
        return true;
      return false;
    }

    /// <summary>
    /// 过度区域；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsPassage(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // Values 600 to 649; this overlaps IsSecretTunnel, which covers 601 to 650.
      if (mapInt >= 600 && mapInt < 650)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// 第一片区；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsTown(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // The town block is 100 to 199, plus the 罗贝尔 Boss map.
      if (mapInt >= 100 && mapInt < 200)
      {
        return true;
      }
      if (mapId == EGameMap.Boss关卡罗贝尔)
        return true;
      return false;
    }

    /// <summary>
    /// 第一片区，室内；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsTownIndoor(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // Indoor town maps are 131 to 199. Value 100 is town but neither indoor nor outdoor.
      if (mapInt >= 131 && mapInt < 200)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// 第一片区，室外；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsTownOutdoor(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // Outdoor town maps are 101 to 130, plus the same Boss map that IsTown adds.
      if (mapInt >= 101 && mapInt <= 130)
      {
        return true;
      }
      if (mapId == EGameMap.Boss关卡罗贝尔)
        return true;
      return false;
    }

    /// <summary>
    /// 第二片区，陆珊瑚壶，红杉林，海岛，沼泽；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsSecondMap(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // 301 to 400 is the union of the 陆珊瑚 (301 to 350) and 红杉林 (351 to 400) ranges. The two named
      // maps are added on top, whatever their values.
      if (mapInt >= 301 && mapInt <= 400)
      {
        return true;
      }
      if (mapId == EGameMap.Boss关卡陆珊瑚)
        return true;
      if (mapId == EGameMap.海岛营地)
        return true;
      return false;
    }

    /// <summary>
    /// 小游戏地图；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsMiniGame(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // Mini-game maps are 201 to 250, both ends included.
      if (mapInt >= 201 && mapInt <= 250)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// 海岛地图；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsIsland(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // Island maps are 251 to 300.
      if (mapInt >= 251 && mapInt <= 300)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// 陆珊瑚分段；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsLuShanHu(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // 301 to 350 plus its Boss map; this is the lower half of IsSecondMap's range.
      if (mapInt >= 301 && mapInt <= 350)
      {
        return true;
      }
      if (mapId == EGameMap.Boss关卡陆珊瑚)
        return true;
      return false;
    }

    /// <summary>
    /// 红杉林分段；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsHongShanLin(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // 351 to 400; the upper half of IsSecondMap's range.
      if (mapInt >= 351 && mapInt <= 400)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// 红杉林洞穴；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsHongShanLinCave(EGameMap mapId)
    {
      // Caves are a fixed list of 红杉林 stages rather than a range, so a new cave stage has to be
      // added here by name.
      if (mapId == EGameMap.红杉林关卡8 ||
          mapId == EGameMap.红杉林关卡9 ||
          mapId == EGameMap.红杉林关卡10 ||
          mapId == EGameMap.红杉林关卡11 ||
          mapId == EGameMap.红杉林关卡12 ||
          mapId == EGameMap.红杉林关卡19 ||
          mapId == EGameMap.红杉林关卡20)
        return true;
      else
        return false;
    }

    /// <summary>
    /// 沼泽分段；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsSwamp(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // Swamp maps are 401 to 450 plus the swamp Boss map.
      if (mapInt >= 401 && mapInt <= 450)
      {
        return true;
      }
      if (mapId == EGameMap.Boss关卡沼泽)
        return true;
      return false;
    }

    /// <summary>
    /// 暗道副本；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsSecretTunnel(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // Secret tunnel maps are 601 to 650, checked in GetMapRange ahead of the bamboo forest
      // range.
      if (mapInt >= 601 && mapInt <= 650)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// 竹林分段；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsBambooForest(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // Bamboo forest maps are 651 to 700, plus its Boss map.
      if (mapInt >= 651 && mapInt <= 700)
      {
        return true;
      }
      if (mapId == EGameMap.Boss关卡竹林)
        return true;
      return false;
    }

    /// <summary>
    /// 总督府副本；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsGovernorResidence(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // Governor residence maps are 701 to 750, plus its Boss map.
      if (mapInt >= 701 && mapInt <= 750)
      {
        return true;
      }
      if (mapId == EGameMap.Boss关卡总督府)
        return true;
      return false;
    }

    /// <summary>
    /// 雪山塔副本；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsSnowMountainTower(EGameMap mapId)
    {
      uint mapInt = (uint)mapId;
      // Snow mountain tower maps are 751 to 800.
      if (mapInt >= 751 && mapInt <= 800)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Boss 关卡；
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsBossRoom(EGameMap mapId)
    {
      // && binds tighter than ||: any value from 501 to 550 counts, plus the single 羚羊大厅战斗场景 map.
      return (uint)mapId >= 501 && (uint)mapId <= 550 || mapId == EGameMap.羚羊大厅战斗场景;
    }

    /// <summary>
    /// 是零食Buff；
    /// </summary>
    /// <param name="buff"></param>
    /// <returns></returns>
    public static bool IsSnackBuff(EBuff buff)
    {
      // Fixed list of snack buffs; any buff not named here returns false.
      switch (buff)
      {
        case EBuff.烤栗子:
        case EBuff.阿斯特拉煎鱼:
        case EBuff.烤蘑菇:
        case EBuff.萌布朗:
        case EBuff.烤肉干:
        case EBuff.星辰虾饼:
        case EBuff.栗子牛奶:
        case EBuff.橘子汁:
        case EBuff.冰糖栗子:
          return true;
      }
      return false;
    }

    /// <summary>
    /// True only for the listed battle scenes; a new plot battle map must be added to this switch.
    /// </summary>
    public static bool IsPlotCopy(EGameMap mapId)
    {
      switch (mapId)
      {
        case EGameMap.墓地战斗场景:
        case EGameMap.岚烟街战斗场景:
        case EGameMap.港口战斗场景:
        case EGameMap.平民区战斗场景:
        case EGameMap.广场战斗场景:
        case EGameMap.酒馆战斗场景:
        case EGameMap.海滩战斗场景:
        case EGameMap.海岛营地战斗场景:
        case EGameMap.羚羊大厅战斗场景:
        case EGameMap.射击场地:
          return true;
      }
      return false;
    }

    #endregion

    #region 角色状态

    /// <summary>
    /// 是否是技能；
    /// </summary>
    /// <param name="roleState"></param>
    /// <returns></returns>
    public static bool IsSkill(ERoleState roleState)
    {
      int skill = (int)roleState;
      // Each range excludes its start bound and includes its end bound. A state equal to
      // commonSkillStart or roleSkillStart is therefore not a skill.
      if (skill > FTConfig.commonSkillStart && skill <= FTConfig.commonSkillPassiveEnd)
      {
        return true;
      }
      if (skill > FTConfig.roleSkillStart && skill <= FTConfig.roleSkillPassiveEnd)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// 是否是主动；
    /// </summary>
    /// <param name="roleState"></param>
    /// <returns></returns>
    public static bool IsActiveSkill(ERoleState roleState)
    {
      int skill = (int)roleState;
      // Active role skills run from just after roleSkillStart up to roleSkillActiveEnd, inclusive.
      if (skill > FTConfig.roleSkillStart && skill <= FTConfig.roleSkillActiveEnd)
      {
        return true;
      }
      return false;
    }

    public static bool IsPassiveSkill(ERoleState roleState)
    {
      int skill = (int)roleState;
      // Passive role skills take over right after roleSkillActiveEnd, so a state cannot be both
      // active and passive.
      if (skill > FTConfig.roleSkillActiveEnd && skill <= FTConfig.roleSkillPassiveEnd)
      {
        return true;
      }
      return false;
    }
    public static bool IsPhysic(ERoleState roleState)
    {
      int state = (int)roleState;
      // The end bound is inclusive, so a state equal to roleSkillStart counts as physical even
      // though IsSkill rejects it.
      if (state > FTConfig.commonSkillPassiveEnd && state <= FTConfig.roleSkillStart)
      {
        return true;
      }
      return false;
    }

    public static bool IsAttack(ERoleState roleState)
    {
      int skill = (int)roleState;
      // One span from commonSkillStart (excluded) to roleSkillPassiveEnd (included); it takes in
      // both skill ranges of IsSkill and every value between them.
      if (skill > FTConfig.commonSkillStart && skill <= FTConfig.roleSkillPassiveEnd)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// 是否主武器
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static bool IsSidWeapon(uint itemId)
    {
      // Main weapons are the union of the basic and refit lists: ids 7, 8, 9, 11 and 12 to 15. Id
      // 10 is in neither.
      return IsBasicWeapon(itemId) || IsRefitWeapon(itemId);
    }

    /// <summary>
    /// 是否基础武器
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static bool IsBasicWeapon(uint itemId)
    {
      // Fixed list of basic weapon item ids.
      switch (itemId)
      {
        case 8:
        case 11:
        case 7:
        case 9:
          return true;
      }
      return false;
    }

    /// <summary>
    /// 是否改装武器
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static bool IsRefitWeapon(uint itemId)
    {
      // Fixed list of refit weapon item ids, 12 to 15.
      return itemId == 14 || itemId == 15 || itemId == 12 || itemId == 13;
    }

    /// <summary>
    /// 普通敌人，特殊敌人，需要加载AI；
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public static bool HasEnemyAI(int eid)
    {
      // 战斗生物也有；
      return eid > 1000 && eid < 3000;
    }

    /// <summary>
    /// 角色状态，动作列表；
    /// </summary>
    /// <param name="characterId"></param>
    /// <returns></returns>
    public static Type[] GetRoleMotion(int characterId)
    {
      Type[] motions = null;
      // Several ids share a motion set, such as 131 and 2003. Any id not listed leaves motions
      // null, so callers must check for null before using the array.
      switch (characterId)
      {
        case 1:
          motions = new Type[] { typeof(MotionHero), typeof(MotionXiDe) }; break;
        case 2:
          motions = new Type[] { typeof(MotionShiLing), typeof(MotionHongLian) }; break;
        case 51:
          motions = new Type[] { typeof(MotionShiLing), typeof(MotionFuYe) }; break;
        case 98:
          motions = new Type[] { typeof(MotionFuYeKnife) }; break;
        case 128:
          motions = new Type[] { typeof(MotionPeco) }; break;
        case 112:
          motions = new Type[] { typeof(MotionHyenaMember), typeof(MotionHyenaDenis) }; break;
        case 110:
        case 113:
        case 153:
        case 154:
        case 172:
        case 173:
          motions = new Type[] { typeof(MotionHyenaMember) }; break;
        case 130:
          motions = new Type[] { typeof(MotionZhi) }; break;
        case 109:
          motions = new Type[] { typeof(MotionBister) }; break;
        case 111:
          motions = new Type[] { typeof(MotionOldJom) }; break;
        case 1010:
          motions = new Type[] { typeof(MotionTuanZi) }; break;
        case 1006:
          motions = new Type[] { typeof(MotionSmugglerShield) }; break;
        case 1005:
          motions = new Type[] { typeof(MotionSmugglerPipe) }; break;
        case 1014:
          motions = new Type[] { typeof(MotionGangsterKnife) }; break;
        case 1015:
          motions = new Type[] { typeof(MotionGangsterArrow) }; break;
        case 1016:
          motions = new Type[] { typeof(MotionGangsterPool) }; break;
        case 1024:
          motions = new Type[] { typeof(MotionAntelopeBoy) }; break;
        case 1027:
          motions = new Type[] { typeof(MotionBurrowBug) }; break;
        case 1021:
          motions = new Type[] { typeof(MotionRabbit) }; break;
        case 1022:
          motions = new Type[] { typeof(MotionSpider) }; break;
        case 1002:
          motions = new Type[] { typeof(MotionAnt) }; break;
        case 1003:
          motions = new Type[] { typeof(MotionCrab) }; break;
        case 1026:
          motions = new Type[] { typeof(MotionGovernorGuard) }; break;
        case 2002:
          motions = new Type[] { typeof(MotionSwordMan) }; break;
        case 131: case 2003:
          motions = new Type[] { typeof(MotionRobel) }; break;
        case 50: case 115: case 2005:
          motions = new Type[] { typeof(MotionSega) }; break;
        case 107: case 2009:
          motions = new Type[] { typeof(MotionBito) }; break;
        case 161: case 2008:
          motions = new Type[] { typeof(MotionSohei) }; break;
        case 142: case 2006:
          motions = new Type[] { typeof(MotionKian) }; break;
        case 2004:
          motions = new Type[] { typeof(MotionMantaBoss) }; break;
        case 2010:
          motions = new Type[] { typeof(MotionMantaHuman) }; break;
        case 141: case 2011:
          motions = new Type[] { typeof(MotionGovernorNormal) }; break;
        case 2012:
          motions = new Type[] { typeof(MotionGovernorSpear) }; break;
        case 501:
          motions = new Type[] { typeof(MotionCatUnderground) }; break;
        case 502:
          motions = new Type[] { typeof(MotionCatSquare) }; break;
        case 503:
          motions = new Type[] { typeof(MotionDogSquare) }; break;
        case 507:
          motions = new Type[] { typeof(MotionOwl) }; break;
        case 506:
          motions = new Type[] { typeof(MotionFrog) }; break;
        case 508:
          motions = new Type[] { typeof(MotionFox) }; break;
        case 509:
          motions = new Type[] { typeof(MotionPigeon) }; break;
        case 510:
          motions = new Type[] { typeof(MotionSquirrel) }; break;
        case 512:
          motions = new Type[] { typeof(MotionParrot) }; break;
        case 513:
          motions = new Type[] { typeof(MotionHare) }; break;
        case 514:
          motions = new Type[] { typeof(MotionCrow) }; break;
        case 516:
          motions = new Type[] { typeof(MotionStud) }; break;
        case 4101:
          motions = new Type[] { typeof(MotionStair) }; break;
        case 4105:
          motions = new Type[] { typeof(MotionStarControl) }; break;
        case 3011: case 3012:
          motions = new Type[] { typeof(MotionWaterControl) }; break;
      }
      return motions;
    }

    #endregion 
  }
}
