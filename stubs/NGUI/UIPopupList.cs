// Stand-in for NGUI's UIPopupList: a click opens a drop-down of labels, one per item; choosing one sets value, which runs
// onChange, and closes the list. A second click while open chooses the highlighted item (the game's pad uses this).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
    // The popup whose list is open, or whose onChange is running.
    public static UIPopupList current;

    // The open drop-down (one at a time).
    static GameObject mChild;

    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mSelectedItem;
    [SerializeField] int fontSize = 16;

    // The object that opened the list.
    protected GameObject source;

    // The panel the drop-down is drawn in.
    protected UIPanel mPanel;

    protected UILabel mHighlightedLabel;
    protected List<UILabel> mLabelList = new List<UILabel>();

    int mOpenFrame = -1;

    public static bool isOpen
    {
        get { return current != null && mChild != null; }
    }

    public static void Close()
    {
        if (current != null)
        {
            current.CloseSelf();
            current = null;
        }
    }

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value)
            {
                return;
            }
            mSelectedItem = value;
            if (value != null)
            {
                UIPopupList old = current;
                current = this;
                EventDelegate.Execute(onChange);
                current = old;
            }
        }
    }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }

    public void Clear()
    {
        items.Clear();
        itemData.Clear();
    }

    // Message sent by the host when the object is clicked; the game calls it too.
    public void OnClick()
    {
        if (mOpenFrame == Time.frameCount)
        {
            return;
        }
        if (mChild != null && current == this)
        {
            if (mHighlightedLabel != null)
            {
                OnItemPress(mHighlightedLabel.gameObject, true);
            }
            return;
        }
        if (mChild != null)
        {
            Close();
        }
        Show();
    }

    public virtual void Show()
    {
        source = null;
        if (!enabled || !gameObject.activeInHierarchy || mChild != null || items.Count == 0)
        {
            return;
        }
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (mPanel == null)
        {
            return;
        }
        source = gameObject;
        current = this;
        mOpenFrame = Time.frameCount;
        mLabelList.Clear();
        mHighlightedLabel = null;

        // The drop-down sits in the popup's panel, right under the popup.
        mChild = new GameObject("Drop-down List");
        mChild.layer = gameObject.layer;
        Transform ct = mChild.transform;
        ct.SetParent(mPanel.transform);
        Vector3 pos = mPanel.transform.InverseTransformPoint(transform.position);
        UIWidget w = GetComponent<UIWidget>();
        float top = pos.y - (w != null ? w.height * 0.5f : 0f);
        ct.localPosition = new Vector3(pos.x, top, pos.z - 1f);
        ct.localScale = Vector3.one;
        UIPanel panel = mChild.AddComponent<UIPanel>();
        panel.depth = 1000000;
        panel.sortingOrder = mPanel.sortingOrder;

        float lineHeight = fontSize + 8f;
        UILabel selected = null;
        for (int i = 0; i < items.Count; i++)
        {
            string s = items[i];
            GameObject go = new GameObject(s);
            go.layer = mChild.layer;
            Transform t = go.transform;
            t.SetParent(ct);
            t.localPosition = new Vector3(0f, -lineHeight * (i + 0.5f), 0f);
            t.localScale = Vector3.one;
            UILabel lbl = go.AddComponent<UILabel>();
            lbl.fontSize = fontSize;
            lbl.overflowMethod = UILabel.Overflow.ResizeFreely;
            lbl.text = s;
            lbl.depth = 2;
            UIEventListener.Get(go).onClick = OnItemClick;
            mLabelList.Add(lbl);
            if (selected == null && s == mSelectedItem)
            {
                selected = lbl;
            }
        }
        if (selected != null)
        {
            Highlight(selected, true);
        }
    }

    public virtual void CloseSelf()
    {
        if (mChild == null || current != this)
        {
            return;
        }
        Object.Destroy(mChild);
        mChild = null;
        mHighlightedLabel = null;
    }

    protected virtual void Highlight(UILabel lbl, bool instant)
    {
        mHighlightedLabel = lbl;
    }

    protected void Select(UILabel lbl, bool instant)
    {
        Highlight(lbl, instant);
    }

    protected virtual void OnItemHover(GameObject go, bool isOver)
    {
        if (isOver)
        {
            Highlight(go.GetComponent<UILabel>(), false);
        }
    }

    // Pressing an item chooses it and closes the list.
    protected virtual void OnItemPress(GameObject go, bool isPressed)
    {
        if (!isPressed)
        {
            return;
        }
        UILabel lbl = go.GetComponent<UILabel>();
        int index = mLabelList.IndexOf(lbl);
        if (index < 0)
        {
            return;
        }
        Select(lbl, true);
        value = items[index];
        CloseSelf();
    }

    void OnItemClick(GameObject go)
    {
        OnItemPress(go, true);
    }
}
