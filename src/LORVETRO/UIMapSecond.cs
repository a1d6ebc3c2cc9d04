/*
 * Map child whose Init override is empty and never calls base.Init.
 */
using UnityEngine;

namespace LORVETRO
{
    public class UIMapSecond : UIMapChild
    {
        public override void Init(params object[] data)
        {
        }
    }

}
