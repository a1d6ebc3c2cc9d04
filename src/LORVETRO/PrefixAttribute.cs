/*
 * Plain data holder describing one item attribute entry; only textSize (30) and the three strings
 * carry non-empty defaults.
 */
using UnityEngine;

namespace LORVETRO
{
    class PrefixAttribute
    {
        public uint itemId;
        public int index;
        public string goName;
        public Transform parent;
        public string atlasName = "";
        public string iconName = "";
        public string attributeContent = "";
        public int textSize = 30;
    }
}
