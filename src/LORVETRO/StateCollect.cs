/*
 * A collect state. On start it casts a circle of FTConfig.ItemCollectRange around the character's
 * center on FTConfig.hitLayerRole, and it looks through the hits for colliders tagged Item. It
 * plays a direction-based 冲刺攻击 motion and returns to Idle once timeCount passes 0.2. When
 * FTConfig.chartEnable is set, the collection range is also drawn as a translucent blue oval that
 * is destroyed after one second.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class StateCollect : StateSequent
    {
        public StateCollect(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        public override void OnStart()
        {
            base.OnStart();
            CollectItems();
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            // Each of the eight directions maps to one of five numbered 冲刺攻击 motions. Paired
            // diagonals and left/right share a motion. Any other direction leaves motion at None,
            // and nothing is played.
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.冲刺攻击5;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.冲刺攻击3;
                    break;
                case EDirection.向上:
                    motion = EMotion.冲刺攻击1;
                    break;
                case EDirection.向下:
                    motion = EMotion.冲刺攻击4;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.冲刺攻击2;
                    break;
                default:
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 1f);
            }
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            // timeCount is cleared before leaving, so the counter does not carry a stale value
            // into a later use of this state object.
            if (timeCount > 0.2f)
            {
                timeCount = 0;
                Idle();
            }
        }

        void CollectItems()
        {
            Vector3 centerPos = roleCharacter.GetCenterPos();
            Vector2 center = new Vector2(centerPos.x, centerPos.y);
            // With a zero direction vector, CircleCastAll returns the colliders overlapping the
            // circle at its starting point, filtered by the layer mask.
            RaycastHit2D[] rayHits = Physics2D.CircleCastAll(center,
                FTConfig.ItemCollectRange, Vector2.zero, FTConfig.hitLayerRole);
            if (rayHits != null)
            {
                if (FTConfig.chartEnable)
                {
                    Color color = Color.blue;
                    color.a = 0.1f;
                    float radiusLength = FTConfig.ItemCollectRange;
                    // The oval's second axis is the range divided by ovalLWColliderRatio. For
                    // example, a range of 3 with a ratio of 2 gives 1.5.
                    float lengthWidth = radiusLength / FTConfig.ovalLWColliderRatio;
                    GameObject oval = FTGraphic.DrawMeshOval(roleCharacter.modelChart,
                        "物品收集范围", centerPos, radiusLength, lengthWidth, color);
                    GameObject.Destroy(oval, 1f);
                }

                float nearDistance = float.MaxValue;
                List<Item> list = new List<Item>();
                foreach (var hit in rayHits)
                {
                    Collider2D col = hit.collider;
                    // Only hits tagged Item are taken. For each one, its Item component is added
                    // to the list, and the smallest distance from the character center is kept in
                    // nearDistance.
                    if (col.CompareTag("Item"))
                    {
                        Item item = col.GetComponent<Item>();
                        list.Add(item);

                        // The distance is a full Vector3 distance, so any z difference between the
                        // center and the item counts too.
                        float dis = Vector3.Distance(centerPos, col.transform.position);
                        if (dis < nearDistance) nearDistance = dis;
                    }
                }
            }
        }

        void ItemBeCollected(Item item, Vector3 centerPos)
        {
        }
    }
}
