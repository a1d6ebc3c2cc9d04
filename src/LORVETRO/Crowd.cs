/*
 * NPC variant with no shadow and its head anchor at 1.7 units, whose attribute setup is skipped
 * entirely.
 */
using UnityEngine;

namespace LORVETRO
{
    public class Crowd : NPC
    {
        protected override void SetParam()
        {
            base.SetParam();
            hasShadow = false;
            headPos = new Vector3(0, 1.7f, 0);
        }

        protected override void InitAttribute()
        {
            return;
        }
    }
}
