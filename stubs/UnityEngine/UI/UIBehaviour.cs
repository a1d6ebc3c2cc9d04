// Stand-in for UnityEngine.EventSystems.UIBehaviour: the base of the uGUI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        // called when the component's rectangle changes size (here: when a slider's value moves its fill)
        protected virtual void OnRectTransformDimensionsChange()
        {
        }

        internal void RectTransformDimensionsChanged()
        {
            OnRectTransformDimensionsChange();
        }
    }
}
