// Stand-in for NGUI's UIDragScrollView: dragging its object drags the scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
