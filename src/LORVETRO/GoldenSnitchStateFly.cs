/*
 * Flight state of the golden snitch. On entry it picks a random screen point, converts it to a
 * world target and precomputes a curved Bezier path from its current position. Each OnSkill call
 * moves one path step unless time is stopped, and casts a box ray along that step; a player
 * touched triggers a theft attempt. StolenPlayer either takes gold, moves a random bag item into
 * snitch.itemDatas, or, when the hero holds 鬼火, drops items on the ground instead. Reaching the
 * path's end returns the snitch to Idle.
 */
using UnityEngine;
using Stars;
using System.Collections.Generic;

namespace LORVETRO
{
    public class GoldenSnitchStateFly : EnemyStateCombat
    {
        /// <summary>
        /// The same object as roleCharacter, cast once so GetCenterPos, itemDatas and HeadWord can
        /// be reached.
        /// </summary>
        private GoldenSnitch snitch;
        private Vector3 startPos;
        private Vector3 targetPos;
        /// <summary>
        /// Index of the path point last reached in linePoints; reset to 0 on each start.
        /// </summary>
        private int pathIndex;
        private Vector3[] linePoints;
        /// <summary>
        /// World units per path point: with 1, a flight of 7.4 units gets Mathf.RoundToInt(7.4) = 7
        /// points.
        /// </summary>
        private float distanceRatio = 1;
        /// <summary>
        /// Cleared at the first player contact, so a flight attempts theft on at most one frame.
        /// </summary>
        private bool allowStolen = true;

        public GoldenSnitchStateFly(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            snitch = (GoldenSnitch)character;
            showDebugInfo = false;
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateGoldenSnitch)currentState).ToString();
        }

        public override void OnStart()
        {
            base.OnStart();
            allowStolen = true;
            startPos = roleCharacter.transform.position;
            // Int Random.Range excludes the max, so x lies in 0..width-1 pixels; mapZ supplies the
            // depth that ScreenToWorldPoint needs.
            var x = Random.Range(0, Screen.width);
            var y = Random.Range(0, Screen.height);
            var target = new Vector3(x, y, FTConfig.mapZ);

            //路径起点和终点
            targetPos = Camera.main.ScreenToWorldPoint(target);
            // The angle is fixed from start to target here and reused for every ray cast of the
            // flight, even though the path curves.
            attackAngle = FTGraphic.LineToStartXAngle(startPos, targetPos);
            pathIndex = 0;
            int needTotalNum = Mathf.RoundToInt(Vector3.Distance(startPos, targetPos) / distanceRatio);
            //路径中间的点
            var middle = new Vector3(targetPos.x, startPos.y * Random.Range(1f, 3f), startPos.z);
            linePoints = FTGraphic.GetBeizerList(startPos, middle, targetPos, needTotalNum);
        }

        public override void OnMotion()
        {
            EnableCombat(true);
        }

        public override void OnSkill()
        {
            if (FTConfig.stopTimeFlag)
            {
                return;
            }
            base.OnSkill();
            // Ends the flight when the list is empty or only the last point is left, since each
            // step reads pathIndex + 1.
            if (linePoints.Length == 0 || pathIndex >= linePoints.Length - 1)
            {
                Idle();
                return;
            }

            // The centre is taken before moving, so the ray starts at the previous position and
            // spans the distance just moved.
            var pos = snitch.GetCenterPos();
            // Lerp clamps t to 1. At 60 fps t is about 0.33, so the snitch lands a third of the
            // way from point i toward i+1 while the index still advances; at 20 fps or slower it
            // lands on i+1 exactly.
            var nextPos = Vector3.Lerp(linePoints[pathIndex], linePoints[pathIndex + 1], Time.deltaTime * 20);
            var movement = Vector3.Distance(roleCharacter.transform.position, nextPos);
            roleCharacter.transform.position = nextPos;
            pathIndex++;
            if (allowStolen)
            {
                List<Character> hitTargetList = roleCharacter.RayBoxAtk(movement, 0.6f, attackAngle, pos);
                if (hitTargetList != null)
                {
                    foreach (var target in hitTargetList)
                    {
                        if (FTHelper.IsPlayer(target.CharacterId))
                        {
                            // Cleared before the attempt, so a failed theft gives no retry on
                            // later frames. Within this frame the loop still tries any other
                            // players in the list.
                            allowStolen = false;
                            if (StolenPlayer(target))
                            {
                                GoCacheService.Instance.GetBeAttackEffect(EBeAttackEffect.飞贼, target.modelCenter).SetActive(true);
                                snitch.HeadWord(EHeadWord.感叹号, snitch.modelHead, Vector3.zero);
                                // Returns only after a successful theft, with the effect shown at
                                // the victim.
                                return;
                            }
                        }
                    }
                }
            }
        }

        private bool StolenPlayer(Character target)
        {
            bool result = false;

            var enemySkill = (EnemySkill)attackData;
            // hitProbability is the success chance: with 0.3, a roll above 0.3 fails, about 70% of
            // the time.
            if (Random.Range(0f, 1f) > enemySkill.hitProbability)
            {
                return false;
            }

            //随机偷取以下物品
            bool heroHasGhost = PlayerService.Instance.Hero.info.HasBuff(EBuff.鬼火);
            if (FTHelper.IsHero(target.CharacterId))
            {
                // goldRatio splits hero thefts between gold and consumables; with the ghost buff,
                // either branch drops items instead of taking them.
                if (Random.Range(0f, 1f) <= enemySkill.goldRatio)
                {
                    //偷金币
                    int gold = enemySkill.gold;
                    if (heroHasGhost)
                    {
                        var itemDatas = new List<ItemData>();
                        // Int Random.Range(1, gold) yields 1..gold-1 coins, for example 1..49 for
                        // gold 50. These coins are dropped, not taken from the player, and result
                        // stays false.
                        itemDatas.Add(new ItemData(Random.Range(1, gold), EItemType.金币));

                        HandleDropItem(target, itemDatas);
                    }
                    else if (sceneProxy.PlayerData.goldCoin > gold)
                    {
                        // Needs strictly more coins than the amount: with gold 30, a player
                        // holding exactly 30 loses nothing.
                        sceneProxy.PlayerData.goldCoin -= gold;
                        Game.Get().SendNotification("CV_TIPTEXT_SHOW", LocalizationService.GetUIText(EUIString.丢失X金币, gold));
                        result = true;
                    }
                    else
                    {
                        if (FTConfig.EnableTest) UIService.Instance.ShowFloatText("金币不足，偷取失败");
                    }
                }
                else if (heroHasGhost)
                {
                    DropItem(target);
                }
                else
                {
                    //偷消耗品
                    var itemList = GameFacade.GetBagMgr().GetItemListByType(EItemType.消耗);
                    result = StolenItem(itemList);
                }
            }
            else if (FTHelper.IsTimeSoul(target.CharacterId))
            {
                if (heroHasGhost)
                {
                    DropItem(target);
                }
                else
                {
                    //偷料理
                    var itemList = GameFacade.GetBagMgr().GetItemListByType(EItemType.料理);
                    result = StolenItem(itemList);
                }
            }
            // Only real removals count as success for the murmur trigger; drops under the ghost
            // buff never do.
            if (result)
            {
                GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.飞贼偷窃成功);
            }
            return result;
        }

        private bool StolenItem(List<ItemData> itemList)
        {
            if (itemList.Count > 0)
            {
                // One unit of a random bag entry moves from the bag into snitch.itemDatas.
                // Returning false on an empty list keeps OnSkill from showing the success effect.
                var rIndex = Random.Range(0, itemList.Count);
                var itemData = itemList[rIndex];
                snitch.itemDatas.Add(new ItemData(itemData.itemId, 1, itemData.itemType));
                GameFacade.GetBagMgr().DecreaseItemInBag(itemData.itemId, 1, itemData.itemType);

                var itemTable = TableService.GetItemTable(itemData.itemId);
                var itemName = LocalizationService.GetItemName(itemTable);
                if (FTConfig.EnableTest)
                {
                    UIService.Instance.ShowFloatText("偷取物品：" + itemName);
                }
                return true;
            }
            else
            {
                if (FTConfig.EnableTest) UIService.Instance.ShowFloatText("没有消耗品，偷取失败");
                return false;
            }
        }

        private void DropItem(Character target)
        {
            var itemDatas = new List<ItemData>();
            List<ConsumeTable> dropTableList = TableService.GetSnitchDropTable();
            var rIndex = Random.Range(0, dropTableList.Count);
            // A random row of the snitch drop table becomes one consumable item with that row's
            // id.
            var itemData = new ItemData(dropTableList[rIndex].id, 1, EItemType.消耗);
            itemDatas.Add(itemData);

            HandleDropItem(target, itemDatas);
        }

        private void HandleDropItem(Character target, List<ItemData> itemDatas)
        {
            var posStart = target.modelHead.position;
            // Int Random.Range(180, 360) gives 180..359 degrees, so the end point lies 0.5 units
            // from the target on the lower half circle, never above it.
            var posEnd = target.transform.position + (Quaternion.Euler(0, 0, Random.Range(180, 360)) * Vector3.right).normalized * 0.5f;
            GameFacade.GetBagMgr().DropItems(itemDatas, posStart, posEnd);

            // These effects play at the snitch, while OnSkill's success path plays its effect at
            // the victim.
            GoCacheService.Instance.GetBeAttackEffect(EBeAttackEffect.飞贼, snitch.modelCenter).SetActive(true);
            snitch.HeadWord(EHeadWord.感叹号, snitch.modelHead, Vector3.zero);
        }
    }
}
