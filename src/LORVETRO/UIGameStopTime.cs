/*
 * Drives the time-stop gauge and the time-stop sequence in the game UI. A resource, ke, builds
 * toward keMax, and AddKe turns each full keMax into a stop-time point until stopTimeMax is
 * reached. The gauge is drawn as a slider in mobile mode and as a rising slot sprite otherwise.
 * TimeStopStart pauses audio, hides panels, highlights players and enemies, and swaps map sprite
 * materials, saving the originals in replaceShaderlistmap; it then counts down while
 * FTConfig.stopTimeFlag holds. TimeStopEnd restores all of this. Init must run first, because the
 * refresh code reads the playerData and keMax it sets.
 */
using PureMVC.Interfaces;
using Stars;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Animator = UnityEngine.Animator;

namespace LORVETRO
{
    public class UIGameStopTime : MonoBehaviour
    {
        private SceneProxy sceneProxy;
        private UIGame uiGame;

        public Animator animatorKe;
        public Transform slotParent;
        public Transform sliderParent;
        public Slider slider;
        public Transform slotLQ;
        public GameObject hitText;
        public Transform hitNum;
        public GameObject hitNumTemplate;
        public TextureArrayAnimation illustrationAnimation;
        public GameObject stopTimePointPrefab;
        public UIGrid stopTimePointGridLeft;
        public UIGrid stopTimePointGridRight;
        private int hitCount = 0;
        Vector3 slotLQPos;
        AudioSource stopTimeSound;
        PlayerData playerData;
        float keMax;
        /// <summary>
        /// Original material and layer of each swapped map SpriteRenderer, keyed by renderer. It is
        /// filled in IETimeStopStart, emptied in IETimeStopEnd, and stays null until the first time
        /// stop starts.
        /// </summary>
        Dictionary<SpriteRenderer, object[]> replaceShaderlistmap;
        /// <summary>
        /// Stop-time point objects keyed by index from 0 upward. Entries are only ever added, never
        /// removed.
        /// </summary>
        Dictionary<int, GameObject> stopTimePointDic = new Dictionary<int, GameObject>();

        public void Init(UIGame _uiGame)
        {
            uiGame = _uiGame;
            sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            playerData = sceneProxy.PlayerData;
            keMax = SingletonMonoBehaviour<TableService>.Instance.GetKeMax();
            // The slot's start position is cached so KeRefresh can offset from it and
            // IETimeStopEnd can put it back.
            slotLQPos = slotLQ.localPosition;
        }
        /// <summary>
        /// In mobile mode only the slider group is toggled. Otherwise the slot group is shown at
        /// 0.75 scale or hidden by scaling it to zero, without deactivating it.
        /// </summary>
        public void Display(bool flag)
        {
            if (FTConfig.MobileMode)
            {
                slotParent.gameObject.SetActive(false);
                sliderParent.gameObject.SetActive(flag);
            }
            else
            {
                sliderParent.gameObject.SetActive(false);
                slotParent.localScale = flag ? Vector3.one * 0.75f : Vector3.zero;
            }
            if (flag)
                KePointRefresh();
        }
        public void KePointRefresh()
        {
            StopTimePointRefresh();
            KeRefresh();
        }
        void KeRefresh()
        {
            float keNow = playerData.keCount;
            // The fill fraction falls back to 0 when keMax is not positive, which avoids dividing
            // by zero. For example, keCount 30 with keMax 120 gives 0.25.
            float amount = keMax > 0 ? keNow / keMax : 0;
            if (FTConfig.MobileMode)
            {
                StartCoroutine(SliderCange(amount));
                return;
            }
            slotLQ.gameObject.GetComponent<TextureArrayAnimation>().Play();
            // A full gauge raises the slot 185 units. A fraction of 0.25 moves it up 46.25 units
            // over 0.5 seconds.
            Vector3 target = slotLQPos + new Vector3(0, 185 * amount, 0);
            TweenPosition.Begin(slotLQ.gameObject, 0.5f, target);
        }
        void StopTimePointRefresh()
        {
            int columns = 6;
            Vector2 gridCel = new Vector2(25, 25);
            Vector2 cel = new Vector2(20, 20);
            int nowCount = playerData.stopTimeCount;
            int maxCount = playerData.stopTimeMax;
            // Points are created only for indices not yet in the dictionary, so repeated refreshes
            // reuse existing objects.
            if (stopTimePointDic.Count < maxCount)
            {
                for (int i = stopTimePointDic.Count; i < maxCount; i++)
                {
                    // Indices 0 to 5 go to the right grid and any later ones to the left grid.
                    // Both grids lay out six cells per line at 25-unit spacing.
                    UIGrid grid = i < columns ? stopTimePointGridRight : stopTimePointGridLeft;
                    GameObject clone = Instantiate(stopTimePointPrefab);
                    clone.name = i.ToString();
                    clone.SetActive(true);
                    clone.transform.SetParent(grid.transform);
                    clone.transform.localScale = Vector3.one;
                    stopTimePointDic.Add(i, clone);
                }
                stopTimePointGridLeft.maxPerLine = columns;
                stopTimePointGridLeft.cellWidth = gridCel.x;
                stopTimePointGridLeft.cellHeight = gridCel.y;
                stopTimePointGridLeft.Reposition();

                stopTimePointGridRight.maxPerLine = columns;
                stopTimePointGridRight.cellWidth = gridCel.x;
                stopTimePointGridRight.cellHeight = gridCel.y;
                stopTimePointGridRight.Reposition();
            }
            for (int i = 0; i < maxCount; i++)
            {
                UISprite point = stopTimePointDic[i].GetComponent<UISprite>();
                point.width = (int)cel.x;
                point.height = (int)cel.y;

                UISprite pointSprite = FTHelper.FindChildNodeComponent<UISprite>(stopTimePointDic[i], "point");
                pointSprite.width = (int)cel.x;
                pointSprite.height = (int)cel.y;

                // Points below stopTimeCount are shown filled; for example, a count of 2 shows
                // indices 0 and 1. A point that switches on also plays uiGame's scale animation.
                bool active = i < nowCount ? true : false;
                if (active && !pointSprite.gameObject.activeSelf)
                    StartCoroutine(uiGame.ScaleUI(pointSprite.transform));
                pointSprite.gameObject.SetActive(active);
            }
        }
        /// <summary>
        /// Lerps the slider toward the target over 0.1 seconds. It then snaps to the exact value,
        /// because the fraction on the last frame stays below 1.
        /// </summary>
        IEnumerator SliderCange(float targetAmount)
        {
            float timeCount = 0;
            float timeMax = 0.1f;
            float startAmount = slider.value;
            if (startAmount == targetAmount)
                yield break;

            while (timeCount < timeMax)
            {
                slider.value = Mathf.Lerp(startAmount, targetAmount, timeCount / timeMax);
                yield return null;
                timeCount += Time.deltaTime;
            }
            slider.value = targetAmount;
        }
        /// <summary>
        /// Animator value 1 marks a full gauge, 2 is set when a stop starts, and 0 is the resting
        /// state.
        /// </summary>
        public void TimeStopMax()
        {
            if (!FTConfig.MobileMode)
                animatorKe.SetInteger("EMotion", 1);
        }
        /// <summary>
        /// Hides the refit and state panels, switches the platform-specific UI, pauses background
        /// music and silences effects, then starts the stop coroutine. The looping stop sound is
        /// created on first use and replayed on later stops.
        /// </summary>
        public void TimeStopStart(bool forceOpen)
        {
            Debug.Log("-----------------时停开始");
            uiGame.RefitPanel.gameObject.SetActive(false);
            uiGame.StatePanel.gameObject.SetActive(false);
            if (FTConfig.MobileMode)
                uiGame.uiEtc.DisplayStopTime(true);
            else
            {
                animatorKe.SetInteger("EMotion", 2);
                uiGame.uiItem.Display(false);
                uiGame.uiSkill.gameObject.SetActive(true);
                Game.Get().SendNotification("UI_MINIMAP_DISPLAY", false);
            }
            uiGame.uiInfo.DisplayMissionNoAnima(false);
            uiGame.uiRole.RefreshToriState(EToriState.时停, false);
            SingletonNewFirst<AudioSystem>.Get().PauseAllBgm();
            SingletonNewFirst<AudioSystem>.Get().SilenceAllEffect(true);
            if (stopTimeSound == null)
            {
                stopTimeSound = SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioEventId.时停可看时间开始_内, 1f, true, EAudioType.音效, -1f);
                stopTimeSound.gameObject.name = "时停过程音效";
            }
            else
                stopTimeSound.Play();
            StartCoroutine(IETimeStopStart(forceOpen));
        }
        IEnumerator IETimeStopStart(bool forceOpen)
        {
            // The camera lock is held while the camera switches and the illustration plays, and is
            // released before the countdown.
            FTConfig.cameraTimeStopLock = true;
            // forceOpen skips the cost, the illustration and the stop-time skill, and further down
            // it also skips the countdown.
            if (!forceOpen)
            {
                //动画开始
                illustrationAnimation.Play();
                //稍微减少一点快照
                if (playerData.keCount >= keMax)
                    playerData.keCount = 0;
                else
                    playerData.stopTimeCount--;
                StopTimePointRefresh();
                //啊狸开始待机
                ShiLing shiLing = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                shiLing.StartIdle(EDirection.None);
                //时停技开始
                shiLing.ReleaseAttack(ERoleState.时停技, new object[] { shiLing.CharacterId });
            }
            //摄像机和地图停止
            GameFacade.GetCameraMgr().OpenTimeStop();
            yield return new WaitForSeconds(0.1f);
            //打开高亮
            foreach (Player player in SingletonMonoBehaviour<PlayerService>.Instance.GetAllPlayer())
            {
                player.HightLightLayer("Effect");
                player.roleAnima2D.DefaultShader();
                if (player is FuYe)
                {
                    FuYe fuYe = (FuYe)player;
                    fuYe.FuYeKnife.HightLightLayer("Effect");
                    fuYe.FuYeKnife.roleAnima2D.DefaultShader();
                }
            }
            // One material replaces the shaders of all enemies and map sprites for the duration of
            // the stop.
            Material mat = new Material(Shader.Find("Sprites/Default0"));
            foreach (Enemy enemy in SingletonMonoBehaviour<EnemyService>.Instance.enemyList)
            {
                enemy.roleAnima2D.SetShader(mat);
                enemy.HightLightLayer("Effect");
            }
            GameFacade.GetMapMgr().mapComponent.EnableAnimation(false);
            replaceShaderlistmap = new Dictionary<SpriteRenderer, object[]>();
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("Map"))
            {
                foreach (var item in go.GetComponentsInChildren<SpriteRenderer>())
                {
                    // A renderer found under several Map-tagged objects is recorded once. This
                    // keeps its saved original from being overwritten by the replacement material.
                    if (!replaceShaderlistmap.ContainsKey(item))
                    {
                        replaceShaderlistmap.Add(item, new object[] { item.material, item.gameObject.layer });
                        item.material = mat;
                        item.gameObject.layer = LayerMask.NameToLayer("Effect");
                    }
                }
            }
            DisplayHit(true);
            // Waits for the illustration to finish before releasing the camera lock and starting
            // the countdown.
            while (illustrationAnimation.isPlay)
            {
                yield return null;
            }
            FTConfig.cameraTimeStopLock = false;
            if (!forceOpen)
            {
                float maxStopTimeSecond = SingletonMonoBehaviour<TableService>.Instance.GetStopTimeSecond();
                float leftTime = maxStopTimeSecond;
                string showSecond = "";
                // Runs for GetStopTimeSecond seconds, or until stopTimeFlag is cleared elsewhere.
                // The mask receives the elapsed time plus 1. The info text is sent only when its
                // one-decimal form changes; for example, leftTime 5.0 and 4.98 both read "5.0", so
                // only the first is sent.
                while (FTConfig.stopTimeFlag && leftTime >= 0)
                {
                    uiGame.MaskMgr(true, EMaskTyple.倒计时, maxStopTimeSecond - leftTime + 1);
                    string tempShowSecond = leftTime.ToString("F1");
                    if (!string.Equals(showSecond, tempShowSecond))
                    {
                        showSecond = tempShowSecond;
                        Game.Get().SendNotification("CV_GAME_INFO", new TextInfo(showSecond, (int)ETextType.正常));
                    }
                    yield return null;
                    leftTime -= Time.deltaTime;
                }
                uiGame.uiInfo.HideInfoCenter();
                // Asks PlayerService to end the stop once the countdown runs out or the flag has
                // been cleared.
                SingletonMonoBehaviour<PlayerService>.Instance.StopTime(false, forceOpen);
            }
        }
        public void TimeStopEnd(bool forceOpen)
        {
            StartCoroutine(IETimeStopEnd(forceOpen));
        }
        /// <summary>
        /// Undoes IETimeStopStart in this order: hit counter and mask, then highlight layers and
        /// shaders, then map materials, layers and animation, then the camera. After a 0.1-second
        /// wait it restores audio and panels, clears stopTimeFlag and starts the stop-time skill
        /// cooldown.
        /// </summary>
        IEnumerator IETimeStopEnd(bool forceOpen)
        {
            DisplayHit(false);
            uiGame.MaskMgr(false, EMaskTyple.倒计时, 0f);
            //关闭高亮
            foreach (Player player in SingletonMonoBehaviour<PlayerService>.Instance.GetAllPlayer())
            {
                player.RecoverLayer();
                player.roleAnima2D.UpdateShader();
                if (player is FuYe)
                {
                    FuYe fuYe = (FuYe)player;
                    fuYe.FuYeKnife.RecoverLayer();
                    fuYe.FuYeKnife.roleAnima2D.UpdateShader();
                }
            }
            foreach (Enemy enemy in SingletonMonoBehaviour<EnemyService>.Instance.enemyList)
            {
                enemy.roleAnima2D.RecoverShader();
                enemy.RecoverLayer();
            }
            // Renderers destroyed during the stop fail the Unity null check and are skipped. The
            // others get back their saved material and layer.
            foreach (var item in replaceShaderlistmap)
            {
                SpriteRenderer spriteRenderer = item.Key;
                if (spriteRenderer)
                {
                    spriteRenderer.material = (Material)item.Value[0];
                    spriteRenderer.gameObject.layer = (int)item.Value[1];
                }
            }
            replaceShaderlistmap.Clear();
            GameFacade.GetMapMgr().mapComponent.EnableAnimation(true);
            // The camera is locked again for the 0.1-second switch back, matching the start
            // sequence.
            FTConfig.cameraTimeStopLock = true;
            ShiLing shiLing = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
            if (!forceOpen)
            {
                //啊狸时停技结束朝向玩家
                shiLing.ReleaseAttack(ERoleState.时停技, new object[] { SingletonMonoBehaviour<PlayerService>.Instance.Hero.CharacterId });
            }
            GameFacade.GetCameraMgr().CloseTimeStop();

            yield return new WaitForSeconds(0.1f);

            FTConfig.cameraTimeStopLock = false;
            SingletonMonoBehaviour<PlayerService>.Instance.StopTimeRole(false);
            stopTimeSound.Stop();
            SingletonNewFirst<AudioSystem>.Get().ResumeAllBgm();
            SingletonNewFirst<AudioSystem>.Get().SilenceAllEffect(false);
            uiGame.RefitPanel.gameObject.SetActive(true);
            uiGame.StatePanel.gameObject.SetActive(true);
            if (FTConfig.MobileMode)
                uiGame.uiEtc.DisplayStopTime(false);
            else
            {
                animatorKe.SetInteger("EMotion", 0);
                slotLQ.transform.localPosition = slotLQPos;
                uiGame.uiItem.Display(true);
                uiGame.uiSkill.gameObject.SetActive(false);
                Game.Get().SendNotification("UI_MINIMAP_DISPLAY", true);
            }
            uiGame.uiInfo.DisplayMissionNoAnima(true);
            FTConfig.stopTimeFlag = false;
            shiLing.SetAttackCD(ERoleState.时停技冷却);
            Debug.Log("-----------------时停结束");
        }
        /// <summary>
        /// Adjusts hitCount, then destroys every child under hitNum except the one named Hit. It
        /// redraws the digits, or hides the counter when the count is zero or below.
        /// </summary>
        public void TimeStopHitAddOrReduce(bool add)
        {
            if (add)
                hitCount++;
            else
                hitCount--;
            for (int i = 0; i < hitNum.childCount; i++)
            {
                if (hitNum.GetChild(i).gameObject.name != "Hit")
                    Destroy(hitNum.GetChild(i).gameObject);
            }
            if (hitCount <= 0)
            {
                DisplayHit(false);
                return;
            }
            HitNumberChange();
        }
        public void DisplayHit(bool flag)
        {
            if (flag)
            {
                // Showing the counter resets it to zero, so each stop counts hits from scratch.
                hitCount = 0;
                HitNumberChange();
            }
            hitNum.gameObject.SetActive(flag);
        }
        /// <summary>
        /// Creates one sprite per decimal digit, each named after its digit and placed 70 units
        /// apart. hitText goes after the last digit; for example, 12 places digits at 0 and 70 and
        /// the text at 246. This method does not remove earlier digit sprites.
        /// </summary>
        public void HitNumberChange()
        {
            string hitString = hitCount.ToString();
            for (int i = 0; i < hitString.Length; i++)
            {
                int num = int.Parse(hitString[i].ToString());
                GameObject item = Instantiate(hitNumTemplate);
                item.SetActive(true);
                item.transform.SetParent(hitNum);
                item.GetComponent<UISprite>().spriteName = num.ToString();
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(70 * i, 0, 0);
            }
            hitText.transform.localPosition = new Vector3(70 * (hitString.Length - 1) + 176, 0, 0);
        }



        /// <summary>
        /// 刻收集
        /// </summary>
        public void KeCollect(object[] data)
        {
            // Collection does nothing until time stop is enabled in OpenData.
            if (!sceneProxy.OpenData.openTimeStop)
                return;
            SVector3 startPos = (SVector3)data[0];
            float keTotal = (float)data[1];
            StartCoroutine(KeGet(startPos, keTotal));

            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioEventId.收集快照_时停结束恢复, 1f, false);
        }
        /// <summary>
        /// 刻获得
        /// </summary>
        IEnumerator KeGet(SVector3 startPos, float keTotal)
        {
            // Splits the amount across five particle flights started 0.05 seconds apart. The full
            // amount is added once after the loop, about 0.25 seconds in, without waiting for the
            // flights to land.
            int cycleCount = 5;
            //循环
            for (int i = 0; i < cycleCount; i++)
            {
                StartCoroutine(KeMove(startPos, keTotal / cycleCount));
                yield return new WaitForSeconds(0.05f);
            }
            AddKe(keTotal);
        }
        /// <summary>
        /// 刻移动
        /// </summary>
        IEnumerator KeMove(SVector3 startPos, float ke)
        {
            //获取资源
            GameObject keGo = SingletonMonoBehaviour<GoCacheService>.Instance.Ke;
            keGo.transform.localScale = Vector3.one * 0.8f;
            var main = keGo.GetComponent<ParticleSystem>().main;
            // The particle count is this flight's share divided by GetKeHpRate, with a minimum of
            // 1. For example, 10 ke at a rate of 4 gives 2 particles.
            int maxParticles = Mathf.FloorToInt(ke / SingletonMonoBehaviour<TableService>.Instance.GetKeHpRate());
            main.maxParticles = maxParticles <= 0 ? 1 : maxParticles;
            keGo.SetActive(true);
            Vector3 endPos = FTConfig.MobileMode ? sliderParent.position : slotParent.position;
            endPos += new Vector3(0, 0.1f, 0);
            //移动
            Vector3 middlePos = new Vector3(endPos.x, startPos.y * 1.5f, 0);
            Vector3[] linePoints = FTGraphic.GetBeizerList(startPos.V3, middlePos, endPos, 50);
            for (int pathIndex = 0; linePoints.Length > 0 && pathIndex < linePoints.Length - 1; pathIndex++)
            {
                if (keGo.gameObject != null)
                {
                    // Lerp with t of 1 returns the next point, so the object steps one sample per
                    // physics step.
                    keGo.transform.position = Vector3.Lerp(linePoints[pathIndex], linePoints[pathIndex + 1], 1);
                    yield return new WaitForFixedUpdate();
                }
            }
            if (keGo != null)
                keGo.SetActive(false);
        }
        /// <summary>
        /// 快照增加
        /// </summary>
        public void AddKe(float ke)
        {
            SingletonMonoBehaviour<LogOutService>.Instance.LogInfo("获得刻" + ke, LogType.Log);
            bool isPointMax = playerData.stopTimeCount >= playerData.stopTimeMax;
            //都达到值上限，直接返回。
            if (playerData.keCount >= keMax && isPointMax)
            {
                return;
            }
            playerData.keCount += ke;
            bool keRefreshFlag = false;
            bool releasePassiveFlag = false;
            while (playerData.keCount >= keMax)
            {
                if (playerData.stopTimeCount >= playerData.stopTimeMax)
                {
                    playerData.keCount = keMax;
                    releasePassiveFlag = true;
                    break;
                }
                playerData.keCount -= keMax;
                playerData.stopTimeCount++;
                keRefreshFlag = true;
            }
            if (keRefreshFlag)
                StopTimePointRefresh();
            // The full animator state is set only when keCount stayed at keMax, which happens only
            // when the points were already full.
            if (playerData.keCount >= keMax)
                TimeStopMax();
            else
                animatorKe.SetInteger("EMotion", 0);
            KeRefresh();
            // The charge passive fires only when the gauge was clamped and the current map type is
            // 副本.
            if (releasePassiveFlag && MapMgr.currentMapType == EMapType.副本)
            {
                ShiLing shiLing = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                if (shiLing != null)
                    shiLing.ReleasePassive(ERoleState.时停充能);
            }
        }
    }
}
