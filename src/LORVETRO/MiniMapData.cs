/*
 * Serializable wrapper around a list of LevelsData; levels starts out null.
 */
using System.Collections.Generic;
using System;
using Stars;
using UnityEngine.Tilemaps;
using UnityEngine;
namespace LORVETRO
{
    [Serializable]
    public class MiniMapData
    {
        public List<LevelsData> levels;
    }
}
