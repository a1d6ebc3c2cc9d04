/*
 * Loads the dialogue table and the murmur-condition rows in Awake, indexing each condition under
 * the first one or two comma-separated fields of its triggerIn text. It then serves several kinds
 * of on-screen text: combat digits and special words taken from the GoCacheService cache, floating
 * HUD text, murmurs played by map roles, dialogue windows, screen text and voice clips. A
 * condition murmur starts in HitMurmurCondition, which builds the same kind of key from the event
 * type and its data. GetMurmurCondition then makes a weighted and probability-based pick, and the
 * chosen rows pass chapter, time period, mission and once-only checks before the role plays them.
 * Random murmurs are rebuilt per map by UpdateMurmurRandom, and GetMurmurRandom removes each entry
 * it returns, so an entry is not repeated until the next rebuild.
 */
using System;
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    //对话管理器
    public class DialogueMgr : SubMgr
    {
        /// <summary>
        /// DialogTable rows keyed by dialog id, filled in Awake and read only through
        /// GetDialogTable.
        /// </summary>
        private Dictionary<uint, IConfig> allDialog;
        //记录自语条件
        private Dictionary<string, List<MurmurConditionTable>> murmurConditionDic = new Dictionary<string, List<MurmurConditionTable>>();

        //随机自语列表
        private List<MurmurRandomInfo> murmurRandomList = new List<MurmurRandomInfo>();
        
        //战斗文字管理
        private HudManager hudManager;
        public override void Awake()
        {
            base.Awake();
            // Cached once, so dialog rows are looked up by id here rather than through
            // ConfigDataManager on every ShowDialog.
            allDialog = ConfigDataManager.GetDataDictionary<DialogTable>();
            //记录自语触发条件
            foreach (MurmurConditionTable murmurCondition in ConfigDataManager.GetDataArrByName(typeof(MurmurConditionTable)))
            {
                // Rows with an empty triggerIn are never indexed, so no event can ever fire them.
                if (!string.IsNullOrEmpty(murmurCondition.triggerIn))
                {
                    var triggerIn = "";
                    // The key keeps at most two fields, for example "3,1001,2005" is stored under
                    // "3,1001" and "5" under "5". Any third field stays in the row for the monster
                    // filter in GetMurmurCondition.
                    string[] arrayValues = murmurCondition.triggerIn.Split(new[] { ',' });
                    if (arrayValues.Length == 1) { triggerIn = arrayValues[0]; }
                    else { triggerIn = arrayValues[0] + ',' + arrayValues[1]; }
                    // The first row for a key creates its list, and later rows are appended in
                    // config order, which is also the order used for the weight ranges.
                    if (!murmurConditionDic.ContainsKey(triggerIn))
                    {
                        murmurConditionDic.Add(triggerIn, new List<MurmurConditionTable>());
                    }
                    murmurConditionDic[triggerIn].Add(murmurCondition);
                }
            }

            //找到战斗文字管理
            hudManager = GameObject.Find("Canvas/Hud").GetComponent<HudManager>();
        }

        #region 战斗文字
        /// <summary>
        /// 战斗数字
        /// </summary>
        /// <param name="number"></param>
        /// <param name="followTrans"></param>
        /// <param name="harmColor"></param>
        public void ShowNumbers(int number, Transform followTrans, EBloodColor harmColor, float intervalScale = 1f)
        {
            // Each decimal digit becomes its own cached number object, placed 0.4 * intervalScale
            // apart and 0.2 below the target. For example, 352 at scale 1 puts the digits 3, 5 and
            // 2 at x = 0, 0.4 and 0.8.
            string numStr = number.ToString();           
            for (int i = 0; i < numStr.Length; i++)
            {
                int num = int.Parse(numStr[i].ToString());
                Vector3 offset = new Vector3(i * 0.4f * intervalScale, -0.2f, 0);
                GameObject bloodWord = ShowNumber(num, followTrans, offset, harmColor);
                // Digit size is half of intervalScale, so scale 2 gives full-size digits and also
                // doubles their spacing.
                bloodWord.transform.localScale = Vector3.one * 0.5f * intervalScale;
            }
        }

        /// <summary>
        /// 战斗数字
        /// </summary>
        /// <param name="num">数字文类型 值区间 [0,9]</param>
        /// <param name="followTrans">跟随对象</param>
        /// <param name="offset">相对跟随对象的偏移</param>
        public GameObject ShowNumber(int num, Transform followTrans, Vector3 offset, EBloodColor harmColor)
        {
            // The object comes from GoCacheService.UINumber and is activated before it is
            // positioned and given its digit and colour.
            GameObject bloodWord = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.UINumber;
            bloodWord.SetActive(true);
            //控制位置
            FollowTarget target = bloodWord.transform.GetOrAddComponent<FollowTarget>();
            // FollowTarget is added only when it is missing, so a reused object keeps one
            // component and is simply re-initialised with the new target and offset.
            target.Init(followTrans, offset);
            bloodWord.GetComponent<FTNumber>().Show(harmColor, num);
            return bloodWord;
        }

        /// <summary>
        /// 战斗特殊文字 MISS 无效 败北
        /// </summary>
        /// <param name="roleCharacter">跟随对象</param>
        /// <param name="eSpecialCharacter">战斗文字类型</param>
        public void ShowSpecialWords(RoleCharacter roleCharacter, 
            ESpecialCharacter eSpecialCharacter = ESpecialCharacter.None)
        {
            // None returns before anything is taken from the cache, so it is the way to call this
            // without showing a word.
            if (eSpecialCharacter == ESpecialCharacter.None) return;
            //0.5 -0.5
            float x = UnityEngine.Random.Range(-0.5f, 0.5f);
            //-0.2 0.2
            float y = UnityEngine.Random.Range(-0.2f, 0.2f);
            // A random offset of up to ±0.5 horizontally and ±0.2 vertically around the head, so
            // successive words on one role do not land on the same spot.
            Vector3 offset = new Vector3(x, y, 0);

            GameObject bloodWord = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.UIWord;
            //FollowTarget 控制位置和旋转角度
            FollowTarget target = bloodWord.transform.GetOrAddComponent<FollowTarget>();
            // Anchored to the role's modelHead transform rather than to the role root.
            target.Init(roleCharacter.modelHead, offset);
            bloodWord.SetActive(true);
            bloodWord.GetComponent<FTWord>().Show(eSpecialCharacter);
        }
        #endregion

        #region ======查找文件配置=============================

        /// <summary>
        /// 新建文字
        /// </summary>
        /// <param name="text">文字</param>
        /// <param name="transform">位置</param>
        public void HudText(Transform transform, string text, Color color)
        {
            // Size and direction are fixed, while the speed in [0.5, 1.5) and the rise in [10, 15)
            // are rolled again on every call.
            int hudFontSize = 35;//字体大小
            HudGuidance hudGuidance = HudGuidance.Up;//方向
            float hudTextSpeed = UnityEngine.Random.Range(0.5f, 1.5f);//漂浮速度
            float postionY = UnityEngine.Random.Range(10f, 15f);//漂浮高度

            // Text appears only when FTConfig.EnableTest is set and Awake found the HudManager.
            // Otherwise the call does nothing.
            if (FTConfig.EnableTest && hudManager != null)
            {
                hudManager.NewText(text, transform, color, hudFontSize, postionY, hudTextSpeed, 1f, hudGuidance);
            }
        }
        #endregion
        #region 自语

        public void HitMurmurCondition(EMurmurOpenType murmurOpenType, params object[] data)
        {
            // Builds the lookup key the way Awake does: the enum's numeric value, then data[0] for
            // the listed types. For example, a type of value 7 with data[0] = 1001 gives "7,1001".
            var triggerIn = ((int)murmurOpenType).ToString();
            switch (murmurOpenType)
            {
                case EMurmurOpenType.破坏资源:
                case EMurmurOpenType.互动资源:
                case EMurmurOpenType.获得道具:
                case EMurmurOpenType.靠近角色触发朝向:
                case EMurmurOpenType.与角色对话离开:
                case EMurmurOpenType.怪物使用技能:
                case EMurmurOpenType.任务1000触发后:
                case EMurmurOpenType.任务完成后靠近角色:
                    // These types need at least one data item, because data[0] becomes the second
                    // key field.
                    triggerIn += "," + data[0];
                    break;
                case EMurmurOpenType.怪物创建:
                    // Monster creation always uses the fixed second field "list". The actual
                    // monster id in data[0] is matched later against the row's third field.
                    triggerIn += ",list";
                    break;
            }
            Stars.SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("判断自语条件：" + murmurOpenType.ToString() + "-" + triggerIn);
            // The returned rows are already past the weight and probability rolls. Each one is
            // still checked below before it plays.
            var murmurConditions = GetMurmurCondition(murmurOpenType, triggerIn, data);
            if (murmurConditions.Count > 0)
            {
                foreach (var murmurCondition in murmurConditions)
                {                  
                    //章节是否满足当前章节
                    if (sceneProxy.CheckChapter(murmurCondition.chapter))
                    {
                        // A timePeriod of 0 matches any current period.
                        if (murmurCondition.timePeriod == 0 || murmurCondition.timePeriod == (uint)sceneProxy.CurrentTimePeriod)
                        {
                            if (!string.IsNullOrEmpty(murmurCondition.missionCond))
                            {
                                // A missionCond of "a,b" passes only when mission a is finished
                                // and mission b is not. Any other field count skips the mission
                                // check.
                                string[] arrayValues = murmurCondition.missionCond.Split(new[] { ',' });
                                if (arrayValues.Length == 2)
                                {
                                    int missionId1 = int.Parse(arrayValues[0]);
                                    int missionId2 = int.Parse(arrayValues[1]);
                                    if (!(sceneProxy.CheckMissionFinished(missionId1) && !sceneProxy.CheckMissionFinished(missionId2))) continue;
                                }
                            }
                            var role = GameFacade.GetMapMgr().FoundRole((int)murmurCondition.characterId);
                            // A missing role ends the whole call, so any remaining candidates in
                            // the list are not played either.
                            if (role == null) return;
                            // triggerOut 2 limits the murmur to once per MapMgr.mapMurmurSet
                            // record, 1 limits it to once per sceneProxy record, and any other
                            // number lets it repeat. Both records are keyed by triggerIn, so all
                            // rows sharing one key share a single record.
                            var isTrigger = int.Parse(murmurCondition.triggerOut);
                            //是否只出现一次
                            if (isTrigger == 2)
                            {
                                HashSet<string> mapRecord = GameFacade.GetMapMgr().mapMurmurSet;
                                if (mapRecord.Contains(triggerIn)) continue;
                                else mapRecord.Add(triggerIn);
                            }
                            //记录只出现一次
                            else if (isTrigger == 1)
                            {
                                if (sceneProxy.CheckMurmurRecord(triggerIn)) continue;
                                else sceneProxy.AddMurmurRecord(triggerIn);
                            }
                            Stars.SingletonMonoBehaviour<LogOutService>.Instance.LogInfo("自语命中：" + murmurCondition.content, LogType.Log);
                            // Text comes from the localisation service for this row. The voice
                            // name, expression and delay are passed through to the role unchanged.
                            MurmurInfo murmur = new MurmurInfo(
                                LocalizationService.GetMurmurConditionContent(murmurCondition), 
                                murmurCondition.dubName, murmurCondition.characterExpression);
                            role.PlayMurmur(murmur, murmurCondition.delay);
                            // A hard-coded chain: after condition rows 177, 179, 180, 181 and 182
                            // play, fixed murmurs 19, 20, 21, 22 and 23 follow. Other ids chain
                            // nothing.
                            switch (murmurCondition.id)
                            {
                                case 177:
                                    PlayMurmurFixed(19);
                                    break;
                                case 179:
                                    PlayMurmurFixed(20);
                                    break;
                                case 180:
                                    PlayMurmurFixed(21);
                                    break;
                                case 181:
                                    PlayMurmurFixed(22);
                                    break;
                                case 182:
                                    PlayMurmurFixed(23);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }                                                       
                }
            }
        }

        public void PlayMurmurFixed(uint murmurId)
        {
            // A missing fixed row is logged as an error, while a missing role is skipped silently.
            var murmurFixed = (MurmurFixedTable)ConfigDataManager.GetDataById<MurmurFixedTable>(murmurId);
            if (murmurFixed != null)
            {
                var role = GameFacade.GetMapMgr().FoundRole((int)murmurFixed.characterId);
                if (role != null)
                {
                    MurmurInfo murmur = new MurmurInfo(LocalizationService.GetMurmurFixedContent(murmurFixed), murmurFixed.dubName, murmurFixed.characterExpression);
                    role.PlayMurmur(murmur, murmurFixed.delay);
                }
            }
            else
            {
                Debug.LogError("自语固定小台词配置错误："+murmurId);
            }
           
        }

        //播放自语条件
        private void PlayerMurmurCondition(uint murmurId)
        {
            // Plays a condition row straight from its id, skipping the chapter, time, mission and
            // once-only checks that HitMurmurCondition applies.
            var configData = (MurmurConditionTable)ConfigDataManager.GetDataById<MurmurConditionTable>(murmurId);
            var roleDev = GameFacade.GetMapMgr().FoundRole((int)configData.characterId);
            if (roleDev != null)
            {
                MurmurInfo murmur = new MurmurInfo(LocalizationService.GetMurmurConditionContent(configData), configData.dubName, configData.characterExpression);
                roleDev.PlayMurmur(murmur, configData.delay);
            }
        }

        //根据条件判断是否播放自语
        private List<MurmurConditionTable> GetMurmurCondition(EMurmurOpenType murmurOpenType, string triggerIn, params object[] data)
        {
            // Always returns a list, which is empty when the key is unknown or every roll fails.
            List<MurmurConditionTable> murmurConditions = new List<MurmurConditionTable>();
            if (murmurConditionDic.ContainsKey(triggerIn))
            {
                List<MurmurConditionTable> murmurConditionList = murmurConditionDic[triggerIn];

                //筛选符合条件的怪物id
                string monsterId = null;
                // The monster id is unboxed from data[0] on creation and from data[1] on skill
                // use, since data[0] is already in the key. The items must be boxed ints for these
                // casts.
                switch (murmurOpenType)
                {
                    case EMurmurOpenType.怪物创建:
                        monsterId = ((int)data[0]).ToString();
                        break;
                    case EMurmurOpenType.怪物使用技能:
                        monsterId = ((int)data[1]).ToString();
                        break;
                }
                if (!string.IsNullOrEmpty(monsterId))
                {
                    List<MurmurConditionTable> murmurConditionList1 = new List<MurmurConditionTable>();
                    foreach (var item in murmurConditionList)
                    {
                        string[] arrayValues = item.triggerIn.Split(new[] { ',' });
                        // Keeps a row when the monster id's text appears anywhere inside the third
                        // triggerIn field.
                        if (arrayValues[2].Contains(monsterId))
                        {
                            murmurConditionList1.Add(item);
                        }
                    }
                    murmurConditionList = murmurConditionList1;
                }

                // A single remaining row is returned without any weight or probability roll.
                if (murmurConditionList.Count == 1)
                {
                    murmurConditions.Add(murmurConditionList[0]);
                    return murmurConditions;
                }

                //计算总权重
                var sumWeight = 0;
                foreach (var murmurCondition0 in murmurConditionList)
                {
                    sumWeight += (int)murmurCondition0.weight;
                }
                // The integer overload excludes its maximum, so ran falls in [0, sumWeight).
                var ran = UnityEngine.Random.Range(0, sumWeight);
                int weight = 0;
                // Each weighted row owns a consecutive slice of [0, sumWeight). With weights 3, 0
                // and 5, ran 0–2 picks the first row and 3–7 picks the third. Zero-weight rows are
                // always eligible.
                foreach (var murmurCondition0 in murmurConditionList)
                {
                    bool isMurmur = false;
                    //无需判断权重 只判断概率
                    if (murmurCondition0.weight == 0)
                    {
                        isMurmur = true;
                    }
                    else
                    {
                        //权重区间
                        var nextWeight = weight + murmurCondition0.weight;
                        if (ran >= weight && ran < nextWeight)
                        {
                            isMurmur = true;
                        }
                        weight = (int)nextWeight;
                    }
                    // Every eligible row then needs a roll below probability * 100, for example
                    // rolls 0–29 when probability is 0.3. The result holds at most one weighted
                    // row plus any zero-weight rows that pass their roll.
                    if (isMurmur && UnityEngine.Random.Range(0, 100) < murmurCondition0.probability * 100)
                    {
                        murmurConditions.Add(murmurCondition0);
                    }
                }
            }
            return murmurConditions;
        }

        #endregion
        /// <summary>
        /// 刷管理器有的随机自语
        /// </summary>
        public void UpdateMurmurRandom()
        {
            // The pool is rebuilt from scratch, so entries still unread from the previous map are
            // dropped.
            murmurRandomList.Clear();
            foreach (KeyValuePair<uint, IConfig> keyValue in ConfigDataManager.GetDataDictionary<MurmurRandomTable>())
            {
                List<string> mapIds = new List<string>();
                MurmurRandomTable randomMurmur = (MurmurRandomTable)keyValue.Value;
                // The condition text is split on ';' and then ',' into one flat list of map ids.
                // For example, "1,2;5" gives 1, 2 and 5.
                string[] objStr = randomMurmur.condition.Split(new[] { ';' });
                foreach (string s in objStr)
                {
                    string[] conditions = s.Split(new[] { ',' });
                    mapIds.AddRange(conditions);
                }
                if (mapIds.Count > 0)
                {
                    // The current map id must match one of the listed ids exactly as text.
                    if (mapIds.Contains(MapMgr.nowMapId + ""))
                    {
                        MurmurRandomInfo murmurRandomInfo = new MurmurRandomInfo(LocalizationService.GetMurmurRandomContent(randomMurmur), randomMurmur.dubName, randomMurmur.characterExpression);
                        murmurRandomInfo.table = randomMurmur;
                        murmurRandomList.Add(murmurRandomInfo);
                    }
                }
            }

        }

        //判断管理器里有无随机自语
        public bool HasMurmurRandom()
        {
            // This only checks that the pool is non-empty, so GetMurmurRandom can still return
            // null when no entry fits the current time period or chapter.
            if (murmurRandomList.Count > 0)
            {
                return true;
            }
            return false;
        }

        //返回随机自语
        public MurmurInfo GetMurmurRandom()
        {
            if (murmurRandomList.Count > 0)
            {
                //筛选符合条件的列表
                List<MurmurRandomInfo> confList = new List<MurmurRandomInfo>();
                foreach (var murmurRandomInfo in murmurRandomList)
                {
                    //时段条件相同
                    var timePeriod = (ETimePeriod)murmurRandomInfo.table.timePeriod;
                    // An entry fits when its period is None or equals the current period, and its
                    // chapter check passes.
                    if (timePeriod == ETimePeriod.None || timePeriod == sceneProxy.CurrentTimePeriod)
                    {
                        //判断章节条件
                        if (sceneProxy.CheckChapter(murmurRandomInfo.table.chapter))
                        {
                            confList.Add(murmurRandomInfo);
                        }
                    }
                }

                if (confList.Count > 0)
                {
                    // Makes a uniform pick among the fitting entries, and removing it keeps it
                    // from being returned again until UpdateMurmurRandom runs.
                    int num = UnityEngine.Random.Range(0, confList.Count);
                    MurmurRandomInfo conf = confList[num];
                    murmurRandomList.Remove(conf);//移除已读
                    return conf;
                }
            }
            return null;
        }

        #region ==========================对话=========================

        public DialogTable GetDialogTable(uint dialogId)
        {
            IConfig value = null;
            allDialog.TryGetValue(dialogId, out value);
            // Returns null both for an unknown id and for a stored value that is not a
            // DialogTable.
            return value as DialogTable;
        }

        /// <summary>
        /// 显示对话
        /// </summary>
        /// <param name="dialogOperation"></param>
        public void ShowDialog(DialogOperation dialogOperation)
        {
            uint dialogId = (uint)dialogOperation.dialogId;

            DialogTable dialog = GetDialogTable(dialogId);
            if (dialog == null) { return; }

            //设置说话角色
            EActor type = dialogOperation.characterType;
            int roleId = 0;
            int npcId = 0;
            // The speaker id goes to roleId when a monologue portrait is wanted and to npcId
            // otherwise. Both stay 0 for the 空格 type or for character id 0.
            if (type != EActor.空格)
            {
                if (dialogOperation.characterId != 0)
                {
                    if (dialogOperation.showMonologuePortrait)
                    {
                        roleId = dialogOperation.characterId;
                    }
                    else
                    {
                        npcId = dialogOperation.characterId;
                    }
                }
            }
            DialogInfo info = new DialogInfo(dialogId, roleId, npcId);
            info.bindHeroAtClose = dialogOperation.bindHeroAtClose;
            // An already open dialog window receives the entry through the CV_DIALOG_ADDITEM
            // notification. Otherwise UIDialog is opened with the entry as its argument.
            if (UIService.IsDialogOpen)
            {
                Stars.Game.Get().SendNotification("CV_DIALOG_ADDITEM", info, null);
            }
            else
            {
                Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIDialog, new object[] { info });
            }
        }

        /// <summary>
        /// 播放屏幕文字
        /// </summary>
        /// <param name="textId"></param>
        /// <param name="textParam"></param>
        public void ShowText(uint textId, TextParam textParam)
        {
            var config = (TextTable)ConfigDataManager.GetDataById<TextTable>(textId);
            if (config == null) return;
            // The caller's textParam is modified in place with the localised content before it is
            // handed to UIText.
            textParam.content = LocalizationService.GetTextWord(config);
            Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIText, new object[] { textParam });
        }

        /// <summary>
        /// 关闭屏幕文字
        /// </summary>
        public void CloseText()
        {
            Stars.SingletonMonoBehaviour<UIService>.Instance.ClosePop(UIName.UIText);
        }

        /// <summary>
        /// 播放配音
        /// </summary>
        /// <param name="dubName"></param>
        public AudioSource PlayDialog(string dubName)
        {
            if (string.IsNullOrEmpty(dubName))
            {
                return null;
            }

            AudioSource audio = null;
            // Voice files are resolved by name, for example "hero_01" becomes "dub/hero_01.wav".
            string dubResPath = "dub/" + dubName + ".wav";
            //判断配音是否已播放结束
            bool auidoPath = SingletonNewFirst<AudioSystem>.Get().CheckAuidoDestroy();
            // The clip plays when no voice is flagged as reading or when the audio system reports
            // the last one finished. Otherwise null is returned. FTConfig.IsInReadingDialog is set
            // here but not cleared here.
            if(!FTConfig.IsInReadingDialog | auidoPath)
            {
                FTConfig.IsInReadingDialog = true;

                audio = SingletonNewFirst<AudioSystem>.Get().PlayClip(0, dubResPath, 0.5f, false, EAudioType.配音);
            }
            return audio;
        }
        #endregion
    }
}
