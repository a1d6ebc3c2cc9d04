/*
 * Base for non-player characters: it maps npcId to CharacterId and a per-name model path, sets
 * per-id head heights and collider sizes, reads move speed from NPCTable, and picks special idle
 * or shooting states for a few ids. Subclasses override SetParam, GetModelPath and
 * CreateSequentState, mostly calling back into these. It also places mission markers by scanning
 * the tracked main-line and then branch-line dialogs for one naming this NPC, and AllowMurmur
 * decides from save flags, posture and map whether murmuring may show.
 */
using Stars;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class NPC : RoleCharacter
    {
        [Header("角色Id")]
        public ENpcId npcId;
        /// <summary>
        /// InitAI creates an AIPolicy only when this is set.
        /// </summary>
        public bool hasAI = false;

        public override int CharacterId => (int)npcId;
        public override string CharacterName => npcId.ToString();

        protected override string GetModelPath()
        {
            // CharacterName is the enum name, so the model folder must match the npcId name
            // exactly.
            return $"Animation\\角色\\Npc\\{CharacterName}\\anima2D.prefab";
        }

        public bool autoFaceHero { get; set; }//自动面朝主角
        public float moveSpeed { get; set; }

        protected override void SetParam()
        {
            roleTag = "NPC";
            hasShadow = true;
            isBottomColliderTrigger = false;
            // Ids not listed keep whatever headPos they already had.
            switch (npcId)
            {
                case ENpcId.老头:
                    headPos = new Vector3(0, 1.4f, 0);
                    break;
                case ENpcId.莉斯:
                case ENpcId.黑市商人:
                case ENpcId.玛雅:
                case ENpcId.妇人:
                case ENpcId.佩可:
                case ENpcId.富人男:
                case ENpcId.富人女:
                case ENpcId.饰品店老板:
                case ENpcId.哈德温:
                case ENpcId.宗海:
                case ENpcId.布道者:
                case ENpcId.羚羊商人:
                    headPos = new Vector3(0, 1.6f, 0);
                    break;
                case ENpcId.凯夏:
                case ENpcId.伊露:
                case ENpcId.比陶:
                case ENpcId.德尼:
                case ENpcId.奥斯卡尔:
                case ENpcId.裘德:
                case ENpcId.伊亚:
                case ENpcId.雉:
                case ENpcId.妇女女儿:
                case ENpcId.贝雷特:
                case ENpcId.小女孩:
                case ENpcId.小男孩:
                case ENpcId.莉塔:
                case ENpcId.小贩:
                case ENpcId.迪斯腾德:
                    headPos = new Vector3(0, 1.7f, 0);
                    break;
                case ENpcId.米斯特:
                case ENpcId.比斯特:
                case ENpcId.奇恩:
                case ENpcId.面具总督:
                case ENpcId.厄休拉:
                    headPos = new Vector3(0, 1.9f, 0);
                    break;
                case ENpcId.比尔格:
                case ENpcId.瑟加:
                case ENpcId.因图亚桑:
                case ENpcId.诗人:
                case ENpcId.劳尔:
                case ENpcId.凡妮莎:
                case ENpcId.罗贝尔:
                case ENpcId.蔬果商贩:
                case ENpcId.生鲜商贩:
                case ENpcId.香料商贩:
                case ENpcId.总督:
                case ENpcId.肖特:
                case ENpcId.酒鬼:
                case ENpcId.流浪商人:
                case ENpcId.水晶街少年:
                case ENpcId.水晶街少女:
                    headPos = new Vector3(0, 1.8f, 0);
                    break;
                case ENpcId.猪人:
                    // This id also gets a wider shadow.
                    shadowScale = 2.5f;
                    headPos = new Vector3(0, 2.45f, 0);
                    break;
                case ENpcId.流浪者汉斯:
                case ENpcId.迪姆:
                    // These two also get a larger bottom collider radius.
                    bottomColliderRadius = 0.6f;
                    headPos = new Vector3(0, 1.8f, 0);
                    break;
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            // Outer trigger radius is 1.5, widened to 2 for four ids.
            float colliderRadius = 1.5f;
            if (this.npcId == ENpcId.莉斯 || this.npcId == ENpcId.伊露 || this.npcId == ENpcId.比尔格 || this.npcId == ENpcId.瑟加)
            {
                colliderRadius = 2;
            }
            // Two trigger circles are added on each awake: this wider one and a 0.5 one below.
            var circleT = gameObject.AddComponent<CircleCollider2D>();
            circleT.isTrigger = true;//trigger
            circleT.radius = colliderRadius;

            CircleCollider2D circle = gameObject.AddComponent<CircleCollider2D>();
            circle.isTrigger = true;//trigger
            circle.radius = 0.5f;
        }

        protected override void InitAI()
        {
            if (this.hasAI)
            {
                this.aiPolicy = new AIPolicy(this);
            }
        }

        protected override void InitAttribute()
        {
            // The table lookup uses the id cast to uint; only moveSpeed is read.
            NPCTable data = ConfigDataManager.GetDataById<NPCTable>((uint)CharacterId);
            moveSpeed = data.moveSpeed;
        }

        public override void SetDead(bool deadFlag, bool colliderFlag)
        {
            // Bottom display follows the dead flag while the collider follows its own flag, so a
            // dead NPC can keep its collider.
            DisplayBottom(!deadFlag);
            EnableCollider(colliderFlag);
            if (deadFlag)
            {
                // Facing up-left or up-right offsets the head by (1, -0.5); any other facing drops
                // it further, to (1, -1.5).
                if (this.currentDirection == EDirection.上左 || this.currentDirection == EDirection.上右)
                {
                    OffsetHead(new Vector3(1, -0.5f, 0));
                }
                else
                {
                    OffsetHead(new Vector3(1, -1.5f, 0));
                }
            }
            else
            {
                // Clearing the offset restores the head when not dead.
                OffsetHead(Vector3.zero);
            }
        }

        public override float GetMoveSpeed()
        {
            return moveSpeed;
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            if (state == ERoleState.闲置)
            {
                // Ids without a case fall through to the base state.
                switch (npcId)
                {
                    case ENpcId.比陶:
                        return new BitoStateIdle(this, state);
                    case ENpcId.罗贝尔:
                        return new RobelStateIdle(this, state);
                }
            }
            else if (state == ERoleState.射击)
            {
                if (npcId == ENpcId.比斯特)
                {
                    return new BisterStateShooting(this, state);
                }
            }
            return base.CreateSequentState(state);
        }

        private GameObject currentMissionGo;
        /// <summary>
        /// Replaces any previous marker; a main-line mission wins, and branch-line dialogs are
        /// checked only when no main marker was made.
        /// </summary>
        public void InitMissionIcon()
        {
            if (currentMissionGo != null)//销毁原有任务图标
            {
                GameObject.Destroy(currentMissionGo);
            }
            var trackMission = GameFacade.GetTrackMgr().trackMission;

            currentMissionGo = LoadMissionIcon(trackMission.dialogInMainSet, "主线");//主线任务
            if (currentMissionGo == null) currentMissionGo = LoadMissionIcon(trackMission.dialogInBranchSet, "支线");//支线任务
        }

        /// <summary>
        /// 创建小地图图标
        /// </summary>
        protected override void CreateMiniMapIcon()
        {
            // Defaults to NPC2 at 0.8; id 107 is checked first and gets NPC1 at 0.7, then traders
            // get 商贩 at 0.5.
            float iconScale = 0.8f;
            string iconName = "NPC2";
            if (CharacterId == 107)
            {
                iconName = "NPC1";
                iconScale = 0.7f;
            }
            else if (FTHelper.IsBusiness(CharacterId))
            {
                iconName = "商贩";
                iconScale = 0.5f;
            }
            miniMapIcon = ResourceMgr.GetGameObject($"Prefabs\\MapIco\\{iconName}.prefab", modelParent, null, true);
            FTConfig.ScaleMinimapIcon(miniMapIcon, iconScale);
        }

        private GameObject LoadMissionIcon(HashSet<DialogTable> dialogSet, string missionTypeName)
        {
            // Zero means none found; the first matching dialog in set order wins, and HashSet
            // order is unspecified when several match.
            uint dialogId = 0;
            foreach (DialogTable dialogData in dialogSet)
            {
                if (dialogData != null && this.CharacterId == dialogData.missionCharacter
                    && GameFacade.GetTrackMgr().trackFlow.CheckDialogMissionShowable(dialogData.id))
                {
                    dialogId = dialogData.id;
                    break;
                }
            }
            if (dialogId > 0)//任务图标
            {
                // The marker is named after the dialog id and placed under modelCenter; only its
                // child named after the mission type is activated.
                var missionGo = ResourceMgr.GetGameObject("Prefabs\\MapIco\\任务.prefab", modelCenter, $"任务对话{dialogId}", true);
                FTConfig.ScaleMinimapIcon(missionGo, FTConfig.missionMiniIconScale);
                FTHelper.FindChildNode(missionGo, missionTypeName).gameObject.SetActive(true);
                return missionGo;
            }
            return null;
        }

        public bool AllowMurmur()
        {
            // Each later check can only clear the flag: the save setting, then a fallen posture or
            // death, then per-NPC story conditions.
            bool flag = !sceneProxy.saveData.forbiddenNpcMurmur;
            if (flag)
            {
                if (modelPosture == EModelPosture.倒地 || sequentState == ERoleState.死亡)
                {
                    flag = false;
                }
            }
            if (flag)
            {
                if (npcId == ENpcId.米斯特)
                {
                    if (sceneProxy.OpenData.miSiTeDead)
                    {
                        flag = false;
                    }
                }
                else if (npcId == ENpcId.瑟加)
                {
                    // 瑟加 stays quiet only on this one map.
                    if (MapMgr.nowMapId == EGameMap.下水道码头)
                    {
                        flag = false;
                    }
                }
            }
            return flag;
        }
    }
}
