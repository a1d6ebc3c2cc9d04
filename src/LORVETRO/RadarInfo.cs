/*
 * Holds two RadarSingle groups, top and bottom, each pairing a value triple with a max triple of
 * leftTop, rightTop and bottom; value and max start null and must be assigned before use.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    public class RadarInfo
    {
        public RadarSingle top = new RadarSingle();
        public RadarSingle bottom = new RadarSingle();
    }
    public class RadarSingle
    {
        public RadarParam value;
        public RadarParam max;
    }
    public class RadarParam
    {
        public float leftTop;
        public float rightTop;
        public float bottom;
        public RadarParam(float leftTop, float rightTop, float bottom)
        {
            this.leftTop = leftTop;
            this.rightTop = rightTop;
            this.bottom = bottom;
        }
    }
}
