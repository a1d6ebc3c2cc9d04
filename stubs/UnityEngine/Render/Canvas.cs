// Stand-in for UnityEngine.Canvas: it keeps its settings and draws nothing.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
    }
}
