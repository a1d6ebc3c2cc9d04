/*
 * Finds a path between two world points on a tilemap grid with a simplified A*: each step costs 1,
 * the heuristic is Manhattan distance, and only cells in obstacleSet block. GetLinePoint clears
 * the search state and converts both points to cells. It then searches, walks parent links back
 * from the end, smooths the result and returns world cell centers without the start. The
 * collections stay filled after a call so OnDrawGizmos can show the last search. Start must have
 * found the tilemap first.
 */
namespace LORVETRO
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Tilemaps;
    using Stars;

    public class PathEngine: MonoBehaviour
    {
        public Tilemap tilemap;
        /// <summary>
        /// Blocking cells, supplied from outside; null blocks nothing.
        /// </summary>
        public HashSet<Vector3Int> obstacleSet;
        public Vector3Int startCell;
        public Vector3Int endCell;

        private void Start()
        {
            tilemap = GetComponentInChildren<Tilemap>(true);
        }

        public List<Vector3> GetLinePoint(RoleCharacter role, Vector3 startPos, Vector3 endPos)
        {
            var timeStart = Time.time;
            ResetData();
            startCell = tilemap.WorldToCell(startPos);
            endCell = tilemap.WorldToCell(endPos);

            List<Vector3> list = AStarSearchPath(role.gameObject);

            // Time.time does not advance within a frame, so the logged duration of this
            // synchronous search reads 0.
            role.Log($"寻路:{startCell.ToString()}-{endCell.ToString()}，点位数{(list == null ? 0 : list.Count)}，用时{Time.time - timeStart}s");
            // Null when the end cell was never discovered.
            return list;
        }

        #region 寻路
        // A*算法（简化版：节点代价G=步数，启发值H=start和end的曼哈顿距离）
        private Dictionary<Vector3Int, int> search = new Dictionary<Vector3Int, int>();
        /// <summary>
        /// Steps from the start for each discovered cell; search holds the open cells, keyed to
        /// steps plus heuristic.
        /// </summary>
        private Dictionary<Vector3Int, int> cost = new Dictionary<Vector3Int, int>();
        /// <summary>
        /// Parent of each discovered cell; the start is its own parent, which ends the walk back in
        /// SetPath.
        /// </summary>
        private Dictionary<Vector3Int, Vector3Int> pathSave = new Dictionary<Vector3Int, Vector3Int>();
        /// <summary>
        /// Every discovered cell, open or closed. A cell is added once, so its first parent and
        /// cost are kept even if a shorter route turns up.
        /// </summary>
        private List<Vector3Int> movable = new List<Vector3Int>();
        /// <summary>
        /// Cells GetBlock found blocked; the search does not read this list.
        /// </summary>
        private List<Vector3Int> obstacle = new List<Vector3Int>();
        private List<Vector3Int> lineListOrigin = new List<Vector3Int>();
        private List<Vector3Int> lineListOptimize = new List<Vector3Int>();
        /// <summary>
        /// Expansion cap; once it is exceeded, a path is still returned if the end cell was already
        /// discovered.
        /// </summary>
        private int maxCellCount = 1000;

        /// <summary>
        /// Shows the last search: obstacles white, discovered cells blue, start and end yellow, raw
        /// path green, smoothed path as yellow lines.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (FTConfig.pathEnable == false)
                return;

            if (obstacleSet != null && obstacleSet.Count > 0)
            {
                Gizmos.color = Color.white;
                foreach (var one in obstacleSet)
                {
                    Gizmos.DrawSphere(GetCellCenterPosition(one), 0.1f);
                }
            }

            if (movable.Count > 0)
            {
                Gizmos.color = Color.blue;
                foreach (var one in movable)
                {
                    Gizmos.DrawSphere(GetCellCenterPosition(one), 0.1f);
                }

                Gizmos.color = Color.yellow;
                Gizmos.DrawSphere(GetCellCenterPosition(startCell), 0.1f);
                Gizmos.DrawSphere(GetCellCenterPosition(endCell), 0.1f);
            }

            if (lineListOrigin.Count > 0)
            {
                Gizmos.color = Color.green;
                for (int i = 0; i < lineListOrigin.Count; ++i)
                {
                    Gizmos.DrawSphere(GetCellCenterPosition(lineListOrigin[i]), 0.1f);
                }
            }

            if (lineListOptimize.Count > 0)
            {
                Gizmos.color = Color.yellow;
                for (int i = 0; i < lineListOptimize.Count; ++i)
                {
                    if (i == lineListOptimize.Count - 1)
                        break;

                    Vector3 p1 = GetCellCenterPosition(lineListOptimize[i]);
                    Vector3 p2 = GetCellCenterPosition(lineListOptimize[i + 1]);
                    Gizmos.DrawLine(p1, p2);
                }
            }
        }

        /// <summary>
        /// Needs ResetData first, because Dictionary.Add throws on a key left over from a previous
        /// search.
        /// </summary>
        private List<Vector3> AStarSearchPath(GameObject go)
        {
            search.Add(startCell, GetHeuristic(startCell, endCell));
            cost.Add(startCell, 0);
            movable.Add(startCell);
            pathSave.Add(startCell, startCell);

            int loop = 0;
           
            while (search.Count > 0)
            {
                // With maxCellCount 1000, at most 1001 cells are expanded.
                if (loop > maxCellCount) break;
                var tempPos = GetShortestPos();

                // 找到了终点终止循环
                if (tempPos.Equals(endCell)) break;

                foreach (var one in GetNeighbors(go, tempPos))
                {
                    // Discovered cells, closed ones included, are never reopened.
                    if (!movable.Contains(one))
                    {
                        cost.Add(one, cost[tempPos] + 1);
                        search.Add(one, cost[one] + GetHeuristic(one, endCell));
                        pathSave.Add(one, tempPos);
                        movable.Add(one);
                    }
                }

                ++loop;
            }

            // End路径可达
            if (pathSave.ContainsKey(endCell))
            {
                return SetPath();
            }
            
            return null;
        }

        // 检查该点是否可走
        private bool CheckBlock(GameObject go, Vector3Int cell)
        {
            // 检查目的地
            if (cell == startCell || cell == endCell || obstacleSet == null)
                return false;

            // Start and end never block, so an end cell listed in obstacleSet is still reachable.
            if (obstacleSet.Contains(cell))
                return true;

            return false;
        }

        /// <summary>
        /// Tests a 0.3 circle at the cell center with FTGraphic.CastCircleBlock for the given tags.
        /// Hits go into obstacle, which the search does not consult.
        /// </summary>
        public bool GetBlock(Vector3Int cell, string[] tagArr)
        {
            var cellPos = GetCellCenterPosition(cell);
            bool block = FTGraphic.CastCircleBlock(null, cellPos, 0.3f, tagArr);
            if (block)
                obstacle.Add(cell);

            return block;
        }

        public Vector3 GetCellCenterPosition(Vector3Int cellPos)
        {
            var cellPosF3 = tilemap.CellToWorld(cellPos);
            cellPosF3.y += 0.14f; // 高亮角色略微悬空
            return cellPosF3;
        }

        // 四方格的临近点
        // top right left bottom
        private List<Vector3Int> GetNeighbors(GameObject go, Vector3Int target)
        {
            // Four-way moves only, so the Manhattan heuristic never overestimates.
            List<Vector3Int> neighborList = new List<Vector3Int>();

            var top = target + Vector3Int.up;
            var right = target + Vector3Int.right;
            var left = target - Vector3Int.right;
            var bottom = target - Vector3Int.up;

            // 检查目的地
            if (!CheckBlock(go, top)) neighborList.Add(top);
            if (!CheckBlock(go, right)) neighborList.Add(right);
            if (!CheckBlock(go, left)) neighborList.Add(left);
            if (!CheckBlock(go, bottom)) neighborList.Add(bottom);

            return neighborList;
        }

        // 直接算横向纵向偏移之和
        private int GetHeuristic(Vector3Int posA, Vector3Int posB)
        {
            // E.g. (1,2) to (4,0) gives 3 + 2 = 5; z is ignored.
            return Mathf.Abs(posA.x - posB.x) + Mathf.Abs(posA.y - posB.y);
        }

        // 寻找到一个val最小的节点
        private Vector3Int GetShortestPos()
        {
            // Linear scan over the open set. On ties the first cell in enumeration order wins, and
            // the picked cell is removed, which closes it.
            KeyValuePair<Vector3Int, int> tempPos = new KeyValuePair<Vector3Int, int>(Vector3Int.zero, int.MaxValue);

            foreach (var one in search)
            {
                if (one.Value < tempPos.Value)
                {
                    tempPos = one;
                }
            }

            search.Remove(tempPos.Key);
            return tempPos.Key;
        }

        // 设置路径
        private List<Vector3> SetPath()
        {
            // Walks parents from end to start, then reverses so the raw path runs from start to
            // end.
            var targetPathPos = endCell;
            lineListOrigin.Add(targetPathPos);
            while (targetPathPos != startCell)
            {
                targetPathPos = pathSave[targetPathPos];
                lineListOrigin.Add(targetPathPos);
            }

            lineListOrigin.Reverse();

            List<Vector3> result = new List<Vector3>();
            List<Vector3Int> tileList = null;

            OptimizePath();
            tileList = lineListOptimize;

            // Index 1 skips the start cell; when start equals end the list is empty.
            for (int i = 1; i < tileList.Count; i++)
            {
                Vector3 cellPos = GetCellCenterPosition(tileList[i]);
                result.Add(cellPos);
            }
            return result;
        }

        // 路径优化，直的地方拉长，斜的地方抠直
        private void OptimizePath()
        {
            // Copies the raw path into lineListOptimize, advancing i inside the loop to drop
            // cells.
            for (int i = 0; i < lineListOrigin.Count; ++i)
            {
                var currentPos = lineListOrigin[i];
                lineListOptimize.Add(currentPos);  // 添加首次数据

                // 横向拉长纵向拉长
                if (i + 4 < lineListOrigin.Count)
                {
                    Vector3Int pos1 = lineListOrigin[i + 1];
                    Vector3Int pos2 = lineListOrigin[i + 2];
                    Vector3Int pos3 = lineListOrigin[i + 3];
                    Vector3Int pos4 = lineListOrigin[i + 4];

                    // Matches two straight steps on one axis followed by two on the other, e.g.
                    // (0,0),(0,1),(0,2),(1,2),(2,2). If the midpoint (1,1) was discovered, it
                    // replaces the corner. Then i += 3 plus the loop's ++ resumes at the fifth
                    // cell, unless the check below moves i further.
                    if ((pos1.x == currentPos.x && pos2.x == currentPos.x && pos2.y == pos4.y && pos3.y == pos4.y) ||
                        (pos1.y == currentPos.y && pos2.y == currentPos.y && pos2.x == pos4.x && pos3.x == pos4.x))
                    {
                        var optimizePos = new Vector3Int((currentPos.x + pos4.x) / 2, (currentPos.y + pos4.y) / 2, 0);
                        if (movable.Contains(optimizePos))
                        {
                            lineListOptimize.Add(optimizePos);
                            i += 3;
                        }
                    }
                }

                // 调整斜方向，错位行走
                if (i + 2 < lineListOrigin.Count)
                {
                    Vector3Int nextPosA = lineListOrigin[i + 1];
                    Vector3Int nextPosB = lineListOrigin[i + 2];
                    int disX1 = Mathf.Abs(nextPosA.x - currentPos.x);
                    int disX2 = Mathf.Abs(nextPosB.x - nextPosA.x);
                    int disY1 = Mathf.Abs(nextPosA.y - currentPos.y);
                    int disY2 = Mathf.Abs(nextPosB.y - nextPosA.y);
                    
                    // 俩点 当前x和当前+1x 只有当前+1x和当前+2x最终结果为1(只有一格的偏移) && y值亦然
                    if (disX1 + disX2 == 1 && disY1 + disY2 == 1)
                    {
                        i++;
                        continue;
                    }
                }
            }
        }

        // 重置数据
        private void ResetData()
        {
            // Clears every search collection so Add works again and the gizmos show only the new
            // search; obstacleSet is kept.
            search.Clear();
            cost.Clear();
            pathSave.Clear();
            movable.Clear();
            obstacle.Clear();
            lineListOrigin.Clear();
            lineListOptimize.Clear();
        }
        #endregion
    }
}
