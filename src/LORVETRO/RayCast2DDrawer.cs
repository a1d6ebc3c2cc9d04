/*
 * Draws 2D physics casts as debug lines with Debug.DrawLine, each lasting showTime seconds. A
 * shape is green when its cast hit something and red when it did not. Box casts draw the starting
 * box, the box moved by the cast vector, and lines joining their corners. Capsules are drawn as
 * two half circles around a rotated rectangle. Every reported hit point is marked with a small
 * yellow cross at FTConfig.mapZ.
 */
using UnityEngine;

namespace LORVETRO {

    public static class RayCast2DDrawer {
        
        /// <summary>
        /// This duration is shared by every line this class draws. It is static and writable, so
        /// changing it affects all later draws, but not RayCast3DDrawer, which has its own copy.
        /// </summary>
        public static float showTime = 0.3f;

        /// <summary>
        /// Hits that are null or empty draw in red. When distance is left at infinity,
        /// GetDistanceVector replaces it with a camera-based length so the moved box is still
        /// drawn.
        /// </summary>
        public static void DrawBox(RaycastHit2D[] hits, Vector3 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity) {
            Vector3[] originalBox = CreateOriginalBox(origin, size, angle);
            Vector2 distanceVector = GetDistanceVector(distance, direction);
            Vector3[] shiftedBox = CreateShiftedBox(originalBox, distanceVector);

            bool isRay = hits != null && hits.Length != 0;
            var color = isRay ? Color.green : Color.red;
            DrawBox(originalBox, color);
            DrawBox(shiftedBox, color);
            ConnectBoxes(originalBox, shiftedBox, color);

            if (isRay) {
                foreach (var item in hits) {
                    DrawLineInMap(item);
                }
            }
        }
        
        /// <summary>
        /// Draws a half circle at start facing angle + 180 and one at end facing angle, with a len
        /// by 2·radius rectangle between them. The rectangle's center follows direction while its
        /// rotation follows angle, so the pieces line up when angle is direction's angle in
        /// degrees.
        /// </summary>
        public static void DrawCapsule(RaycastHit2D? hitInfo, Vector3 start, float radius, float angle, Vector2 direction, float len) {
            
            var color = hitInfo == null ? Color.red : Color.green;
            DrawCircleSector(null, start, radius, color, 180, angle + 180);
            Vector3 end = start + (Vector3)direction * len;
            Vector3 center = (start + end) / 2;
            Vector2 size = new Vector2(len, radius * 2);

            Vector3[] originalBox = CreateOriginalBox(center, size, angle);
            DrawBox(originalBox, color);
            
            DrawCircleSector(null, end, radius, color, 180, angle);

            if (hitInfo.HasValue) {
                DrawLineInMap(hitInfo.Value);
            }
        }

        /// <summary>
        /// The arc is centered on offset degrees and spans angle degrees, drawn as 60 segments. For
        /// angle 90 and offset 0 it starts at -45°, steps 1.5° each time and ends at +45° after 61
        /// points.
        /// </summary>
        public static void DrawCircleSector(RaycastHit2D[] hits, Vector3 center, float radius, Color color, float angle = 360, float offset = 0) {
            int segments = 60;
            float fanAngle = 2 * Mathf.PI * (angle / 360) / segments;
            float angleOffset = offset - angle / 2;
            float rad = Mathf.Deg2Rad * angleOffset;
            Vector3 prevPos = center;
            for (int i = 0; i < segments + 1; i++)
            {
                Vector3 pos = new Vector3(radius * Mathf.Cos(rad), radius * Mathf.Sin(rad), 0);
                // For a full circle the first pass only sets a starting point, so no spoke is
                // drawn from the center. A partial sector draws a spoke from the center to its
                // first point and another back to the center at the end.
                if (angle >= 360) {
                    if (i != 0) {
                        Debug.DrawLine(prevPos, center + pos, color, showTime);
                    }
                }
                else {
                    Debug.DrawLine(prevPos, center + pos, color, showTime);
                }
                
                prevPos = center + pos;
                rad += fanAngle;
            }

            if (angle < 360) Debug.DrawLine(prevPos, center, color, showTime);
            
            if (hits != null) {
                foreach (var item in hits) {
                    DrawLineInMap(item);
                }
            }
        }
        
        /// <summary>
        /// Works like DrawCircleSector, but x is scaled by radiusX and y by radiusY. When the two
        /// radii differ, angle and offset are steps of the ellipse parameter, not true polar
        /// angles.
        /// </summary>
        public static void DrawOvalSector(RaycastHit2D[] hits, Vector3 center, float radiusX, float radiusY, float angle, float offset, Color color) {
            int segments = 60;
            float angleOffset = offset - angle / 2;
            float fanAngle = 2 * Mathf.PI * (angle / 360) / segments;
            float rad = Mathf.Deg2Rad * angleOffset;
            Vector3 prevPos = center;
            for (int i = 0; i < segments + 1; i++)
            {
                float x = Mathf.Cos(rad) * radiusX;
                float y = Mathf.Sin(rad) * radiusY;
                Vector3 pos = new Vector3(x, y, 0);

                if (angle >= 360) {
                    if (i != 0) {
                        Debug.DrawLine(prevPos, center + pos, color, showTime);
                    }
                }
                else {
                    Debug.DrawLine(prevPos, center + pos, color, showTime);
                }
                
                prevPos = center + pos;
                rad += fanAngle;
            }

            if (angle < 360) Debug.DrawLine(prevPos, center, color, showTime);
            
            if (hits != null) {
                foreach (var item in hits) {
                    DrawLineInMap(item);
                }
            }
        }

        /// <summary>
        /// Draws an X of four 0.05-unit arms around the hit point. The first arm is the normal
        /// turned 45°, and each later arm turns the direction another 90°. All ends are moved to
        /// FTConfig.mapZ so the marker sits on the map plane.
        /// </summary>
        public static void DrawLineInMap(RaycastHit2D hitInfo) {

            float normalDis = 0.05f;
            var pointZero = (Vector3)hitInfo.point;

            var direction = ((Vector2)(Quaternion.Euler(0, 0, 45) * (Vector3)hitInfo.normal)).normalized;
            var pointOne = (Vector3)(hitInfo.point + direction * normalDis);
            direction = (Vector2)(Quaternion.Euler(0, 0, 90) * (Vector3)direction);
            
            var pointTwo = (Vector3)(hitInfo.point + direction * normalDis);
            direction = (Vector2)(Quaternion.Euler(0, 0, 90) * (Vector3)direction);
            var pointThree = (Vector3)(hitInfo.point + direction * normalDis);
            direction = (Vector2)(Quaternion.Euler(0, 0, 90) * (Vector3)direction);
            var pointFour = (Vector3)(hitInfo.point + direction * normalDis);
            
            var mapZ = FTConfig.mapZ;
            pointZero.z = mapZ;
            pointOne.z = mapZ;
            pointTwo.z = mapZ;
            pointThree.z = mapZ;
            pointFour.z = mapZ;
            Debug.DrawLine(pointZero, pointOne, Color.yellow, showTime);
            Debug.DrawLine(pointZero, pointTwo, Color.yellow, showTime);
            Debug.DrawLine(pointZero, pointThree, Color.yellow, showTime);
            Debug.DrawLine(pointZero, pointFour, Color.yellow, showTime);
        }
        
        /// <summary>
        /// A null hit draws the line in red, and any hit draws it in green. The array overload
        /// below makes the same choice from an empty or non-empty array.
        /// </summary>
        public static void DrawLine(RaycastHit2D? hitInfo, Vector3 startPos, Vector3 endPos) {
            var color = hitInfo == null ? Color.red : Color.green;
            Debug.DrawLine(startPos, endPos, color, showTime);
        }
        public static void DrawLine(RaycastHit2D[] hits, Vector3 startPos, Vector3 endPos) {
            var color = hits.Length == 0 ? Color.red : Color.green;
            Debug.DrawLine(startPos, endPos, color, showTime);
        }
        

        /// <summary>
        /// Corners go top-left, top-right, bottom-right, bottom-left. They are rotated about z by
        /// angle degrees and then moved to origin. For size (2, 1) and angle 90, corner (-1, 0.5)
        /// becomes (-0.5, -1) before the shift.
        /// </summary>
        private static Vector3[] CreateOriginalBox(Vector3 origin, Vector2 size, float angle) {
            var halfWidth = size.x * .5f;
            var halfHeight = size.y * .5f;
            var rotation = Quaternion.AngleAxis(angle, new Vector3(0, 0, 1));
            var box = new[] {
                new Vector3(-halfWidth, halfHeight),
                new Vector3(halfWidth, halfHeight),
                new Vector3(halfWidth, -halfHeight),
                new Vector3(-halfWidth, -halfHeight)
            };

            for (int i = 0; i < 4; i++) {
                box[i] = rotation * box[i] + origin;
            }
            return box;
        }

        /// <summary>
        /// Moves every corner by the same cast vector, keeping corner order so ConnectBoxes can
        /// pair the corners by index.
        /// </summary>
        private static Vector3[] CreateShiftedBox(Vector3[] box, Vector2 distance) {
            var shiftedBox = new Vector3[4];
            for (int i = 0; i < 4; i++) {
                shiftedBox[i] = box[i] + (Vector3)distance;
            }

            return shiftedBox;
        }

        /// <summary>
        /// Joins consecutive corners and closes from the last back to the first, which relies on
        /// the corner order from CreateOriginalBox.
        /// </summary>
        private static void DrawBox(Vector3[] box, Color color) {
            Debug.DrawLine(box[0], box[1], color, showTime);
            Debug.DrawLine(box[1], box[2], color, showTime);
            Debug.DrawLine(box[2], box[3], color, showTime);
            Debug.DrawLine(box[3], box[0], color, showTime);
        }

        private static void ConnectBoxes(Vector3[] firstBox, Vector3[] secondBox, Color color) {
            Debug.DrawLine(firstBox[0], secondBox[0], color, showTime);
            Debug.DrawLine(firstBox[1], secondBox[1], color, showTime);
            Debug.DrawLine(firstBox[2], secondBox[2], color, showTime);
            Debug.DrawLine(firstBox[3], secondBox[3], color, showTime);
        }

        /// <summary>
        /// An infinite distance is replaced by five times the orthographic view width of
        /// Camera.main. For a size of 5 and an aspect of 16/9 this gives about 17.8 × 5 ≈ 88.9. A
        /// zero direction normalizes to zero, so the moved box lands on the original.
        /// </summary>
        private static Vector2 GetDistanceVector(float distance, Vector2 direction) {
            if (distance == float.PositiveInfinity)
            {
                distance = Camera.main.orthographicSize * Camera.main.aspect * 2 * 5;
            }
            return direction.normalized * distance;
        }
    }
}
