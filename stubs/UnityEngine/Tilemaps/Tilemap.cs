// Stand-in for UnityEngine.GridLayout and UnityEngine.Tilemaps.Tilemap: a rectangular grid of cells in the object's space (no tiles are kept).
namespace UnityEngine
{
    public class GridLayout : Behaviour
    {
        public Vector3 cellSize { get; set; } = new Vector3(1f, 1f, 0f);

        // the cell that holds a world position
        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            Vector3 local = transform.InverseTransformPoint(worldPosition);
            return new Vector3Int(
                Mathf.FloorToInt(local.x / cellSize.x),
                Mathf.FloorToInt(local.y / cellSize.y),
                cellSize.z > 0f ? Mathf.FloorToInt(local.z / cellSize.z) : 0);
        }

        // the world position of a cell's lower corner
        public Vector3 CellToWorld(Vector3Int cellPosition)
        {
            Vector3 local = new Vector3(cellPosition.x * cellSize.x, cellPosition.y * cellSize.y, cellPosition.z * cellSize.z);
            return transform.TransformPoint(local);
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public sealed class Tilemap : GridLayout
    {
    }
}
