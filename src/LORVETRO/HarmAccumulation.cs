/*
 * Holds a running damage total and the GameObjects used to show its numbers; the list starts
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 伤害累加
    /// </summary>
    internal class HarmAccumulation
    {
        public int harm;
        public List<GameObject> numGos = new List<GameObject>();
    }
}
