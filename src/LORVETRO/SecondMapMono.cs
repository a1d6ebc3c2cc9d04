/*
 * Shared base for second-map editor objects. It builds the GUI styles that subclasses' OnGUI
 * panels use, holds the reference to uiSecondMap, and tracks the isSelect flag that opens or
 * closes an object's edit panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    public class SecondMapMono : MonoBehaviour
    {
        protected bool Enable
        {
            // Reads as false while the map is in draw mode, whatever value was stored.
            get
            {
                return enable && !uiSecondMap.DrawMode;
            }
            set
            {
                enable = value;
            }
        }

        private void Awake()
        {
            // GUIStyle built from a skin name has to be created inside a Unity callback, and Awake
            // runs before any OnGUI draws with these styles.
            buttonstyle = new GUIStyle("Button");
            buttonstyle.fontSize = 24;
            labelstyle = new GUIStyle("Label");
            labelstyle.fontSize = 24;
            togglestyle = new GUIStyle("Toggle");
            togglestyle.fontSize = 24;
            textField = new GUIStyle("TextField");
            textField.fontSize = 24;
            sliderstyle = new GUIStyle("Slider");
            sliderstyle.fontSize = 24;
        }

        protected void AllowShowPlane()
        {
            // The map's HideOtherPlane is called before this object's isSelect is set.
            uiSecondMap.HideOtherPlane();
            isSelect = true;
        }

        public void ClearSelect()
        {
            // This clears isSelect on every registered line, the caller included, which hides all
            // their panels.
            foreach (var temp in uiSecondMap.allLine)
            {
                temp.isSelect = false;
            }
        }

        public void CloseGUI()
        {
            isSelect = false;
        }

        protected bool enable = true;

        protected int id;

        protected UIRoot m_Root;

        protected bool onDrag;

        protected bool onDraw;

        public UISecondMap uiSecondMap;

        public bool isSelect;

        protected GUIStyle buttonstyle;

        protected GUIStyle labelstyle;

        protected GUIStyle togglestyle;

        protected GUIStyle textField;

        protected GUIStyle sliderstyle;
    }
}
