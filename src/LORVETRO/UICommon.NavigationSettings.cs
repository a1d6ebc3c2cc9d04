/*
 * Shared navigation state and tuning for UICommon: the element grid, per-axis hold counters, the
 * repeat-delay factor with its step and floor, FTConfig dead zones and focus look.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public partial class UICommon : MonoBehaviour
    {
        protected UIInteractive[,] interactiveUIMap = new UIInteractive[10, 10];
        protected bool checkInteractiveExist = true;//要检查可交互节点的存在性
        private float timeCountX = FTConfig.GetJoystickCrossCount();
        private float timeCountY = FTConfig.GetJoystickCrossCount();
        /// <summary>
        /// Multiplier on the repeat delay. ResetTimeCount lowers it by JoystickCrossSpeedReduce on
        /// each move, never below JoystickCrossSpeedMin. InputKey restores it to 1 once both axes
        /// go idle.
        /// </summary>
        private float JoystickCrossSpeedUp = 1;
        private float JoystickCrossSpeedReduce = 0.2f;
        private float JoystickCrossSpeedMin = 0.2f;
        private float JoystickReduceRate = 3;
        private float CrossReduceRate = 3;

        protected float JoystickThreasholdX = FTConfig.JoystickThreashold;
        protected float JoystickThreasholdY = FTConfig.JoystickThreashold;
        protected float CrossThreasholdX = FTConfig.CrossThreashold;
        protected float CrossThreasholdY = FTConfig.CrossThreashold;

        public float customFocusScale { get; set; } = FTConfig.uiFocusScale;
        public float labelFocusAlpha { get; set; } = FTConfig.uiFocusAlpha;
    }
}
