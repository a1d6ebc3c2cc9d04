/*
 * Finds the characters an effect covers. It casts every circle and box collider on the effect and
 * its children at their world position, scale and rotation; with none, it casts a scaled default
 * circle. Results keep only tagged colliders of living characters outside the given camp, each
 * character listed once. Other collider kinds are not cast and do not count as a shape.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 攻击特效的范围判定：特效（及子物体）上的圆形、方形碰撞体覆盖到的角色；特效没有碰撞体时取半径 defaultRadius（随缩放）的圆。
    /// 只算带阵营 tag 的碰撞体（"Untagged" 的感知触发器不算），只要活着且与 camp 不同阵营的角色（同 RoleCharacter.RayBoxAtk 的 roleTag 判定）
    /// </summary>
    internal static class RangeTargets
    {
        internal static List<Character> Find(Transform trans, float defaultRadius, string camp)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            bool hasShape = false;
            foreach (Collider2D collider in trans.GetComponentsInChildren<Collider2D>())
            {
                Transform t = collider.transform;
                Vector2 center = t.TransformPoint(collider.offset);
                Vector2 scale = WorldScale(t);
                if (collider is CircleCollider2D circle)
                {
                    // Radius scales by the larger axis: radius 1 under world scale (2, 0.5) casts
                    // radius 2. A zero direction with zero distance acts as an overlap test on the
                    // role hit layers.
                    hits.AddRange(Physics2D.CircleCastAll(center, circle.radius * Mathf.Max(scale.x, scale.y), Vector2.zero, 0f, FTConfig.hitLayerRole));
                    hasShape = true;
                }
                else if (collider is BoxCollider2D box)
                {
                    // The box scales per axis and uses the collider's own z rotation.
                    Vector2 size = new Vector2(box.size.x * scale.x, box.size.y * scale.y);
                    hits.AddRange(Physics2D.BoxCastAll(center, size, t.eulerAngles.z, Vector2.zero, 0f, FTConfig.hitLayerRole));
                    hasShape = true;
                }
            }
            // The fallback runs only when no circle or box was found, so an effect with only
            // polygon colliders uses the default circle.
            if (!hasShape)
            {
                Vector2 scale = WorldScale(trans);
                hits.AddRange(Physics2D.CircleCastAll(trans.position, defaultRadius * Mathf.Max(scale.x, scale.y), Vector2.zero, 0f, FTConfig.hitLayerRole));
            }

            List<Character> targets = new List<Character>();
            foreach (RaycastHit2D hit in hits)
            {
                if (hit.collider.CompareTag("Untagged"))
                {
                    continue;
                }
                Character character = hit.collider.GetComponentInParent<Character>();
                // The Contains check drops repeats from several colliders or overlapping shapes
                // and keeps the first-hit order.
                if (character != null && !character.isDead && character.roleTag != camp && !targets.Contains(character))
                {
                    targets.Add(character);
                }
            }
            return targets;
        }

        // 世界空间下的缩放（含父节点）
        private static Vector2 WorldScale(Transform t)
        {
            // Scale is measured as the world length of the unit axes, so it includes parent scale
            // and is never negative. Example: parent scale 2 and own scale 0.5 give 1; a mirrored
            // axis still gives a positive length.
            Vector3 origin = t.TransformPoint(Vector3.zero);
            return new Vector2((t.TransformPoint(Vector3.right) - origin).magnitude, (t.TransformPoint(Vector3.up) - origin).magnitude);
        }
    }
}
