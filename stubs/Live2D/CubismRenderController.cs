// Stand-in for Live2D Cubism's CubismRenderController and CubismSortingMode: it holds the sorting mode and renders nothing.
using UnityEngine;

namespace Live2D.Cubism.Rendering
{
    public enum CubismSortingMode
    {
        BackToFrontOrder
    }

    public class CubismRenderController : MonoBehaviour
    {
        public CubismSortingMode SortingMode { get; set; }
    }
}
