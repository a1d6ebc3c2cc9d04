/*
 * Drives an exploration trip toward either a resource or a dropped item. It walks to a stop point,
 * handles the find, and then returns the AI to 跟随.
 */
using UnityEngine;
namespace LORVETRO
{
    public class ToriAIExplore : AIBehaviour
    {
        SceneProxy sceneProxy;
        ResourceCharacter resourceCharacter;
        Item item;
        MapResourcePoint mapResourcePoint;
        Vector3 targetPos = Vector3.zero;
        bool handleFlag;
        const float timeMax = 30;
        float distanceStop;
        EExploreType exploreType;
        bool hasPath;
        public ToriAIExplore(RoleCharacter roleCharacter)
        {
            // This class builds its own registration rather than using a base constructor: it sets
            // the state, adds itself to the role's AI table and fetches SceneProxy.
            behaviour = EAIState.探索;
            aiRole = roleCharacter;
            aiRole.AddAI(behaviour, this);
            sceneProxy = Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            // data[0] is matched by exact type, so subclasses of ResourceCharacter or Item fall
            // through and leave the previous target in place.
            OnEnable = (object[] data) =>
            {
                if (data[0].GetType() == typeof(ResourceCharacter))
                {
                    distanceStop = 0.5f;
                    exploreType = EExploreType.资源;
                    resourceCharacter = (ResourceCharacter)data[0];
                    mapResourcePoint = resourceCharacter.resourcePoint.resourcePointData;
                    var offset = (new SVector3(mapResourcePoint.posOffset.V2)).V3;
                    // The resource stop point is the resource position plus the offset from its
                    // point data. The role must come within 0.5 of that point.
                    targetPos = resourceCharacter.transform.position + offset;
                }
                else if (data[0].GetType() == typeof(Item))
                {
                    distanceStop = 0.2f;
                    exploreType = EExploreType.掉落物;
                    item = (Item)data[0];
                    var itemPos = item.transform.position;
                    var itemDir = (aiRole.transform.position - itemPos).normalized;
                    // The item stop point lies 0.4 units from the item, on the side facing the
                    // role. For example, an item at (0,0) with the role at (3,0) gives (0.4,0),
                    // with a stop distance of 0.2.
                    this.targetPos = itemPos + itemDir * 0.4f;
                }
            };
        }
        public override void OnStart()
        {
            // This clears the type and references set by OnEnable but not targetPos or
            // distanceStop, so the explore data survives only if OnEnable runs after OnStart.
            base.OnStart();
            handleFlag = false;
            hasPath = false;
            exploreType = EExploreType.None;
            resourceCharacter = null;
            item = null;
            Stars.Game.Get().SendNotification("CV_SHILING_STATE", EToriState.探索);
        }
        public override void MyUpdate()
        {
            base.MyUpdate();
            if (!handleFlag)
            {
                var distance = Vector3.Distance(aiRole.transform.position, targetPos);
                // This block runs once per trip: handleFlag blocks re-entry after arrival.
                if (distance < distanceStop)
                {
                    handleFlag = true;
                    aiRole.StopMoving();
                    if (exploreType == EExploreType.资源)
                    {
                        resourceCharacter.DisplayModel(true);
                        sceneProxy.saveData.UpdateResourceStatus(MapMgr.nowMapId, resourceCharacter.CharacterId, EResourceStatus.显示, true);
                        aiRole.FaceToCharacter(resourceCharacter);
                        // Setting timeCount to timeMax minus 2 keeps the role standing at the
                        // resource for about two more seconds before following.
                        GameFacade.GetDialogueMgr().PlayMurmurFixed((uint)mapResourcePoint.murmurId);
                        //探索结束后间隔一段时间在跟随。（维持探索，不让螺马上随行）
                        timeCount = timeMax - 2;
                    }
                    else if (exploreType == EExploreType.掉落物)
                    {
                        // Unity's bool check on item is false once the object is destroyed, for
                        // example after another collector takes it.
                        if (item)
                        {
                            item.Collect();
                        }
                        timeCount += timeMax;
                    }
                }
                else
                {
                    // The path is requested again every frame until arrival. If the item vanishes
                    // on the way, the trip ends, and if no path exists, the item is marked as not
                    // collectable by this role.
                    hasPath = aiRole.MoveToTarget(targetPos);
                    if (exploreType == EExploreType.掉落物)
                    {
                        if (item)
                        {
                            if (!hasPath)
                            {
                                item.toriCanCollect = false;
                            }
                        }
                        else
                        {
                            timeCount += timeMax;
                            handleFlag = true;
                            aiRole.StopMoving();
                        }
                    }
                }
            }
            // The role leaves for 跟随 when there is no path, when more than 30 seconds have passed,
            // or when a movie is running. Since hasPath starts false, arriving within the first
            // frame also ends the trip on that frame.
            if (!hasPath || timeCount > timeMax || FTConfig.IsMovieRunning)
            {
                aiRole.SetAI(EAIState.跟随);
            }
        }
    }
}
