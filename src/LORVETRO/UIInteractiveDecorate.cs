/*
 * Slot widget on the decoration panel, recording its decorate type and current item table.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 装饰用可交互
    /// </summary>
    public class UIInteractiveDecorate : UIInteractive
    {
        public EDecorateType decorateType;
        
        public ItemTable itemTable;
    }
}
