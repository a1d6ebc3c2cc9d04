/*
 * Shows the six stats from the scene proxy's StyleAttribute as plain text in the shuXing labels,
 * without the shape or animation of the big radar.
 */
using LORVETRO;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class RadarSmall : MonoBehaviour
    {
        private SceneProxy sceneProxy;

        /// <summary>
        /// Needs at least six labels, filled in the order kanJia, touQie, ganXing, liXing, jieTou,
        /// reXue.
        /// </summary>
        public UILabel[] shuXing;
        void Awake()
        {
            sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
        }

        /// <summary>
        /// Runs whether or not the object is active, and compares nothing against earlier values.
        /// </summary>
        public void RefreshRadar()
        {
            CharacterStyle characterStyle = sceneProxy.StyleAttribute;
            shuXing[0].text = $"{characterStyle.kanJia}";
            shuXing[1].text = $"{characterStyle.touQie}";
            shuXing[2].text = $"{characterStyle.ganXing}";
            shuXing[3].text = $"{characterStyle.liXing}";
            shuXing[4].text = $"{characterStyle.jieTou}";
            shuXing[5].text = $"{characterStyle.reXue}";
        }






    }


}
