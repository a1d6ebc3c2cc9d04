/*
 * Static helpers for a 2D game laid out in the XY plane: angle and direction math, hit detection
 * built from Physics2D casts, flat fan meshes that show hit areas, random Bézier movement paths,
 * and blocking checks for movement. The oval queries call GetOvalHit, which fires rays through
 * GetRayHit. The hits are filtered by tag in CheckTagHit and resolved to characters with
 * GetComponentInParent. When FTConfig.chartEnable is set, each query also draws its area with
 * DrawMeshOval and schedules the mesh for destruction. BuildMoveMatrix and RandomPoint share
 * static fields, so BuildMoveMatrix must set them before any recursion, and overlapping calls
 * would mix their points. The blocking checks all end in CastHitPos, which picks the first hit
 * whose collider counts as a blocker.
 */
using System;
using Stars;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class FTGraphic
    {
        //返回椭圆的半径
        public static float GetOvalLen(float range, float angle, float lwRatio)
        {
            // Takes the point at `range` and `angle` (degrees) on a circle, divides its y by
            // lwRatio, and returns that point's distance from the origin. For example, range 2
            // with ratio 2 gives 2 at 0° and 1 at 90°.
            float len = Vector2.Distance(new Vector2(range * Mathf.Cos(angle * Mathf.Deg2Rad), range * Mathf.Sin(angle * Mathf.Deg2Rad) / lwRatio), Vector2.zero);
            return len;
        }


        //返回角度g
        public static float GetOvalAngle(float angle, float lwRatio)
        {
            // With ratio 1 the added term is atan(0), so the angle comes back unchanged. With
            // angle 45 and ratio 2, tan is 1, the term is atan(1/3) ≈ 18.43, and the result is
            // about 63.43. Near 90° the huge tan drives the term towards 0.
            float tan = Mathf.Tan(angle * Mathf.Deg2Rad);
            float angle2 = Mathf.Atan(tan * (lwRatio - 1) / (1 + tan * tan * lwRatio)) * Mathf.Rad2Deg;
            return angle + angle2;
        }

        public static Color GetColor(int id)
        {
            Color[] colors = new Color[] {
                Color.blue,
                Color.yellow,
                Color.cyan,
                Color.magenta,
                Color.grey
            };
            // Picks a colour by cycling through the five entries, so id 7 gives index 2, which is
            // cyan.
            int i = id % colors.Length;
            return colors[i];
        }

        //返回方向x轴夹角
        public static int GetCircleAngle(EDirection direction)
        {
            // Maps the eight directions to degrees counter-clockwise from +x in 45° steps, with -1
            // as the result for any other value.
            switch (direction)
            {
                case EDirection.上左:
                    return 135;
                case EDirection.上右:
                    return 45;
                case EDirection.下右:
                    return 315;
                case EDirection.下左:
                    return 225;
                case EDirection.向右:
                    return 0;
                case EDirection.向下:
                    return 270;
                case EDirection.向左:
                    return 180;
                case EDirection.向上:
                    return 90;
                default:
                    return -1;
            }
        }

        //使用角度获取偏移量距离
        public static Vector3 GetAnglePosOfDistance(Vector3 from, float angle, float distance)
        {
            float offY;
            float offX;
            // The angle is in degrees and is turned into radians by /180*PI. Only x and y move,
            // and z is copied from `from`. For example, from (1,1,5) with angle 90 and distance 2,
            // the result is about (1,3,5).
            offY = Mathf.Sin(angle / 180 * Mathf.PI) * distance;
            offX = Mathf.Cos(angle / 180 * Mathf.PI) * distance;
            float x = from.x + offX;
            float y = from.y + offY;
            return new Vector3(x, y, from.z);
        }

        //获取object2 到 object1 的屏幕角度 AngleOffset: 0-360
        public static float LineToStartXAngle(Vector3 start, Vector3 end)
        {
            Vector3 dir = (end - start).normalized;
            // Atan2 gives a signed result from -180 to 180, so an end point straight below the
            // start gives -90. If start equals end, the normalized vector is zero and the result
            // is 0.
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            return angle;
        }

        //手柄轴方向夹角
        public static float JoystickAxisAngle(float h, float v)
        {
            // Stick input h=0, v=1 gives 90, and h=-1, v=0 gives 180.
            return Mathf.Atan2(v, h) * Mathf.Rad2Deg;
        }

        //判断目标在A对象的前方还是后方
        public static bool IsInFront(Vector3 my, Vector3 target, float angle)
        {
            // The facing vector is +x rotated by `angle` about z. A positive dot product means the
            // target lies within 90° on either side of it. A target exactly sideways, or at `my`
            // itself, gives 0 and counts as not in front.
            Vector3 dir = Quaternion.Euler(0, 0, angle) * Vector3.right;
            Vector3 dirTarget = (target - my);
            // 计算与对象前方的夹角
            float dotProduct = Vector3.Dot(dirTarget, dir);
            // 如果夹角小于90度，说明物体在前方
            if (dotProduct > 0)
            {
                return true;
            }
            return false;
        }

        //是否在某角度范围内
        public static float IsInAngle(Vector3 my, Vector3 target, float offset)
        {
            //朝向
            Vector3 dir = Quaternion.Euler(0, 0, offset) * Vector3.right;
            //相对方向
            Vector3 vector = target - my;
            //判断该目标相对于my.transform is Vector3.forward 是否向前
            return GetVectorAngle(dir.normalized, vector.normalized);
        }

        //根据准心，判断是否可以命中目标，长方形，长轴方向为主，短轴仅作为偏离判定
        public static bool IsRectangleRange(Transform form, Vector3 Target, float length, float width, float offset)
        {
            float distance = Vector3.Distance(form.position, Target);
            Vector3 direction = Quaternion.Euler(0, 0, offset) * Vector3.right;
            Vector3 tempDirection = Quaternion.Euler(0, 0, offset) * Vector3.up;
            Vector3 vectorDis = Target - form.position;
            // Projects the offset onto the facing axis. The target must lie strictly between 0 and
            // `length` along it and within `width` on either side of it. With offset 0, length 5
            // and width 1, a relative target of (3, 0.8) passes, but (3, 1.2) fails.
            float disX = Vector3.Dot(vectorDis, direction);
            if (disX > 0 && disX < length)
            {
                // Vector2.Dot drops z from both vectors, so height differences never affect the
                // sideways test.
                float disY = Mathf.Abs(Vector2.Dot(vectorDis, tempDirection));
                if (disY <= width)
                {
                    return true;
                }
            }
            return false;
        }

        //可以使用椭圆公式  用x,y偏差值得平方除x,y平方  结果如果小于等于1则在椭圆内
        public static bool IsInOval(Vector3 hitPoint, Vector3 centerPoint, float x, float y)
        {
            // hitPoint is a struct parameter, so aligning its z only changes the local copy.
            hitPoint.z = centerPoint.z;
            // Standard ellipse test with semi-axes x and y. With x=2, y=1 and an offset of (1,
            // 0.5), the sum is 0.25 + 0.25 = 0.5, which is at most 1, so the point is inside.
            return (Mathf.Pow(centerPoint.x - hitPoint.x, 2) / Mathf.Pow(x, 2) + Mathf.Pow(centerPoint.y - hitPoint.y, 2) / Mathf.Pow(y, 2) <= 1);
        }

        //可以使用长方形
        public static bool IsInRange(Transform my, Vector3 Target, float SkillDistance, float SkillAngle, float offset)
        {
            float distance = Vector3.Distance(my.position, Target);
            //朝向
            Vector3 dir = Quaternion.Euler(0, 0, offset) * Vector3.right;
            //相对方向
            Vector3 vector = Target - my.position;
            //判断该目标相对于my.transform is Vector3.forward 是否向前
            float fangxiang = GetVectorAngle(dir.normalized, vector.normalized);
            // Sector test: the distance must be strictly less than SkillDistance, and the unsigned
            // angle from the facing axis must be at most half of SkillAngle. For example,
            // SkillAngle 90 accepts targets within 45° on either side. A target at my.position
            // normalizes to zero, which gives a dot of 0 and an angle of 90.
            if (distance < SkillDistance && fangxiang <= SkillAngle * 0.5f)
            {
                return true;
            }
            return false;
        }

        //获取两个向量夹角(0-180)
        private static float GetVectorAngle(Vector3 a, Vector3 b)
        {
            // Expects unit vectors. The dot is clamped to [-1,1] because float rounding can push
            // it slightly outside, and Acos of such a value is NaN. The result is unsigned, from 0
            // to 180.
            float cos = Vector3.Dot(a, b);
            if (cos > 1)
            {
                cos = 1;
            }
            else if (cos < -1)
            {
                cos = -1;
            }
            return Mathf.Acos(cos) * Mathf.Rad2Deg;
        }

        #region Reycast
        protected static bool CheckTagHit(RaycastHit2D hit, string[] targetTags)
        {
            // A null or empty tag list accepts every hit. Otherwise, one matching tag is enough.
            if (targetTags == null || targetTags.Length == 0)
            {
                return true;
            }
            foreach (string tag in targetTags)
            {
                if (hit.collider.CompareTag(tag))
                {
                    return true;
                }
            }
            return false;
        }

        public static RaycastHit2D[] GetSectorHit(Vector3 centerPos, float len, float angle, float offAngle, int layerMask)
        {
            List<RaycastHit2D> hitList = new List<RaycastHit2D>();
            // Rays are fired every 15° from offAngle - angle/2 while still below the end. A final
            // ray at exactly endAngle then covers the far edge. For example, angle 40 with
            // offAngle 0 fires at -20, -5 and 10, then at 20. Angle 0 skips the loop and fires one
            // ray. A collider crossed by several rays appears several times in the result.
            float stepAngle = 15f;
            float startAngle = offAngle - angle * 0.5f;
            float endAngle = offAngle + angle * 0.5f;
            while (startAngle < endAngle)
            {
                RaycastHit2D[] tempHits = GetRayHit(centerPos, len, startAngle, layerMask);
                hitList.AddRange(tempHits);
                startAngle += stepAngle;
            }
            RaycastHit2D[] endHits = GetRayHit(centerPos, len, endAngle, layerMask);
            hitList.AddRange(endHits);
            return hitList.ToArray();
        }
        public static RaycastHit2D[] GetOvalHit(Vector3 centerPos, float radiusX, float radiusY, int layerMask)
        {
            List<RaycastHit2D> hitList = new List<RaycastHit2D>();
            float stepAngle = 15f;
            float endAngle = 180;

            float startAngle = 0;
            // Runs 13 passes, for startAngle 0, 15, …, 180. Each one sweeps a full chord through
            // the centre of the ellipse, so together they form a fan of diameters. The passes at 0
            // and 180 cover the same chord in opposite directions.
            while (startAngle <= endAngle)
            {
                // Adding 180 takes the rim point from the lower half of the ellipse. For example,
                // at 0 it is (-radiusX, 0), and at 90 it is (0, -radiusY).
                float angle = (float)(Mathf.Deg2Rad * (startAngle + 180));
                float x = Mathf.Cos(angle) * radiusX;
                float y = Mathf.Sin(angle) * radiusY;
                Vector3 target = new Vector3(x, y, 0);
                // Rotating by -180 negates the rim vector, so the ray points from the rim back
                // through the centre.
                Vector3 direction = (Quaternion.Euler(0, 0, -180) * target).normalized;
                // Twice the rim distance reaches the opposite rim point, since the ellipse is
                // symmetric about its centre. For example, with radiusX 4 and radiusY 2, the 90°
                // pass goes from centre+(0,-2) up to centre+(0,2), a length of 4.
                float len = Vector3.Distance(target, Vector3.zero) * 2;
                RaycastHit2D[] tempHits = GetRayHit(centerPos + target, len, direction, layerMask);
                hitList.AddRange(tempHits);

                startAngle += stepAngle;
            }
            return hitList.ToArray();
        }

        //从中心位置,以rayAngle角度发射len的射线
        protected static RaycastHit2D[] GetRayHit(Vector3 centerPos, float len, float rayAngle, int layerMask)
        {
            // Rotates +x by rayAngle degrees about z to get the ray direction.
            Vector3 direction = (Quaternion.Euler(0, 0, rayAngle) * Vector3.right).normalized;
            return GetRayHit(centerPos, len, direction, layerMask);
        }
        //从中心位置,以Vector3方向发射len的射线
        protected static RaycastHit2D[] GetRayHit(Vector3 centerPos, float len, Vector3 direction, int layerMask)
        {
            RaycastHit2D[] hits;
            // RaycastAll reports every collider on the layer mask along the ray, not just the
            // first one.
            hits = Physics2D.RaycastAll(centerPos, direction, len, layerMask); //有些大招需要穿透效果
            return hits;
        }
        #endregion

        #region Graphic
        public static GameObject DrawMeshOval(Transform parent, string meshGoName, Vector3 center, float radiusX, float radiusY, Color color)
        {
            // An oval is a full 360° sector with no offset.
            return DrawMeshSector(parent, meshGoName, center, radiusX, radiusY, 360, 0, color);
        }

        /// <summary>
        /// Builds a fan of 102 vertices: the centre plus 101 rim points, from offset - angle/2 to
        /// offset + angle/2 in steps of angle/100. At 360° the first and last rim points coincide,
        /// which closes the shape. All points are mesh-local, so `center` is an offset within
        /// meshGo.
        /// </summary>
        public static GameObject DrawMeshSector(Transform parent, string meshGoName, Vector3 center, float radiusX, float radiusY, float angle, float offset, Color color)
        {
            // 圆弧的精确度，值越大构成圆的网格就越多
            int accuracy = 100;
            List<Vector3> verticesList = new List<Vector3>();
            //创造圆心顶点
            verticesList.Add(center);
            // 开始发射射线的方向，这次我们不使用 Quaternion 来旋转一个固定的向量，而是直接构造一个开始的角度
            float currentAngle = offset - angle / 2;
            // 每次发射射线旋转的角度刚好是这个扇形的角度（弧度）除以采样的数量 accuracy 得到
            float rotation = angle / accuracy;
            for (int i = 0; i <= accuracy; i++)
            {
                // 获取射线攻击的位置，公式和计算原理与射线检测圆相同
                float x = Mathf.Cos(Mathf.Deg2Rad * currentAngle) * radiusX;
                // Scaling cos by radiusX and sin by radiusY places the rim points on an ellipse
                // rather than a circle.
                float y = Mathf.Sin(Mathf.Deg2Rad * currentAngle) * radiusY;
                verticesList.Add(center + new Vector3(x, y, 0));
                // 更新角度
                currentAngle += rotation;
            }
            // 构建新的游戏物体，使用新的组件对象和实例化对象数组填充顶点关系
            GameObject meshGo = GetMeshGo(parent, meshGoName);
            // UpdateMesh turns this list into a triangle fan around vertex 0, which is why the
            // centre must be added first.
            UpdateMesh(verticesList, meshGo, color);
            return meshGo;
        }
        public static GameObject DrawMeshRectangle(Transform parent, string meshGoName, Vector3 bottomMiddle, float length, float width, float offset, Color color)
        {
            List<Vector3> verticesList = new List<Vector3>();

            // 计算长方形的四个角的位置
            Vector3 axis = Quaternion.Euler(0, 0, offset) * Vector3.right;
            // v1 is half the width along the perpendicular axis, so `width` here is the full
            // width. bottomMiddle is the midpoint of one short edge.
            Vector3 v1 = Quaternion.Euler(0, 0, offset) * Vector3.up * width * 0.5f;
            Vector3 v2 = axis * length;
            // 构建网格的顶点列表
            verticesList.Add(bottomMiddle - v1);
            // The corners are added in order around the rectangle, so the fan in UpdateMesh makes
            // the two triangles (0,1,2) and (0,2,3).
            verticesList.Add(bottomMiddle - v1 + v2);
            verticesList.Add(bottomMiddle + v1 + v2);
            verticesList.Add(bottomMiddle + v1);

            // 构建新的游戏物体，使用新的组件对象和实例化对象数组填充顶点关系
            GameObject meshGo = GetMeshGo(parent, meshGoName);
            UpdateMesh(verticesList, meshGo, color);
            return meshGo;
        }

        private static GameObject GetMeshGo(Transform parent, string meshGoName)
        {
            // Reuses an existing child with this name if FTHelper.FindChildNode finds one. Only a
            // missing child gets a new object with components.
            Transform meshFind = FTHelper.FindChildNode(parent.gameObject, meshGoName);
            GameObject meshGo = null;
            if (meshFind != null)
            {
                meshGo = meshFind.gameObject;
            }
            else
            {
                meshGo = new GameObject(meshGoName);
                meshGo.AddComponent<MeshFilter>();
                meshGo.transform.SetParent(parent);
                meshGo.transform.localPosition = Vector3.zero;
                MeshRenderer meshRenderer = meshGo.AddComponent<MeshRenderer>();
                // Reading meshRenderer.material gives this renderer its own material instance, so
                // the shader and colour set here affect only this object.
                var shader = Shader.Find("UI/Default");
                meshRenderer.material.shader = shader;

                // Sorts 50 above FTConfig.mapSortOrder so the area is drawn over the map.
                meshRenderer.sortingOrder = FTConfig.mapSortOrder + 50;
            }
            return meshGo;
        }

        static void UpdateMesh(List<Vector3> vertices, GameObject meshGo, Color color)
        {
            // 构建网格，通过改变顶点顺序以及数量，可以实现背面剔除，消除不必要的渲染块
            int[] triangles;
            // A fan over n vertices yields n - 2 triangles. A rectangle's 4 vertices give 2
            // triangles, and a sector's 102 vertices give 100.
            int sectorCount = vertices.Count - 2;
            triangles = new int[3 * sectorCount];

            for (int i = 0; i < sectorCount; i++)
            {
                // Every triangle shares vertex 0 and joins two neighbouring rim points, so vertex
                // i+1 to i+2 walks the outline in order.
                triangles[3 * i] = 0;
                triangles[3 * i + 1] = i + 1;
                triangles[3 * i + 2] = i + 2;
            }
            // 把上面定义的数据交给网格组件，会自动把顶点 连成 三角形
            Mesh mesh = new Mesh();
            // Vertices are assigned before triangles because Unity rejects triangle indices beyond
            // the current vertex count.
            mesh.vertices = vertices.ToArray();
            mesh.triangles = triangles;
            meshGo.GetComponent<MeshFilter>().mesh = mesh;
            // `color` is a struct copy, so forcing alpha to 0.4 does not change the caller's
            // value.
            color.a = 0.4f;
            meshGo.GetComponent<MeshRenderer>().material.color = color;
        }

        public static void DrawCircle(Vector3 center, Color color, float Radius = 1.0f)
        {
            // Draws 51 points, from angle 0 to 2π, which makes 50 segments. The last point meets
            // the first, closing the circle. Gizmos calls only show when run from a gizmo-drawing
            // callback.
            int accuracy = 50;
            float rotation = 2 * Mathf.PI / accuracy;
            float currentAngle = 0;
            Vector3 lastPoint = center;
            Gizmos.color = color;
            for (int i = 0; i < accuracy + 1; i++)
            {
                Vector3 point = new Vector3(Radius * Mathf.Cos(currentAngle), Radius * Mathf.Sin(currentAngle), 0);
                // The first point only seeds lastPoint, so no line is drawn from the centre.
                if (i != 0)
                {
                    Gizmos.DrawLine(lastPoint, center + point);
                }
                lastPoint = center + point;
                currentAngle += rotation;
            }
        }
        #endregion

        #region Beizer
        public static Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
        {
            float u = 1 - t;
            float tt = t * t;

            // Evaluates the three-point (quadratic) Bézier. At t = 0.5 the weights are 0.25, 0.5
            // and 0.25.
            return u * u * p0 + 2 * u * t * p1 + tt * p2;
        }
        public static Vector3[] GetBeizerList(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, int segmentNum)
        {
            Vector3[] path = new Vector3[segmentNum];
            // Uses t = i/segmentNum for i from 1 to segmentNum, so startPoint is left out and
            // endPoint is the last entry. For example, segmentNum 4 samples t = 0.25, 0.5, 0.75
            // and 1. segmentNum 0 returns an empty array.
            for (int i = 1; i <= segmentNum; i++)
            {
                Vector3 pathPos = CalculateCubicBezierPoint((float)i / segmentNum, startPoint, controlPoint, endPoint);
                path[i - 1] = pathPos;
            }
            return path;
        }
        //贝塞尔曲线
        static List<Vector3> m_PointList;
        /// <summary>
        /// Axes of a frame around the start-to-end line. RandomPoint uses m_AxisX and m_AxisY to
        /// push points sideways.
        /// </summary>
        static Vector3 m_AxisX, m_AxisY, m_AxisZ;
        /// <summary>
        /// The full start-to-end length. RandomPoint stops splitting segments shorter than 30% of
        /// it.
        /// </summary>
        static float m_OriLength = 0f;
        public static Vector3[] BuildMoveMatrix(Vector3 start, Vector3 end)
        {
            m_PointList = new List<Vector3>();
            m_OriLength = Vector3.Distance(start, end);
            m_AxisZ = (end - start).normalized;
            // For a line with z ≈ 0, Cross with forward gives a perpendicular vector in the plane.
            // Otherwise, (1, 1, -(x+y)/z) has a zero dot product with m_AxisZ, so it is also
            // perpendicular.
            m_AxisY = Mathf.Approximately(m_AxisZ.z, 0f)
                ? Vector3.Cross(m_AxisZ, Vector3.forward).normalized
                : new Vector3(1f, 1f, -(m_AxisZ.x + m_AxisZ.y) / m_AxisZ.z).normalized;
            // For a flat line m_AxisZ = (a,b,0), m_AxisY is (b,-a,0) and this cross product is
            // (0,0,-1). In that case, the m_AxisX offset only changes z.
            m_AxisX = Vector3.Cross(m_AxisZ, m_AxisY).normalized;

            m_PointList.Add(start);
            // m_PointList must hold `start` before the recursion, so the middle points land
            // between start and end in path order.
            RandomPoint(start, end, m_OriLength);
            m_PointList.Add(end);
            // A step of 0.005 samples about 201 points from t = 0. Whether t = 1 itself is
            // included depends on float rounding.
            return DrawBezierCurves(m_PointList.ToArray(), m_PointList.Count, 0.0050f);
        }
        //随机点递归传参
        private static void RandomPoint(Vector3 start, Vector3 end, float length)
        {
            //长度过小，不去划分
            if (length < m_OriLength * 0.3f) return;

            //确定相位点位置：离起始点距离随机、偏移轴随机
            float dis = UnityEngine.Random.Range(length * 0.2f, length * 0.8f);
            // The new point sits 20–80% of the way along the segment. It is then offset by up to
            // ±30% of the segment length on each side axis. A child segment is at most about
            // √(0.64+0.09+0.09) ≈ 0.91 of its parent, so the lengths shrink and the recursion
            // ends.
            Vector3 item = (end - start).normalized * dis + start;
            item = item + m_AxisX * UnityEngine.Random.Range(-0.3f * length, 0.3f * length)
                + m_AxisY * UnityEngine.Random.Range(-0.3f * length, 0.3f * length);

            // Recursing left, then adding the point, then recursing right keeps m_PointList
            // ordered from start to end.
            RandomPoint(start, item, Vector3.Distance(start, item));
            m_PointList.Add(item);
            RandomPoint(item, end, Vector3.Distance(item, end));
        }
        //绘制贝塞尔曲线，步长应足够小
        private static Vector3[] DrawBezierCurves(Vector3[] points, int count, float step)
        {
            var SmoothList = new List<Vector3>();
            float t = 0;
            // The do-while always adds at least one point. With a single control point the loop
            // stops after that first sample.
            do
            {
                Vector3 item = BezierInterpolation(t, points, count);
                t += step;
                SmoothList.Add(item);
            } while (t <= 1.0 && count > 1);
            return SmoothList.ToArray();
        }
        private static Vector3 BezierInterpolation(float t, Vector3[] points, int count)
        {
            Vector3 vector;
            vector = default;

            float PositionX = 0;
            float PositionY = 0;
            float PositionZ = 0;
            // Bernstein form: the sum of C(k,i)·(1-t)^(k-i)·t^i·P_i, with k = count - 1.
            // Math.Pow(0,0) is 1, so t = 0 returns exactly the first point. With three points at t
            // = 0.5, the weights are 0.25, 0.5 and 0.25.
            for (int i = 0; i < count; i++)
            {
                int k = count - 1;
                ulong combinationNum;
                combinationNum = CalcCombinationNumber(k, i);

                PositionX += (float)(combinationNum * points[i].x * Math.Pow((1 - t), (k - i)) * Math.Pow(t, i));
                PositionY += (float)(combinationNum * points[i].y * Math.Pow((1 - t), (k - i)) * Math.Pow(t, i));
                PositionZ += (float)(combinationNum * points[i].z * Math.Pow((1 - t), (k - i)) * Math.Pow(t, i));
            }

            //位置计算
            vector.x = PositionX;
            vector.y = PositionY;
            vector.z = PositionZ;

            return vector;
        }
        //求组合数 n: 阶数 k: 第几项
        private static ulong CalcCombinationNumber(int n, int k)
        {
            // Builds row n of Pascal's triangle in place and returns entry k.
            ulong[] DimensionValues = new ulong[n + 1];

            for (int i = 1; i <= n; i++)
            {
                DimensionValues[i] = 1;
                // Walks j downwards so each sum still reads the previous row's values. For n = 3
                // the array goes [1,1,0,0], then [1,2,1,0], then [1,3,3,1].
                for (int j = i - 1; j >= 1; j--)
                {
                    DimensionValues[j] += DimensionValues[j - 1];
                }
                DimensionValues[0] = 1;
            }
            return DimensionValues[k];
        }
        #endregion

        public static float GetRoleAngle(int characterId, EDirection direction)
        {
            // Enemies, and characterId 49, use diagonals at 30° from the horizontal. Everyone else
            // uses 60°. Cardinal directions are the same in both tables, and any unlisted
            // direction falls through to -1.
            if (FTHelper.IsEnemy(characterId) || characterId == 49)
            {
                switch (direction)
                {
                    case EDirection.上左:
                        return 150;
                    case EDirection.上右:
                        return 30;
                    case EDirection.下右:
                        return 330;
                    case EDirection.下左:
                        return 210;
                    case EDirection.向右:
                        return 0;
                    case EDirection.向下:
                        return 270;
                    case EDirection.向左:
                        return 180;
                    case EDirection.向上:
                        return 90;
                }
            }
            else
            {
                switch (direction)
                {
                    case EDirection.上左:
                        return 120;
                    case EDirection.上右:
                        return 60;
                    case EDirection.下右:
                        return 300;
                    case EDirection.下左:
                        return 240;
                    case EDirection.向右:
                        return 0;
                    case EDirection.向下:
                        return 270;
                    case EDirection.向左:
                        return 180;
                    case EDirection.向上:
                        return 90;
                }
            }
            return -1;
        }

        #region BoxCast碰撞

        //获取椭圆范围内的角色
        public static List<Character> GetCharactersInOval(Vector3 centerPos, float radius, params string[] targetTags)
        {
            // The vertical radius is radius / FTConfig.ovalLWColliderRatio. For example, ratio 2
            // and radius 4 give a 4×2 oval.
            return GetCharactersInOval(centerPos, radius, radius / FTConfig.ovalLWColliderRatio, targetTags);
        }
        private static List<Character> GetCharactersInOval(Vector3 centerPos, float radiusX, float radiusY, string[] targetTags)
        {
            List<Character> lst = new List<Character>();
            RaycastHit2D[] hits = GetOvalHit(centerPos, radiusX, radiusY, FTConfig.hitLayerRoleMap);
            if (hits != null)
            {
                foreach (RaycastHit2D hit in hits)
                {
                    if (CheckTagHit(hit, targetTags))
                    {
                        Character role = hit.collider.GetComponentInParent<Character>();
                        if (role != null)
                        {
                            // GetOvalHit can report the same character once per chord, so Contains
                            // keeps each one only once.
                            if (!lst.Contains(role))
                            {
                                lst.Add(role);
                            }
                        }
                    }
                }
            }
            if (FTConfig.chartEnable)
            {
                // The debug mesh name includes radiusX. The callback given to RunDeday with 0.5f
                // destroys the mesh.
                GameObject meshGo = FTGraphic.DrawMeshOval(Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetCacheParent(ECacheFolder.None), "GetCharactersInOval" + radiusX, centerPos, radiusX, radiusY, Color.white);
                Stars.SingletonMonoBehaviour<TimerService>.Instance.RunDeday(0.5f, () =>
                {
                    UnityEngine.Object.Destroy(meshGo);
                });
            }
            return lst;
        }

        //获取椭圆范围内英雄
        public static List<RoleCharacter> GetRolesInOval(Vector3 centerPos, float radius, params string[] targetTags)
        {
            return GetRolesInOval(centerPos, radius, radius / FTConfig.ovalLWColliderRatio, targetTags);
        }
        /// <summary>
        /// Same flow as the Character oval query, but it resolves RoleCharacter, so colliders
        /// without one in their parents are skipped.
        /// </summary>
        public static List<RoleCharacter> GetRolesInOval(Vector3 centerPos, float radiusX, float radiusY, params string[] targetTags)
        {
            List<RoleCharacter> lst = new List<RoleCharacter>();
            RaycastHit2D[] hits = GetOvalHit(centerPos, radiusX, radiusY, FTConfig.hitLayerRoleMap);
            if (hits != null)
            {
                foreach (RaycastHit2D hit in hits)
                {
                    if (CheckTagHit(hit, targetTags))
                    {
                        RoleCharacter role = hit.collider.GetComponentInParent<RoleCharacter>();
                        if (role != null)
                        {
                            if (!lst.Contains(role))
                            {
                                lst.Add(role);
                            }
                        }
                    }
                }
            }
            if (FTConfig.chartEnable)
            {
                GameObject meshGo = FTGraphic.DrawMeshOval(Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetCacheParent(ECacheFolder.None), "GetRolesInOval" + radiusX, centerPos, radiusX, radiusY, Color.white);
                Stars.SingletonMonoBehaviour<TimerService>.Instance.RunDeday(0.5f, () =>
                {
                    UnityEngine.Object.Destroy(meshGo);
                });
            }
            return lst;
        }


        //使用圆形检测角色
        public static List<Character> GetCharactersInCircle(Vector3 centerPos, float radius, params string[] targetTags)
        {
            List<Character> lst = new List<Character>();
            // A zero direction turns the cast into an overlap test of the circle at centerPos. No
            // layer mask is passed here.
            RaycastHit2D[] hits = Physics2D.CircleCastAll(centerPos, radius, Vector2.zero);
            if (hits != null)
            {
                // The HashSet removes duplicate characters. Their order in the returned list is
                // not defined.
                HashSet<Character> lstHit = FTGraphic.GetColliderCharacter(hits, targetTags);
                lst.AddRange(lstHit);
            }
            if (FTConfig.chartEnable)
            {
                GameObject meshGo = FTGraphic.DrawMeshOval(Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetCacheParent(ECacheFolder.None), "GetCharactersInCircle" + radius, centerPos, radius, radius, Color.white);
                Stars.SingletonMonoBehaviour<TimerService>.Instance.RunDeday(0.5f, () =>
                {
                    UnityEngine.Object.Destroy(meshGo);
                });
            }
            return lst;
        }

        public static HashSet<Character> GetColliderCharacter(RaycastHit2D[] hits, params string[] targetTags)
        {
            // One character can own several colliders, so the set keeps it once.
            HashSet<Character> lst = new HashSet<Character>();
            for (int i = 0; i < hits.Length; i++)
            {
                RaycastHit2D hit = hits[i];
                if (CheckTagHit(hit, targetTags))
                {
                    Character role = hit.collider.GetComponentInParent<Character>();
                    if (role != null)
                    {
                        lst.Add(role);
                    }
                }
            }
            return lst;
        }

        /// <summary>
        /// Same filtering as GetColliderCharacter, copied into a list for RoleCharacter callers.
        /// </summary>
        public static List<RoleCharacter> GetColliderRole(RaycastHit2D[] hits, string[] targetTags)
        {
            HashSet<RoleCharacter> lst = new HashSet<RoleCharacter>();
            for (int i = 0; i < hits.Length; i++)
            {
                RaycastHit2D hit = hits[i];
                if (CheckTagHit(hit, targetTags))
                {
                    RoleCharacter role = hit.collider.GetComponentInParent<RoleCharacter>();
                    if (role != null)
                    {
                        lst.Add(role);
                    }
                }
            }
            List<RoleCharacter> lstRole = new List<RoleCharacter>();
            lstRole.AddRange(lst);
            return lstRole;
        }
        #endregion

        //获取可穿透角色位移后的最大位移距离
        public static float GetDistanceThroughable(Character self,Vector2 startPos, float len, float angle)
        {
            // Works out how far self can dash along `angle`. Characters in between can be passed
            // through, while map blockers stop the dash. The result has selfRadius subtracted, so
            // it is the distance the body's edge can travel.
            float distanceMap = 0;  //地图阻挡的距离
            float distanceRole = 0; //角色碰撞的距离
            float distanceMove = 0; //角色碰撞和自身碰撞直接的距离
            Vector2 direction = (Vector2)(Quaternion.Euler(0, 0, angle) * Vector3.right).normalized;

            //获取移动空间
            float selfRadius = self.GetColliderRadius(false);
            float entRadius = self.GetColliderRadius(true);

            // The box is entRadius deep along the movement and 2·entRadius wide. Its centre starts
            // one entRadius ahead of startPos, and the cast uses no layer mask.
            Vector3 centerPos = startPos + direction * entRadius;
            Vector2 size = new Vector2(entRadius, entRadius * 2);
            RaycastHit2D[] hits = Physics2D.BoxCastAll(centerPos, size, angle, direction, len);
            // lenMap is the nearest map-blocker contact, or `len` when nothing blocks.
            float lenMap = GetDistanceInMap(hits, self, startPos, len);

            if (hits != null)
            {
                distanceMap = lenMap;
                RoleCharacter rrole = null;
                // Only roles that carry FTConfig.blockTagRole, and are not self, count. The
                // farthest of them from startPos, measured to its transform, becomes rrole.
                HashSet<Character> lstRole = GetColliderCharacter(hits, FTConfig.blockTagRole);
                foreach (Character role in lstRole)
                {
                    if (!FTHelper.IsRole(role.CharacterId))
                    {
                        continue;
                    }
                    if (self == role)
                    {
                        continue;
                    }
                    float lenRole = Vector2.Distance(role.transform.position, startPos);
                    if (lenRole > distanceRole)
                    {
                        distanceRole = lenRole;
                        rrole = (RoleCharacter)role;
                    }
                }
                if(rrole!=null)
                {
                    float entRadiusTemp = rrole.GetColliderRadius(false);
                    distanceMove = selfRadius * 2 + entRadiusTemp;
                    float disTemp = lenMap - distanceRole;
                    // Checks whether the room between that farthest role and the map blocker is
                    // too small. If so, movement stops in front of the role. With lenMap 10,
                    // selfRadius 0.5 and a role radius 0.5, a role at 8 leaves room (2 ≥ 1.5), and
                    // the result is 10 - 0.5 = 9.5. A role at 9 leaves 1 < 1.5, and the result is
                    // 9 - 0.5 - 0.5 = 8.0.
                    if (disTemp < distanceMove || Mathf.Abs(disTemp) < entRadiusTemp + selfRadius)
                    {
                        distanceMap = distanceRole - entRadiusTemp;
                    }
                }
            }

            //减去自身距离
            distanceMap-= selfRadius;
            self.Log("可穿透移动距离" + distanceMap + "(地图距离"+lenMap+ "/角色距离" + distanceRole + "/移动空隙" + distanceMove + ")",LogType.Log);
            return distanceMap;
        }
        private static float GetDistanceInMap(RaycastHit2D[] hits, Character self, Vector2 startPos, float len)
        {

            // Starts at the full length and shrinks to the closest blocking contact. Trigger
            // colliders and colliders belonging to self are skipped.
            float lenMap = len;
            if (hits != null)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    RaycastHit2D hit = hits[i];
                    Collider2D col = hit.collider;
                    if(col.isTrigger)
                    {
                        continue;
                    }
                    Character role = col.GetComponentInParent<Character>();
                    if (role != null)
                    {
                        if (role == self)
                        {
                            continue;
                        }
                    }
                    for (int j = 0; j < FTConfig.blockTagMap.Length; j++)
                    {
                        if (col.CompareTag(FTConfig.blockTagMap[j]))
                        {
                            // Measures from startPos to the contact point, not from the box
                            // centre. Only colliders tagged with an entry of FTConfig.blockTagMap
                            // count.
                            float dis = Vector2.Distance(hit.point, startPos);
                            if (dis < lenMap)
                            {
                                lenMap = dis;
                            }
                            break;
                        }
                    }
                }
            }
            return lenMap;
        }

        public static bool CheckMapPointBlock(Character role, Vector3 pos)
        {
            bool isBlock = false;
            // Tests an overlap circle of the role's collider radius at pos (x and y only) against
            // the map block tags.
            isBlock = CastCircleBlock(role, new Vector2(pos.x, pos.y), role.GetColliderRadius(false), FTConfig.blockTagMap);
            return isBlock;
        }

        public static bool CheckMapRangeBlock(Character role, Vector3 startPos, Vector3 endPos)
        {
            bool isBlock = false;
            float hitRadis = role.GetColliderRadius(true);
            // Sweeps a circle from startPos to endPos using the AI map tag list and the radius
            // from GetColliderRadius(true).
            isBlock = CastCircleBlock(role, hitRadis, startPos, endPos, FTConfig.blockTagMapAI);
            return isBlock;
        }
        public static RaycastHit2D? CheckRoleBlock(Character role, Vector3 centerPos)
        {
            // Overlap at centerPos, limited to FTConfig.hitLayerRole. Returns the first hit tagged
            // with FTConfig.blockTagRole, or null.
            RaycastHit2D[] hits = Physics2D.CircleCastAll(centerPos, role.GetColliderRadius(false), Vector2.zero, Mathf.Infinity, FTConfig.hitLayerRole);
            return CastHitPos(role, hits, FTConfig.blockTagRole);
        }

        public static bool CheckAllBlock(Character role, Vector3 startPos, Vector3 endPos)
        {
            float hitRadis = role.GetColliderRadius(false);
            // The linecast reaches hitRadis past endPos, and any collider carrying a tag from
            // FTConfig.blockTagAll counts as a block.
            RaycastHit2D? hitPos = FTGraphic.CastLineBlock(role, hitRadis, startPos, endPos, FTConfig.blockTagAll);
            return hitPos != null;
        }
        public static RaycastHit2D? CastLineBlock(Character self, float hitRadis, Vector3 startPos, Vector3 endPos, string[] tagArr)
        {
            // Extends the line by the body radius so a blocker just beyond the destination is
            // caught. For example, start (0,0), end (3,0) and radius 0.5 cast to (3.5,0). If start
            // equals end, the extension is zero.
            Vector3 endAdd = endPos + (endPos - startPos).normalized * hitRadis;
            RaycastHit2D[] hits = Physics2D.LinecastAll(startPos, endAdd);
            return CastHitPos(self, hits, tagArr);
        }
        static bool CastCircleBlock(Character self, float hitRadis, Vector3 startPos, Vector3 endPos, string[] tagArr)
        {

            //根据点到点计算角度
            float angle = FTGraphic.LineToStartXAngle(startPos, endPos);

            //全不阻挡距离
            float dis = Vector3.Distance(startPos, endPos);

            //根据角度计算前方矩形检测区域
            Vector3 direction = (Quaternion.Euler(0, 0, angle) * Vector3.right).normalized;

            // The circle sweeps the whole start-to-end distance with no layer mask.
            RaycastHit2D[] circleHits = Physics2D.CircleCastAll(startPos, hitRadis, direction, dis);

            List<RaycastHit2D> lstHit = new List<RaycastHit2D>();
            foreach (RaycastHit2D hitTemp in circleHits)
            {
                // Drops contact points at or behind startPos relative to the movement direction,
                // so only obstacles ahead are considered.
                if (IsInFront(startPos, hitTemp.point, angle) == false)
                {
                    continue;
                }
                lstHit.Add(hitTemp);
            }
            if (lstHit.Count > 0)
            {
                return CastHitPos(self, lstHit.ToArray(), tagArr) != null;
            }
            return false;
        }

        public static bool CastCircleBlock(Character self, Vector2 centerPos, float radius, string[] tagArr)
        {
            // The zero direction makes this an overlap test of the circle at centerPos.
            RaycastHit2D[] hits = Physics2D.CircleCastAll(centerPos, radius, Vector2.zero);
            return CastHitPos(self, hits, tagArr) != null;
        }
        /// <summary>
        /// Walks the hits in their given order and returns the first collider that counts as a
        /// blocker. Returns null if none does, or if `hits` is null.
        /// </summary>
        public static RaycastHit2D? CastHitPos(Character self, RaycastHit2D[] hits, string[] tagArr)
        {
            if (hits != null)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    RaycastHit2D hit = hits[i];
                    Collider2D col = hit.collider;
                    if (col.isTrigger)
                    {
                        // Triggers are skipped by default. A trigger is still considered only if
                        // it carries one of FTConfig.triggerTagIgnore, which sets the flag to
                        // false.
                        bool ingore = true;
                        foreach (var t in FTConfig.triggerTagIgnore)
                        {
                            if (col.CompareTag(t))
                            {
                                ingore = false;
                                break;
                            }
                        }
                        if (ingore)
                            continue;
                    }
                    // Colliders whose parent Character is `self` are skipped, so a body never
                    // blocks itself.
                    Character role = col.GetComponentInParent<Character>();
                    if (role != null)
                    {
                        if (role == self)
                        {
                            continue;
                        }
                    }
                    // A blocker needs at least one tag from tagArr. The first such collider found
                    // ends the search.
                    foreach (string tag in tagArr)
                    {
                        if (col.CompareTag(tag))
                        {
                            return hit;
                        }
                    }
                }
            }
            return null;
        }
    }
}
