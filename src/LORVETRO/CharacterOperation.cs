/*
 * Creates, moves, poses and controls scene characters from serializable operation data, with each
 * public method carrying out one kind of step using the fields set for it. Id-based lookups go
 * through GetCharacter, GetRoleCharacter or GetAimCharacter. Each of these first resolves id 2
 * through ReplaceShiLing and writes the result back into characterId or aimCharacterId, so the
 * fields hold the resolved id afterwards. Create and Transformation both lead into HandleCreate,
 * which reads InitPosition, direction, posture, level and the flag fields to set up the spawned
 * object. The three movement methods share one pattern: instant placement, a run or walk along a
 * found route, or a timed uniform move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    [Serializable]
    public class CharacterOperation : DefaultOperation
    {
        /// <summary>
        /// Only the x component is read, as the value GetDistance returns.
        /// </summary>
        public SVector3 MoveSpeed;

        /// <summary>
        /// Local position given to a created character's transform; Transformation overwrites it
        /// with the replaced role's world position, z set to 0, before recreating.
        /// </summary>
        public SVector3 InitPosition;

        /// <summary>
        /// Read three ways: as an absolute x,y target in MoveToPos, as an offset added to the
        /// current position in MoveByPos, and as an offset from the aim character in the 释放冲刺
        /// branch of ReleaseSkill.
        /// </summary>
        public SVector2 MoveVector;

        public float scale = 1;

        /// <summary>
        /// When set, MoveToPos keeps the actor's current x instead of MoveVector.x; ignoreY does
        /// the same for y.
        /// </summary>
        public bool ignoreX;

        public bool ignoreY;

        /// <summary>
        /// In MoveByPos only axes with setX or setY set receive the MoveVector offset, and an unset
        /// axis stays where it is.
        /// </summary>
        public bool setX;

        public bool setY;

        /// <summary>
        /// Facing used when spawning and idling; DirectionCharacter with revertDirection overwrites
        /// it with the mirror of the role's current facing, and Transformation overwrites it with
        /// the old role's facing.
        /// </summary>
        public EDirection direction;

        public EModelPosture posture;

        public EMoveType moveType = EMoveType.跑步;

        public EActorOperation eActorOperation;

        /// <summary>
        /// Seconds: the duration of uniform moves, copied into RunTime by MoveToPos and MoveByPos
        /// in the 同步 mode, and stored as motionTime by PlayMotion.
        /// </summary>
        public float MoveTime;

        public ECharacterType characterType;

        /// <summary>
        /// Read through ReplaceShiLing, which may overwrite it, so after any lookup an id of 2 has
        /// become the current ShiLing id.
        /// </summary>
        public int characterId;

        public int createSign;

        public EMotion motion;

        public float playSpeed = 1;

        public ECharacterType aimCharacterType;

        /// <summary>
        /// Target character id; DirectionCharacter and ReleaseSkill treat 0 as no target, and
        /// Transformation uses it as the id of the character created in place of the current one.
        /// </summary>
        public int aimCharacterId;

        public bool hasSetInitPosition;

        public bool allowControl = true;

        public EOnOff onOff;

        public EControl control;

        public EMoveMode moveMode;

        public bool saveFlag;

        public ECharacterExpress eCharacterExpress;

        public ERoleState eRoleState;

        public int level = 1;

        /// <summary>
        /// When non-empty, MoveToPos and WoodenChildCharacter find the actor by this name instead
        /// of by id, and HandleCreate renames the spawned object to it.
        /// </summary>
        public string characterName;

        /// <summary>
        /// NonSerialized, so this and selectedCharacterId are left out of serialized operation
        /// data.
        /// </summary>
        [NonSerialized]
        public Dictionary<int, string> attackSkillNameDic = new Dictionary<int, string>();

        [NonSerialized]
        public int selectedCharacterId;

        /// <summary>
        /// Lets HandleCreate skip the open-state and map checks for player and NPC ids.
        /// </summary>
        public bool ignoreOpenDetection;

        public bool childWood;

        /// <summary>
        /// Copied into the spawned enemy's hpKeRate by HandleCreate.
        /// </summary>
        public float hpKeResetRate;

        public bool disable;

        public bool forbiddenCameraBind;

        public bool disableHpSlider;

        /// <summary>
        /// Given to a spawned NPC; HandleCreate also forces it true whenever a character is created
        /// with interaction, and that change stays on this operation.
        /// </summary>
        public bool autoFaceHero;

        /// <summary>
        /// In DirectionCharacter with no aim target, replaces direction with the opposite of the
        /// role's current facing before idling.
        /// </summary>
        public bool revertDirection;

        public bool disableAutoFace;

        public EDisplay displayHpSlider;

        public CharacterOperation()
        { }

        public CharacterOperation(BaseEvent d) : base(d)
        { }

        public void FollowCharacter()
        {
            RoleCharacter role = GetRoleCharacter();
            if (role != null)
            {
                // Nothing happens when the role isn't found.
                role.SetFollow(aimCharacterId);
            }
        }

        public void ShowCharacter()
        {
            Character actor = GetCharacter();
            if (actor != null)
            {
                actor.gameObject.SetActive(true);
            }
        }

        public void Controllable()
        {
            RoleCharacter role = GetRoleCharacter();
            if (role != null)
            {
                // The role becomes PlayerService's controlled character even when allowControl is
                // false.
                role.allowControl = allowControl;
                PlayerService.Instance.characterControlled = role;
            }
        }

        public float GetDistance(Character actor)
        {
            return MoveSpeed.x;
        }

        /// <summary>
        /// Enemies flagged disable are not created and yield null, and time-soul ids always get
        /// interaction. The result is HandleCreate's: an existing role, a new role or null.
        /// </summary>
        public RoleCharacter Create(bool hasInteraction = false)
        {
            if (disable && FTHelper.IsEnemy(characterId))
            {
                return null;
            }
            if (FTHelper.IsTimeSoul(characterId))
            {
                hasInteraction = true;
            }
            return HandleCreate(characterId, hasInteraction);
        }

        /// <summary>
        /// The characterId parameter hides the field, which lets Transformation create a different
        /// id from the one this operation points at; the field itself is not changed here.
        /// </summary>
        private RoleCharacter HandleCreate(int characterId, bool hasInteraction)
        {
            if (hasInteraction)
            {
                autoFaceHero = true;
            }
            // Resolves id 2 on the parameter only.
            characterId = ReplaceShiLing(characterId);

            var sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;

            bool isPlayer = FTHelper.IsPlayer(characterId);
            bool isNpc = FTHelper.IsNpc(characterId);
            // Open checks apply only to player and NPC ids. They are skipped in the 测试演出 running
            // mode or when ignoreOpenDetection is set, and a failed check returns null before any
            // prefab is loaded.
            if (FTConfig.runningMode != ERunningMode.测试演出 && !ignoreOpenDetection && (isPlayer || isNpc))
            {
                if (!sceneProxy.OpenData.CheckCharacterOpen(characterId))
                {
                    return null;
                }
                // Ids 106 and 101 carry extra map-specific conditions; each returns null when its
                // condition fails.
                if (characterId == 106)
                {
                    if (MapMgr.nowMapId == EGameMap.关卡2_5 && !sceneProxy.NeverEnterRoom(EGameMap.Boss关卡下水道))
                    {
                        return null;
                    }
                }
                else if (characterId == 101 && MapMgr.nowMapId == EGameMap.墓地)
                {
                    if (!GameFacade.GetTrackMgr().trackMission.CheckMissionGroupDone(9001))
                    {
                        return null;
                    }
                }
            }
            RoleCharacter character = null;
            // Bosses, players and NPCs are unique. If one with this id already exists, it is
            // returned after a warning, and none of the setup below, position included, is applied
            // again.
            if (FTHelper.IsBoss(characterId) || isPlayer || isNpc)
            {
                character = GameFacade.GetMapMgr().FoundRole(characterId);
                if (character != null)
                {
                    Debug.LogWarning("角色" + characterId + "已存在，不能重复创建");
                    return character;
                }
            }
            string fileName = "";
            string prefab = FTHelper.GetCharacterName(characterId);

            //创建角色
            bool isEnemy = FTHelper.IsEnemy(characterId);
            bool isMapObject = FTHelper.IsMapObject(characterId);
            bool isProp = FTHelper.IsProp(characterId);
            // The first matching category picks the prefab folder, checked in this order; an id
            // matching none of them loads from the Characters root.
            if (isPlayer)
            {
                fileName = "Prefabs\\Characters\\Player\\" + prefab + ".prefab";
            }
            else if (isNpc)
            {
                fileName = "Prefabs\\Characters\\Npc\\" + prefab + ".prefab";
            }
            else if (isEnemy)
            {
                fileName = "Prefabs\\Characters\\Enemy\\" + prefab + ".prefab";
            }
            else if (isMapObject)
            {
                //地图物体不是RoleCharacter实例类型，会返回null
                fileName = "Prefabs\\Characters\\Object\\" + prefab + ".prefab";
            }
            else if (isProp)
            {
                fileName = "Prefabs\\Characters\\Prop\\" + prefab + ".prefab";
            }
            else if (FTHelper.IsWildlife(characterId))
            {
                fileName = "Prefabs\\Characters\\Wildlife\\" + prefab + ".prefab";
            }
            else
            {
                fileName = "Prefabs\\Characters\\" + prefab + ".prefab";
            }
            // The position is set as soon as the object is loaded, so map objects and props are
            // placed even though null is returned for them.
            GameObject prefabObj = ResourceMgr.GetGameObject(fileName, GameFacade.GetMapMgr().nowMapTrans);
            if (prefabObj != null)
            {
                Transform t = prefabObj.transform;
                t.localPosition = InitPosition.V3;

                // Map objects and props return null right after placement, with none of the role
                // setup.
                if (isMapObject || isProp)
                {
                    return null;
                }
                character = t.GetComponent<RoleCharacter>();
                // An object without a RoleCharacter component stays loaded, but the caller gets
                // null and no further setup runs.
                if (character == null)
                {
                    return character;
                }

                //设置角色数据
                character.modelPosture = posture;
                //选角色朝向
                character.defaultDirection = direction;
                // Heroes are bound to camera 0 unless forbiddenCameraBind is set; every non-hero
                // goes through the category setup and the physics step below.
                if (FTHelper.IsHero(characterId))
                {
                    if (!forbiddenCameraBind)
                    {
                        GameFacade.GetCameraMgr().SetBind(0, character);
                    }
                }
                else
                {
                    // Time souls and the NPC with id 107 are the only cases that may follow the
                    // hero instead of getting a static body.
                    bool stopPhysical = false;
                    if (FTHelper.IsTimeSoul(characterId))
                    {
                        stopPhysical = true;
                    }
                    else if (isNpc)
                    {
                        if (characterId == 107)
                        {
                            stopPhysical = true;
                        }
                        (character as NPC).autoFaceHero = autoFaceHero;
                    }
                    else if (isEnemy)
                    {
                        Enemy enemy = character as Enemy;
                        //名称加数据，防止数组查询错误
                        t.gameObject.name = prefab + (EnemyService.Instance.totalEnemyCount + 1).ToString();
                        enemy.level = level;
                        enemy.hpKeRate = hpKeResetRate;
                        EnemyService.Instance.AddEnemy(enemy);
                        if (FTHelper.IsBoss(character.CharacterId))
                        {
                            (enemy as Boss).disableHpSlider = disableHpSlider;
                        }
                    }
                    // When stopPhysical is set and the save data says this character follows, it
                    // follows the current hero and its Rigidbody2D is left as is. In every other
                    // case any Rigidbody2D is made Static.
                    bool openPhysical = true;
                    if (stopPhysical)
                    {
                        if (sceneProxy.OpenData.CheckCharacterFollow(characterId))
                        {
                            character.SetFollow((int)sceneProxy.saveData.currentHeroId);
                            openPhysical = false;
                        }
                    }
                    if (openPhysical)
                    {
                        var rigid = character.gameObject.GetComponent<Rigidbody2D>();
                        if (rigid)
                        {
                            rigid.bodyType = RigidbodyType2D.Static;
                        }
                    }
                }
                character.woodenChild = childWood;
                if (!string.IsNullOrEmpty(characterName))
                {
                    character.gameObject.name = characterName;
                }
                // With interaction, a SceneTriggerEvent is added if missing and loads the current
                // map's events for this id.
                if (hasInteraction)
                {
                    character.transform.GetOrAddComponent<SceneTriggerEvent>().LoadEvent(MapMgr.nowMapId, characterId);
                }
            }
            return character;
        }

        /// <summary>
        /// 角色移动至目标角色身边
        /// </summary>
        public void MoveToCharacter()
        {
            Character actor = GetCharacter();
            Character actor2 = GetAimCharacter();
            if (actor == null || actor2 == null)
            {
                return;
            }
            Vector3 orign = actor.transform.position;
            Vector3 dest = actor2.transform.position;
            // Stops one unit short of the target along the line from the actor. For an actor at
            // (0,0) and a target at (3,4), the direction is (0.6,0.8) and dest is (2.4,3.2). If
            // the two positions coincide, normalized gives zero and dest equals the target.
            dest -= (dest - orign).normalized;
            if (moveMode == EMoveMode.瞬时)
            {
                //设置目标占位
                actor.transform.position = dest;
            }
            else if (moveMode == EMoveMode.同步)
            {
                List<Vector3> moveLine = new List<Vector3>();
                moveLine.Add(actor.transform.position);
                moveLine.Add(dest);
                // Running and walking follow a path from MapMgr.GetMoveLine, falling back to the
                // straight two-point line when that is null or empty; any other move type moves
                // uniformly over MoveTime.
                if (moveType == EMoveType.跑步)
                {
                    List<Vector3> findLine = GameFacade.GetMapMgr().GetMoveLine(actor as RoleCharacter, dest, true);
                    if (findLine == null || findLine.Count == 0)
                    {
                        findLine = moveLine;
                    }
                    (actor as RoleCharacter).StartRunning(findLine);
                }
                else if (moveType == EMoveType.走路)
                {
                    List<Vector3> findLine = GameFacade.GetMapMgr().GetMoveLine(actor as RoleCharacter, dest, true);
                    if (findLine == null || findLine.Count == 0)
                    {
                        findLine = moveLine;
                    }
                    (actor as RoleCharacter).StartWalking(findLine);
                }
                else
                {
                    actor.UniformToTarget(dest, MoveTime);
                }
            }
            // Runs in every move mode: when aimCharacterId is a role and disableAutoFace is off,
            // the target turns to face the mover.
            if (!disableAutoFace && FTHelper.IsRole(aimCharacterId))
            {
                (actor2 as RoleCharacter).FaceToCharacter(actor);
            }
        }

        /// <summary>
        /// 角色移动至目标坐标
        /// </summary>
        public void MoveToPos()
        {
            MapMgr mapMgr = GameFacade.GetMapMgr();
            Character actor = null;
            if (string.IsNullOrEmpty(characterName))
            {
                actor = GetCharacter();
            }
            else
            {
                actor = mapMgr.FoundByName(characterName);
            }
            if (actor == null)
            {
                return;
            }
            // Absolute target taking x and y from MoveVector and z from the actor, so depth is
            // unchanged. For an actor at (5,2,1), MoveVector (8,3) and ignoreY set, dest is
            // (8,2,1).
            Vector3 dest = Vector3.zero;
            dest.x = MoveVector.x;
            dest.y = MoveVector.y;
            dest.z = actor.transform.position.z;
            if (ignoreX)
            {
                dest.x = actor.transform.position.x;
            }
            if (ignoreY)
            {
                dest.y = actor.transform.position.y;
            }
            if (moveMode == EMoveMode.瞬时)
            {
                //设置目标占位
                actor.transform.position = dest;
                if (FTHelper.IsRole(actor.CharacterId))
                {
                    RoleCharacter role = actor as RoleCharacter;
                    // Posture is only applied when a direction is given, and leaving 倒地 for
                    // another posture turns the shadow and collider back on. The role then idles
                    // with direction, including when it is 无.
                    if (direction != EDirection.无)
                    {
                        EModelPosture lastModelPosture = role.modelPosture;
                        role.modelPosture = posture;
                        if (lastModelPosture == EModelPosture.倒地 && posture != EModelPosture.倒地)
                        {
                            role.DisplayShadow(true);
                            role.EnableCollider(true);
                        }
                    }
                    role.StartIdle(direction);
                }
            }
            else if (moveMode == EMoveMode.同步)
            {
                List<Vector3> moveLine = new List<Vector3>();
                moveLine.Add(actor.transform.position);
                moveLine.Add(dest);
                if (moveType == EMoveType.跑步)
                {
                    List<Vector3> findLine = GameFacade.GetMapMgr().GetMoveLine(actor as RoleCharacter, dest, true);
                    if (findLine == null || findLine.Count == 0)
                    {
                        findLine = moveLine;
                    }
                    (actor as RoleCharacter).StartRunning(findLine);
                }
                else if (moveType == EMoveType.走路)
                {
                    List<Vector3> findLine = GameFacade.GetMapMgr().GetMoveLine(actor as RoleCharacter, dest, true);
                    if (findLine == null || findLine.Count == 0)
                    {
                        findLine = moveLine;
                    }
                    (actor as RoleCharacter).StartWalking(findLine);
                }
                else
                {
                    actor.UniformToTarget(dest, MoveTime);
                }
                // Only the 同步 mode sets RunTime from MoveTime; the 瞬时 mode leaves it unchanged.
                RunTime = MoveTime;
            }
        }

        /// <summary>
        /// 角色移动矢量
        /// </summary>
        public void MoveByPos()
        {
            Character actor = GetCharacter();
            if (actor == null)
            {
                return;
            }
            // Relative move from the current position: at (1,2) with MoveVector (3,-1) and only
            // setX set, dest is (4,2).
            Vector3 dest = actor.transform.position;
            if (setX)
            {
                dest.x += MoveVector.x;
            }
            if (setY)
            {
                dest.y += MoveVector.y;
            }
            if (moveMode == EMoveMode.瞬时)
            {
                //设置目标占位
                actor.transform.position = dest;
            } else if (moveMode == EMoveMode.同步)
            {
                List<Vector3> moveLine = new List<Vector3>();
                moveLine.Add(actor.transform.position);
                moveLine.Add(dest);
                if (moveType == EMoveType.跑步)
                {
                    List<Vector3> findLine = GameFacade.GetMapMgr().GetMoveLine(actor as RoleCharacter, dest, true);
                    if (findLine == null || findLine.Count == 0)
                    {
                        findLine = moveLine;
                    }
                    (actor as RoleCharacter).StartRunning(findLine);
                }
                else if (moveType == EMoveType.走路)
                {
                    List<Vector3> findLine = GameFacade.GetMapMgr().GetMoveLine(actor as RoleCharacter, dest, true);
                    if (findLine == null || findLine.Count == 0)
                    {
                        findLine = moveLine;
                    }
                    (actor as RoleCharacter).StartWalking(findLine);
                }
                else
                {
                    actor.UniformToTarget(dest, MoveTime);
                }
                RunTime = MoveTime;
            }
        }

        /// <summary>
        /// 缩放角色
        /// </summary>
        public void ScaleCharacter()
        {
            Character actor = GetCharacter();
            if (actor != null)
            {
                // Scales x and y uniformly and keeps z at 1.
                actor.transform.localScale = new Vector3(scale, scale, 1);
                Debug.Log($"{characterId}缩放{scale}");
            }
        }

        /// <summary>
        /// 调整角色朝向
        /// </summary>
        public void DirectionCharacter()
        {
            var role = GetRoleCharacter();
            if (role == null)
            {
                return;
            }
            // Posture is applied before either branch. With an aim id whose character isn't found,
            // the method ends without idling.
            role.modelPosture = posture;
            if (aimCharacterId != 0)
            {
                //向目标对象朝向
                Character actor = GetAimCharacter();
                if (actor != null)
                {
                    role.FaceToCharacter(actor);
                    return;
                }
            }
            else
            {
                if (revertDirection)
                {
                    // Maps each of the eight directions to its opposite; any other current facing
                    // leaves direction unchanged, and the result stays in the field for later
                    // calls.
                    switch (role.currentDirection)
                    {
                        case EDirection.上左:
                            direction = EDirection.下右;
                            break;
                        case EDirection.上右:
                            direction = EDirection.下左;
                            break;
                        case EDirection.下左:
                            direction = EDirection.上右;
                            break;
                        case EDirection.下右:
                            direction = EDirection.上左;
                            break;
                        case EDirection.向上:
                            direction = EDirection.向下;
                            break;
                        case EDirection.向下:
                            direction = EDirection.向上;
                            break;
                        case EDirection.向左:
                            direction = EDirection.向右;
                            break;
                        case EDirection.向右:
                            direction = EDirection.向左;
                            break;
                    }
                }
                role.StartIdle(direction);
            }
        }

        public void PlayCharacterExpress()
        {
            var role = GetRoleCharacter();
            if (role != null)
            {
                role.ShowExpress(eCharacterExpress);
            }
        }

        public void Collider2DCharacter()
        {
            Character character = GetCharacter();
            if (character == null)
            {
                return;
            }
            // Only 开启 enables; every other onOff value disables. Only CircleCollider2D components
            // on the character and its children are switched.
            bool enable = onOff == EOnOff.开启;
            CircleCollider2D[] collider2Ds = character.GetComponentsInChildren<CircleCollider2D>();
            foreach (Collider2D collider in collider2Ds)
            {
                collider.enabled = enable;
            }
        }

        public void WoodenChildCharacter()
        {
            MapMgr mapMgr = GameFacade.GetMapMgr();
            RoleCharacter character = null;
            if (string.IsNullOrEmpty(characterName))
            {
                character = GetRoleCharacter();
            }
            else
            {
                character = mapMgr.FoundByName(characterName);
            }
            if (character == null)
            {
                return;
            }
            // Unlike Collider2DCharacter, any value other than 关闭 enables.
            bool enable = onOff != EOnOff.关闭;
            character.woodenChild = enable;
        }

        /// <summary>
        /// 角色持有无敌效果
        /// </summary>
        public void InvincibleRole()
        {
            RoleCharacter role = GetRoleCharacter();
            if (role == null)
            {
                return;
            }
            // Any onOff other than 关闭 turns invincibility on.
            bool enable = onOff != EOnOff.关闭;
            role.SetInvincible(enable);
        }

        /// <summary>
        /// 显示Boss血条
        /// </summary>
        public void DisplayBossHpSlider()
        {
            RoleCharacter role = GetRoleCharacter();
            if (role == null)
            {
                return;
            }
            // The role is treated as a Boss. 无 leaves the bar alone, 隐藏 sets forceHideFlag and
            // hides the bar, and 显示 clears the flag but shows the bar only while no dialog is
            // open.
            if (displayHpSlider != EDisplay.无)
            {
                var ui = (role as Boss).uiBoss;
                ui.forceHideFlag = displayHpSlider == EDisplay.隐藏;
                if (displayHpSlider == EDisplay.显示)
                {
                    if (!UIService.IsDialogOpen)
                    {
                        ui.DisplayUI(true);
                    }
                    //特殊措施
                    if (characterId == 2003)
                    {
                        // For this id the role is moved to the Robel's CurrentPos whenever the bar
                        // is shown.
                        role.transform.localPosition = (role as Robel).CurrentPos();
                    }
                }
                else
                {
                    ui.DisplayUI(false);
                }
            }
        }

        /// <summary>
        /// 设定角色状态
        /// </summary>
        public void SetStateCharacter()
        {
            RoleCharacter role = GetRoleCharacter();
            if (role == null)
            {
                return;
            }
            // Death goes through Enemy.Die(0) only for enemies, and a non-enemy given the 死亡 state
            // falls through to SetSequentState. 闲置 applies posture and direction instead of a
            // sequenced state.
            if (eRoleState == ERoleState.死亡 && FTHelper.IsEnemy(characterId))
            {
                (role as Enemy).Die(0);
            }
            else if (eRoleState == ERoleState.闲置)
            {
                role.modelPosture = posture;
                role.StartIdle(direction);
            }
            else
            {
                role.SetSequentState(eRoleState);
            }
        }

        public void ReleaseSkill()
        {
            RoleCharacter role = GetRoleCharacter();
            if (role == null)
            {
                return;
            }
            // For 释放冲刺 the dash ends at the aim character's position plus MoveVector and then
            // returns to 闲置; when no aim character is found, nothing is started.
            if (eRoleState == ERoleState.释放冲刺)
            {
                Character aim = GetAimCharacter();
                if (aim != null)
                {
                    Vector3 destPos = aim.transform.position;
                    destPos += new SVector3(MoveVector.V2).V3;
                    role.SetSequentState(eRoleState,
                        ERoleState.闲置,
                        destPos);
                    return;
                }
            }
            else
            {
                // Other skills set ATKTarget only when an aim id is given. A ranged release turns
                // to the target first and passes true to SetSequentState.
                if (aimCharacterId != 0)
                {
                    role.ATKTarget = GetAimCharacter();
                }
                if (eRoleState == ERoleState.释放远程)
                {
                    role.FaceToTarget();
                    role.SetSequentState(eRoleState, true);
                }
                else
                {
                    role.SetSequentState(eRoleState);
                }
            }
        }

        public void ControlMotion()
        {
            RoleCharacter actor = GetRoleCharacter();
            if (actor != null)
            {
                // Only 继续 and 暂停 act; any other control value leaves the animation as is.
                if (control == EControl.继续)
                {
                    actor.roleAnima2D.ResumeMotion();
                }
                else if (control == EControl.暂停)
                {
                    actor.roleAnima2D.PauseMotion();
                }
            }
        }

        public void PlayMotion()
        {
            Character actor = GetCharacter();
            if (actor != null)
            {
                actor.PlayMotion(motion, playSpeed);
                // MoveTime also serves as the motion duration here.
                actor.motionTime = MoveTime;
            }
        }

        private int ReplaceShiLing(int roleId)
        {
            // Id 2 is resolved to the current ShiLing id from save data; every other id is
            // returned unchanged.
            if (roleId == 2)
            {
                var sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
                return (int)sceneProxy.saveData.currentShiLingId;
            }
            return roleId;
        }

        private Character GetCharacter()
        {
            // Writes the resolved id back into the field, so later calls, and the log in
            // ScaleCharacter, use it.
            characterId = ReplaceShiLing(characterId);
            return GameFacade.GetMapMgr().FoundCharacter(characterId);
        }

        private Character GetAimCharacter()
        {
            aimCharacterId = ReplaceShiLing(aimCharacterId);
            return GameFacade.GetMapMgr().FoundCharacter(aimCharacterId);
        }

        private RoleCharacter GetRoleCharacter()
        {
            characterId = ReplaceShiLing(characterId);
            // Uses FoundRole rather than FoundCharacter, for callers that need RoleCharacter
            // members.
            return GameFacade.GetMapMgr().FoundRole(characterId);
        }

        public void DestroyRole()
        {
            var character = GetCharacter();
            if (character != null)
            {
                // Destroy takes effect at the end of the frame, unlike the DestroyImmediate used
                // in IETransformation.
                UnityEngine.Object.Destroy(character.gameObject);
            }
        }

        public void Transformation()
        {
            // Runs IETransformation as a coroutine on TimerService.
            TimerService.Instance.StartCoroutine(IETransformation());
        }

        IEnumerator IETransformation()
        {
            RoleCharacter role = GetRoleCharacter();
            if (role != null)
            {
                // Captures the old role's world position with z zeroed, its facing, its posture
                // and, for enemies, its level into this operation's fields, because HandleCreate
                // reads them from there when building the replacement.
                InitPosition = new SVector3(role.transform.position);
                InitPosition.z = 0;
                direction = role.currentDirection;
                posture = role.modelPosture;
                bool hasInteraction = false;
                if (FTHelper.IsEnemy(role.CharacterId))
                {
                    level = (role as Enemy).level;
                }
                // Changing 106 into 1009 sets the miSiTeTransform open flag, and changing into 106
                // creates the new character with interaction.
                if (characterId == 106 && aimCharacterId == 1009)
                {
                    (Game.Get().RetrieveProxy("SceneProxy") as SceneProxy).OpenData.miSiTeTransform = true;
                }
                else if (aimCharacterId == 106)
                {
                    hasInteraction = true;
                }
                // The old object is removed immediately, so it is already gone when the
                // replacement is created; HandleCreate's result is not kept.
                UnityEngine.Object.DestroyImmediate(role.gameObject);
                HandleCreate(aimCharacterId, hasInteraction);
                yield return null;
            }
        }
    }
}
