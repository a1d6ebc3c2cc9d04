/*
 * Runs a timed shooting mini-game between the player's hero and a role found on the map by id 127,
 * played on the baZi targets from the map manager. Init fills the name labels, places the zhunXing
 * cursor and registers each target for picking. Update then drives each frame: cursor movement,
 * the press-then-release firing cycle with its cooldown, the interact key that starts ReadyIE's
 * countdown, the 20-second round clock with periodic AIShoot calls, and finally a one-time result
 * tip. Both Shoot and AIShoot pass hit targets to ShootIE, which disables a target's
 * PolygonCollider2D and later re-enables it, so that enabled flag is the shared record of which
 * targets can be scored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace LORVETRO
{
    public class UIShootingGame : UIBase
    {
        public float speed = 0.2f;
        public float sensitivity = 0.5f;
        GameObject zhunXing;
        Animator zhunXingAnimator;
        /// <summary>
        /// Cooldown after each player shot, copied into nowCD on release.
        /// </summary>
        float CD = 0.5f;
        /// <summary>
        /// Round length in seconds; it only counts down once ready is set, and the round ends when
        /// it is no longer above zero.
        /// </summary>
        float time = 20;
        /// <summary>
        /// Countdown start shown by ReadyIE; it is decremented in place and not restored.
        /// </summary>
        int readyTime = 3; 
        /// <summary>
        /// Points per target: scoreHit for a target whose parent is named "蓝靶子", scoreCrit for any
        /// other target.
        /// </summary>
        int scoreHit = 1;
        int scoreCrit = 3;
        /// <summary>
        /// Radius of the circle cast around zhunXing that Shoot uses to find targets.
        /// </summary>
        float range = 0.1f;

#region Params
        public GameObject startTip;
        public UILabel[] roleName;
        public UILabel[] scoreText;
        public UILabel countdownLabel;
        public GameObject startGameGos;
        public UILabel readyTimeLabel;
        /// <summary>
        /// Each target needs a PolygonCollider2D and an Animator, and its parent's name puts it in
        /// the blue or red group.
        /// </summary>
        List<GameObject> baZi;
        float nowCD;
        bool maskOpen;
        /// <summary>
        /// True between the fire press and its release; the shot itself is taken only on release.
        /// </summary>
        bool shooting;
        float aiShootingCD;
        RoleCharacter sidRole;
        RoleCharacter vanessaRole;
        bool startGame;
        /// <summary>
        /// readying is true while ReadyIE counts down and blocks firing; ready is set after "Go!"
        /// and starts the round clock.
        /// </summary>
        bool ready;
        bool readying;
        bool gameOver;
        /// <summary>
        /// Makes the game-over branch of Update run only once even though gameOver stays true.
        /// </summary>
        bool hasShowGameOver;
        int scoreSid;
        int scoreVanessa;
        /// <summary>
        /// Indices into roleName and scoreText for each side.
        /// </summary>
        int indexSid = 0;
        int indexVanessa = 1;
        List<UIInteractive> allInteractive = new List<UIInteractive>();
#endregion

         public override void Init(params object[] data)
        {
            base.Init();

            // For Japanese, both name labels and the countdown are moved 130 units right.
            if (SaveService.Language == ELanguageName.日语)
            {
                var v3 = new Vector3(130, 0, 0);
                roleName[0].transform.parent.transform.localPosition += v3;
                roleName[1].transform.parent.transform.localPosition += v3;
                countdownLabel.transform.parent.transform.localPosition += v3;
            }

            // Table id 1 names the player's side and id 127 the other side; id 127 also finds
            // vanessaRole on the map below.
            var sid = TableService.GetCharacterTable(1);
            roleName[indexSid].text = FTHelper.BoldText(LocalizationService.GetCharacterName(sid));
            var vanessa = TableService.GetCharacterTable(127);
            roleName[indexVanessa].text = FTHelper.BoldText(LocalizationService.GetCharacterName(vanessa));

            // The cursor starts at the origin on the map's Z plane; its Animator's "state" integer
            // shows idle (0), release (2) or aiming (3).
            zhunXing = GoCacheService.Instance.AimJuJi;
            zhunXing.transform.position = new Vector3(0, 0, FTConfig.mapZ);
            zhunXing.SetActive(true);
            zhunXingAnimator = zhunXing.GetComponent<Animator>();

            //开始游戏按键
            var NeedTransform = FTHelper.FindChildNodeComponent<AdapterTip>(this.gameObject, "开始游戏");
            NeedTransform.Init($"{_UIName}Start", 50, 25);

            var mapMgr = GameFacade.GetMapMgr();
            baZi = mapMgr.FoundBaZi();

            sidRole = PlayerService.Instance.Hero;
            vanessaRole = mapMgr.FoundRole(127);

            sceneProxy.CheckAndOpenGuide(EGameGuide.狙击);
            
            //批量交互目标初始化
            foreach (var go in baZi)
            {
                // Registering each target's UIInteractive lets PickOn snap the cursor to it during
                // keyboard or controller navigation.
                var uiInteractive = go.GetComponentInChildren<UIInteractive>();
                RegisterHandlePick(uiInteractive);
                allInteractive.Add(uiInteractive);
            }
            InteractiveUIInit(allInteractive, true);
        }

        void Update()
        {
            // With debug allowed, holding LeftShift and A ends the game at once as a player win.
            if(FTConfig.setupConfig.allowDebug && Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.A))
            {
                scoreSid = 999;
                scoreVanessa = 0;
                gameOver = true;
            }
            if (! gameOver)
            {
                // On mobile the cursor follows any active touch; otherwise navigation input runs
                // and the cursor follows the mouse only while mouse input is active.
                if (FTConfig.MobileMode)
                {
                    if (Input.touchCount > 0)
                    {
                        zhunXing.transform.position = FTConfig.GetTouchWordPos();
                    }
                }
                else
                {
                    InputKey();
                    if (FTConfig.kbMouseActive)
                    {
                        zhunXing.transform.position = FTConfig.GetMouseWordPos();
                    }
                }

                if (nowCD <= 0)
                {
                    if (!readying)
                    {
                        // Firing is a two-step cycle: a press arms the shot and a later release
                        // fires it, with no shot allowed during the cooldown or the ready
                        // countdown.
                        if(InputService.CheckRtDown() && !shooting)
                        {
                            zhunXingAnimator.SetInteger("state", 3);
                            shooting = true;
                        }
                        
                        if(shooting && InputService.CheckRtUp())
                        {
                            nowCD = CD;
                            zhunXingAnimator.SetInteger("state", 2);
                            shooting = false;

                            // GunTarget.hitRange serves as the crit flag; it picks the impact
                            // effect and decides whether Shoot may score a non-blue target.
                            var CRIT = zhunXing.GetComponent<GunTarget>().hitRange;

                            ShootEffect(sidRole, CRIT, zhunXing.transform.position);
                            Shoot(indexSid, CRIT);
                        }
                    }
                }
                else
                {
                    // Cooldown drains by frame time; at 60 fps the 0.5 s CD lasts about 30 frames,
                    // then the cursor returns to state 0.
                    nowCD -= Time.deltaTime;
                    if (nowCD <= 0)
                    {
                        zhunXingAnimator.SetInteger("state", 0);
                    }
                }
                
                // The interact key starts the game only once: scores and labels reset, target
                // colliders are enabled and their animators set to EMotion 0, then the countdown
                // begins.
                if(InputService.GetKeyMapInputDown(EKeyMapFunction.交互) && ! startGame)
                {
                    startGame = true;
                    scoreSid = 0;
                    scoreVanessa = 0;
                    scoreText[0].text = FTHelper.BoldText(": " + scoreSid);
                    scoreText[1].text = FTHelper.BoldText(": " + scoreVanessa);
                    countdownLabel.text = FTHelper.BoldText(": 0");
                    
                    startGameGos.SetActive(true);
                    startTip.SetActive(false);
                    baZi.ForEach(i => i.GetComponent<PolygonCollider2D>().enabled = true);
                    baZi.ForEach(i => i.GetComponent<Animator>().SetInteger("EMotion", 0));

                    StartCoroutine(ReadyIE());
                }

                if (ready)
                {
                    if (time > 0)
                    {
                        time -= Time.deltaTime;
                        // The label shows the ceiling of the remaining time, so 19.2 s left
                        // displays 20.
                        countdownLabel.text = FTHelper.BoldText(": " + Mathf.Ceil(time));

                        // aiShootingCD starts at zero, so the AI fires on the first ready frame
                        // and then once every 2 to 3 seconds.
                        if (aiShootingCD > 0)
                        {
                            aiShootingCD -= Time.deltaTime;
                        }
                        else
                        {
                            AIShootingCDChange();
                            AIShoot();
                        }

                        // Below 5 seconds the countdown mask is opened once, guarded by maskOpen,
                        // and it is closed when time runs out.
                        if(time < 5 && ! maskOpen)
                        {
                            Stars.Game.Get().SendNotification("CV_UIMASK", new object[] { true, EMaskTyple.倒计时, 1f });
                            maskOpen = true;
                        }
                    }
                    else
                    {
                        Stars.Game.Get().SendNotification("CV_UIMASK", new object[] { false, EMaskTyple.倒计时, 0f });
                        countdownLabel.text = FTHelper.BoldText(": 0");
                        gameOver = true;
                    }
                }
            }
            else
            {
                if (! hasShowGameOver)
                {
                    hasShowGameOver = true;
                    // Stopping coroutines cancels any pending ShootIE restores and the ready
                    // countdown, and target animations are frozen at speed 0.
                    StopAllCoroutines();
                    baZi.ForEach(i => i.GetComponent<Animator>().speed = 0);

                    // A tie counts as a loss because the player must score strictly more.
                    var isWin = scoreSid > scoreVanessa;
                    // An existing result for this mini-game is overwritten instead of being added
                    // a second time.
                    if (!sceneProxy.MiniGameResult.ContainsKey(EMiniGameType.狙击)) sceneProxy.MiniGameResult.Add(EMiniGameType.狙击, isWin);
                    else sceneProxy.MiniGameResult[EMiniGameType.狙击] = isWin;
                    
                    EUIText splitName = isWin ? EUIText.UI小游戏结束赢 : EUIText.UI小游戏结束输;
                    
                    Stars.SingletonMonoBehaviour<UIService>.Instance.ShowGlobalTip(
                        LocalizationService.GetUIText(EUIText.战斗结果)
                        , LocalizationService.GetUIText(splitName), () =>
                        {
                            // Once the tip is confirmed, the map is restored from lastMapData, the
                            // track flow is checked after the restore completes, and this UI
                            // closes.
                            var mapMgr = GameFacade.GetMapMgr();
                            mapMgr.RestoreMap(mapMgr.lastMapData, () => {
                                GameFacade.GetTrackMgr().CheckFlow();
                            });
                            Close();
                        });
                }
            }
        }

        /// <summary>
        /// Casts a circle of radius range at the cursor against hitLayerMap and scans the hits for
        /// Enemy-tagged colliders. The scan stops at the first such target whose collider is
        /// disabled, or that is not blue while CRIT is false. Otherwise scoreSid rises by 1 for
        /// blue or 3 for other targets, and ShootIE shows the new total in
        /// scoreText[characterIndex].
        /// </summary>
        public void Shoot(int characterIndex, bool CRIT)
        {
            var all = Physics2D.CircleCastAll(zhunXing.transform.position, range, Vector2.zero, Mathf.Infinity, FTConfig.hitLayerMap);
            if (all != null)
            {
                for (int i = 0; i < all.Length; i++)
                {
                    if (all[i].collider.CompareTag("Enemy"))
                    {
                        var go = all[i].collider.gameObject;
                        if (! go.GetComponent<PolygonCollider2D>().enabled) return;

                        var isBlue = go.transform.parent.name == "蓝靶子";

                        if (!isBlue && !CRIT) return;

                        if (isBlue) scoreSid += scoreHit;
                        else scoreSid += scoreCrit;

                        StartCoroutine(ShootIE(all[i].collider.gameObject, characterIndex, scoreSid));

                    }
                }
            }

        }

        /// <summary>
        /// Sets the target to EMotion 1 and disables its collider so neither side can score it
        /// again, then updates the score label. After a random 4 to 8 s it sets EMotion 2 and
        /// re-enables the collider if the object still exists.
        /// </summary>
        IEnumerator ShootIE(GameObject go, int characterIndex, int getTargetScore)
        {
            go.GetComponent<Animator>().SetInteger("EMotion", 1);
            go.GetComponent<PolygonCollider2D>().enabled = false;
            scoreText[characterIndex].text = FTHelper.BoldText(": " + getTargetScore);

            float FreshTime = Random.Range(4.0f, 8.0f);
            yield return new WaitForSeconds(FreshTime);
            if (go != null)
            {
                go.GetComponent<Animator>().SetInteger("EMotion", 2);
                go.GetComponent<PolygonCollider2D>().enabled = true;
            }
        }

        /// <summary>
        /// Plays the shooter's motion and reuses the single cached muzzle effect, reparenting it
        /// under the shooter's model. Its Y scale takes directionX so it flips with facing:
        /// directionX of -1 gives a scale of (0.2, -0.2, 0.2). The impact effect placed at pos is
        /// the CRIT variant when attackCRIT is true.
        /// </summary>
        public void ShootEffect(RoleCharacter roleCharacter, bool attackCRIT, Vector3 pos)
        {
            //这里放枪的动作
            roleCharacter.PlayMotion(EMotion.ChangMianJiJi, 1);
            //放枪的特效
            var shootingEffect = GoCacheService.Instance.ShootingEffectJuJi;
            shootingEffect.transform.SetParent(roleCharacter.modelParent);
            shootingEffect.transform.localScale = new Vector3(1, roleCharacter.directionX, 1) * 0.2f;
            shootingEffect.SetActive(true);
            shootingEffect.GetComponent<Animator>().SetInteger("EMotion", (int)roleCharacter.currentDirection);
            ///打击到的目标身上的特效
            var shootingTargetEffect = attackCRIT ? GoCacheService.Instance.BeAttackByJuJiCRIT : GoCacheService.Instance.BeAttackByJuJi;
            shootingTargetEffect.transform.position = pos;
            shootingTargetEffect.SetActive(true);
        }


        public void AIShoot()
        {
            //左右两个队，随机选择一个队伍选取一名成员打击，获得分数

            List<GameObject> blue = new List<GameObject>();
            List<GameObject> red = new List<GameObject>();

            // Only targets whose colliders are enabled can be chosen, so targets already hit by
            // either side and still waiting in ShootIE are skipped.
            for (int i = 0; i < baZi.Count; i++)
            {
                if (baZi[i].GetComponent<PolygonCollider2D>().enabled)
                {
                    if(baZi[i].transform.parent.name == "蓝靶子")
                    {
                        blue.Add(baZi[i].gameObject);
                    }
                    else
                    {
                        red.Add(baZi[i].gameObject);
                    }
                }
            }

            // With no target available the AI skips this turn, and its next delay has already been
            // drawn.
            if(blue.Count == 0 && red.Count == 0)
            {
                return;
            }

            bool attackCRIT = false;
            // With both groups available, a crit on a red target is chosen when a roll from 0 to 1
            // is at most 0.67; with only red it always crits, and with only blue it never does.
            if (blue.Count > 0 && red.Count > 0)
            {
                attackCRIT = (Random.Range(0.0f, 1.0f) <= 0.67f) ? true : false;
            }
            else if(red.Count > 0)
            {
                attackCRIT = true;
            }

            int index;
            GameObject go;
            if (attackCRIT)
            {
                index = Random.Range(0, red.Count);
                go = red[index].gameObject;
            }
            else
            {
                index = Random.Range(0, blue.Count);
                go = blue[index].gameObject;
            }

            // The AI earns 3 for a red crit or 1 for blue, and its running total goes to the other
            // score label.
            int getTargetScore = attackCRIT ? scoreCrit : scoreHit;
            scoreVanessa += getTargetScore;

            StartCoroutine(ShootIE(go, indexVanessa, scoreVanessa));
            ShootEffect(vanessaRole, attackCRIT, go.transform.position);
        }

        void AIShootingCDChange()
        {
            // The next AI shot delay is drawn from 2 to 3 seconds.
            aiShootingCD = Random.Range(2.0f, 3.0f);
        }

        /// <summary>
        /// Shows 3, 2 and 1 a second apart, then "Go!" for another second, so the round clock
        /// starts about four seconds after the start key and firing stays blocked until then.
        /// </summary>
        IEnumerator ReadyIE()
        {
            readying = true;
            while(readyTime > 0)
            {
                readyTimeLabel.text = FTHelper.BoldText(readyTime.ToString());
                yield return new WaitForSeconds(1f);
                readyTime--;
            }
            
            readyTimeLabel.text = FTHelper.BoldText("Go!");
            yield return new WaitForSeconds(1f);
            
            ready = true;
            readyTimeLabel.gameObject.SetActive(false);
            readying = false;
        }

        public override void PickOn(GameObject obj)
        {
            // Picking a registered target moves the cursor onto it, letting navigation input aim
            // without a mouse.
            zhunXing.transform.position = obj.transform.position;
        }
    }
}
