/*
 * Rewrites a prebuilt teleport event template in place so that it sends the current hero to a
 * target door, and queues a short transition movie. Conver matches moviePath against three fixed
 * event paths and picks the target door from the map config or from FTConfig globals. It then
 * calls TransformDoorEvent, which fills slots 1 and 2 of source.events and inserts follower and
 * camera steps after them. EnterDoorMovie queues the transition as a temporary flow on the track
 * manager. ConverSoundEffect answers lookups from a static dictionary keyed by map and motion.
 */
using UnityEngine;

using System.Collections.Generic;
using Stars;

namespace LORVETRO
{
    public class MovieConverter
    {

        /// <summary>
        /// A pair of clip id and volume percentage, returned by ConverSoundEffect.
        /// </summary>
        public class SoundEffect
        {
            public SoundEffect(uint _audioId, float _volumePercent)
            {
                audioId = _audioId;
                volumePercent = _volumePercent;
            }

            public uint audioId;
            public float volumePercent;
        }

        /// <summary>
        /// 初始化静态变量
        /// </summary>
        static void Init()
        {
            // The static Isinit flag makes the body run only once however often Conver and
            // ConverSoundEffect call Init.
            if (Isinit)
                return;

            Isinit = true;
        }

        /// <summary>
        /// 转换剧情
        /// </summary>
        /// <param name="moviePath"></param>
        /// <returns></returns>
        public static EventData Conver(string moviePath, EventData source, EGameMap evtMap, int characterId)
        {
            Init();
            if (moviePath == "事件/场景传送")
            {
                // evtMap is indexed directly, so it must have an entry in mapData.data.
                MapDoorConfig door = FTConfig.mapData.data[evtMap].door;
                if (door != null)
                {
                    SceneProxy sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
                    foreach (var item in door.doorList)
                    {
                        // The characterId argument is matched against each door's doorId; the
                        // first match wins and the loop breaks.
                        if (characterId == (int)item.doorId)
                        {
                            sceneProxy.OpenData.OpenDoor(item.index);
                            // The destination is the matched door's nextDoorIndex, not the matched
                            // door itself.
                            MapDoor mapDoor = FTConfig.mapData.GetDoor(item.nextDoorIndex);
                            // The redirect to door 65 happens only when the next door is on 海滩,
                            // openFightingBeach is set, and it is either 夜晚 or 白天 with
                            // IsTimePeriodChangable returning true; otherwise the ordinary beach
                            // door is kept.
                            if (mapDoor.mapId == EGameMap.海滩 && sceneProxy.OpenData.openFightingBeach)
                            {
                                //时间段判定中，且判定通过情况下，才能使用战斗海滩
                                if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚 || (sceneProxy.CurrentTimePeriod == ETimePeriod.白天 && sceneProxy.IsTimePeriodChangable()))
                                {
                                    mapDoor = FTConfig.mapData.GetDoor(65);
                                }
                            }
                            // The event is rewritten before the movie is queued; if no doorId
                            // matches, source comes back unchanged and no movie is queued.
                            TransformDoorEvent(mapDoor, source);
                            EnterDoorMovie(mapDoor.movieEnter);
                            break;
                        }
                    }
                }

                return source;
            }
            if (moviePath == "事件/电梯传送")
            {
                // The target door comes from the FTConfig.elevatorTo.doorIndex global.
                TransformDoorEvent(FTConfig.mapData.GetDoor(FTConfig.elevatorTo.doorIndex), source);
                string newMoviePath = null;
                // For ids 2 to 4 the direction comes from comparing ids: going from 2 to 3 gives 3
                // > 2 and picks 上到下, while going from 4 to 3 picks 下到上. Ids 1 and 5 each have a
                // single movie.
                switch (FTConfig.elevatorTo.id)
                {
                    case 1:
                        newMoviePath = "电梯进入初始房间动画";
                        break;
                    case 2:
                        if (FTConfig.elevatorTo.id > FTConfig.elevatorFrom.id)
                        {
                            newMoviePath = "电梯进入生活区上到下";
                        }
                        else
                        {
                            newMoviePath = "电梯进入生活区下到上";
                        }
                        break;
                    case 3:
                        if (FTConfig.elevatorTo.id > FTConfig.elevatorFrom.id)
                        {
                            newMoviePath = "电梯进入地下1层上到下";
                        }
                        else
                        {
                            newMoviePath = "电梯进入地下1层下到上";
                        }
                        break;
                    case 4:
                        if (FTConfig.elevatorTo.id > FTConfig.elevatorFrom.id)
                        {
                            newMoviePath = "电梯进入地下2层上到下";
                        }
                        else
                        {
                            newMoviePath = "电梯进入地下2层下到上";
                        }
                        break;
                    case 5:
                        newMoviePath = "电梯进入地下3层上到下";
                        break;
                }
                EnterDoorMovie("出入口/" + newMoviePath);
                return source;
            }
            if (moviePath == "事件/场景测试")
            {
                // The test path takes its target door from FTConfig.doorTo and queues no
                // transition movie.
                TransformDoorEvent(FTConfig.mapData.GetDoor(FTConfig.doorTo), source);
                return source;
            }
            // Any other moviePath returns source untouched.
            return source;
        }
        /// <summary>
        /// 将门的事件转换成bin
        /// </summary>
        /// <param name="targetDoor"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        static void TransformDoorEvent(MapDoor targetDoor, EventData source)
        {
            SceneProxy sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;

            //统计离开地图
            GameFacade.GetTrackMgr().CheckMission(EMissionCondition.离开地图, MapMgr.nowMapId);

            //跳场景
            (source.events[1] as SceneOperation).map = targetDoor.mapId;
            //角色控制
            var tempOperation = source.events[2] as CharacterOperation;
            // The template must hold a SceneOperation at index 1 and a CharacterOperation at index
            // 2; otherwise the as-casts give null and these assignments throw.
            tempOperation.characterId = (int)sceneProxy.saveData.currentHeroId;
            tempOperation.InitPosition = new SVector3(targetDoor.bornPos.V2);
            tempOperation.hasSetInitPosition = true;
            // 无方向 falls back to 下左, so the spawned hero always has a facing.
            tempOperation.direction = targetDoor.bornDirection == EDirection.无方向 ? EDirection.下左 : targetDoor.bornDirection;
            // opIndex is the last filled slot, and each insert uses ++opIndex. With both followers
            // present, the result is hero 2, companion 3, role 107 at 4 and camera 5, and the
            // template's later events are pushed back.
            int opIndex = 2;

            // A shared follower template for an interactive standing role; each follower is a
            // clone of it.
            CharacterOperation tempCharacterOperation = new CharacterOperation();
            tempCharacterOperation.type = MyEventType.角色;
            tempCharacterOperation.eActorOperation = EActorOperation.创建互动角色;
            tempCharacterOperation.posture = EModelPosture.站立;

            float mulXz = 0;
            float mulY = 0;
            // mulXz turns the offset away from the role's facing angle, and mulY adds a tiny
            // vertical nudge for straight up or down. Directions that are not listed keep 0 and 0.
            switch (tempOperation.direction)
            {
                case EDirection.上左:
                case EDirection.下右:
                    mulXz = 90;
                    break;
                case EDirection.向左:
                case EDirection.下左:
                case EDirection.向右:
                case EDirection.上右:
                    mulXz = -90;
                    break;
                //上下的，为了调整3D视觉效果
                case EDirection.向上:
                    mulY = -0.001f;
                    mulXz = -90;
                    break;
                case EDirection.向下:
                    mulY = 0.001f;
                    mulXz = -90;
                    break;
            }
            float angle = FTGraphic.GetRoleAngle(tempOperation.characterId, tempOperation.direction);
            // This rotates Vector3.right about z by angle + mulXz; for example, an angle of 30
            // with mulXz -90 gives -60 degrees, which is roughly (0.5, -0.866, 0).
            var angleVector = Quaternion.Euler(0, 0, angle + mulXz) * Vector3.right;

            // Follower spawn is the hero spawn plus 0.6 units along that vector, plus the y nudge;
            // with the example above the offset is about (0.3, -0.52).
            tempCharacterOperation.InitPosition = new SVector3(tempOperation.InitPosition.V3 + angleVector.normalized * 0.6f + new Vector3(0, mulY, 0));
            tempCharacterOperation.hasSetInitPosition = true;
            // Followers use the same facing fallback as the hero.
            tempCharacterOperation.direction = targetDoor.bornDirection == EDirection.无方向 ? EDirection.下左 : targetDoor.bornDirection;

            //石灵跳转
            if(targetDoor.mapId != EGameMap.鬣狗公会二楼)
            {
                // The companion is inserted on every map except 鬣狗公会二楼. DepthClone keeps the
                // template unchanged, so role 107 starts from the same settings.
                var shilingOp = tempCharacterOperation.DepthClone() as CharacterOperation;
                shilingOp.characterId = (int)sceneProxy.saveData.currentShiLingId;                
                source.events.Insert(++opIndex, shilingOp);
            }
            // Role 107 is added only in 第一章, on 城镇广场 or 平民区, and only when
            // CheckCharacterFollow(107) is true. When the companion is skipped, it takes slot 3.
            if (sceneProxy.CurrentChapter == StageConfig.Chapter.第一章)
            {
                if (targetDoor.mapId == EGameMap.城镇广场 || targetDoor.mapId == EGameMap.平民区)
                {
                    if (sceneProxy.OpenData.CheckCharacterFollow(107))
                    {
                        var op = tempCharacterOperation.DepthClone() as CharacterOperation;
                        op.characterId = 107;
                        source.events.Insert(++opIndex, op);
                    }
                }
            }

            //开启相机跟随
            var cameraOperation = new CameraOperation();
            cameraOperation.type = MyEventType.相机;
            cameraOperation.eCameraOperation = ECameraOperation.跟随角色;
            cameraOperation.characterType = ECharacterType.英雄;
            cameraOperation.characterId = (int)sceneProxy.saveData.currentHeroId;
            // The camera follow step is always inserted after any followers and targets the
            // current hero.
            source.events.Insert(++opIndex, cameraOperation);
        }

       

        /// <summary>
        /// 播放过门的小黑幕
        /// </summary>
        /// <param name="newMoviePath"></param>
        static void EnterDoorMovie(string newMoviePath)
        {
            // A null or empty path queues nothing.
            if (!string.IsNullOrEmpty(newMoviePath))
            {
                 // 播放出入口过门动画
                NormalTask nt = new NormalTask();
                // A fresh flow id is taken from the track manager on each call.
                nt.tid = GameFacade.GetTrackMgr().GetNewFlowId();
                nt.tname = newMoviePath;
                FixedMovie fm = new FixedMovie();
                fm.eventName = newMoviePath;
                nt.fixedMov = fm;
                // The movie is handed to the track manager as the next temporary flow rather than
                // being played here.
                GameFacade.GetTrackMgr().AddNextTempFlow(nt);
            }
        }

        /// <summary>
        /// A dictionary key made of a map and a motion; two keys are equal when both fields are
        /// equal.
        /// </summary>
        private class SoundEffectKey
        {
            public SoundEffectKey(EGameMap _eGameMap,EMapMotion _eMapMotion)
            {
                eGameMap = _eGameMap;
                eMapMotion = _eMapMotion;
            }

            public EGameMap eGameMap;
            public EMapMotion eMapMotion;
            public override bool Equals(object obj)
            {
                if ((obj as SoundEffectKey).eMapMotion == eMapMotion && (obj as SoundEffectKey).eGameMap == eGameMap)
                {
                    return true;
                }
                return false;
            }
            public override int GetHashCode()
            {
                int bHash = this.eGameMap.GetHashCode();
                int eHash = this.eMapMotion.GetHashCode();

                // This sums the two enum hashes, so different pairs can collide; for int-backed
                // enums, (1,2) and (2,1) both give 3, and Equals then tells them apart.
                return bHash + eHash;
            }
        }

        /// <summary>
        /// ConverSoundEffect only reads this dictionary.
        /// </summary>
        static Dictionary<SoundEffectKey, SoundEffect> soundEffectDic = new Dictionary<SoundEffectKey, SoundEffect>();
        static bool Isinit = false;

        /// <summary>
        /// 转换音效
        /// </summary>
        /// <param name="eGameMap"></param>
        /// <param name="mapMotion"></param>
        /// <returns></returns>
        public static SoundEffect ConverSoundEffect(EGameMap eGameMap, EMapMotion mapMotion)
        {
            Init();
            SoundEffectKey key = new SoundEffectKey(eGameMap, mapMotion);
            // Returns null when no entry matches the map and motion pair, so callers must handle a
            // missing sound.
            if (soundEffectDic.ContainsKey(key))
            {
                return soundEffectDic[key];
            }
            return null;
        }
    }
}
