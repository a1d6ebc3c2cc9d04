/*
 * Tracks the player-side characters of a scene (Hero, ShiLing, an optional Teammate and a list of
 * separations) and routes input, targeting, time stop and scene exit to them. Most group queries
 * go through GetAllPlayer, which builds a fresh list from the three fields plus separationList. As
 * a result, nearest, lowest-HP, random and time-stop operations all see the same set. Weapon
 * methods check that Hero is present, that FTConfig.IsPlayerControllable is set and that the hero
 * can attack and move, and only then change its sequent state or call into its state handler.
 * StopTime toggles FTConfig.stopTimeFlag and freezes enemies, props and players together. Awake
 * caches sceneProxy and keMax, which StopTime reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Stars;
using System;

namespace LORVETRO
{
    public class PlayerService : SingletonMonoBehaviour<PlayerService>
    {
        /// <summary>
        /// Cached in Awake from the game's proxy registry; StopTime reads player data and unlock
        /// flags from it.
        /// </summary>
        private SceneProxy sceneProxy;

        /// <summary>
        /// Extra Player instances, added through AddSeparation; GetAllPlayer appends them after the
        /// main characters, so they take part in nearest, lowest-HP, random and time-stop handling.
        /// </summary>
        public List<Player> separationList = new List<Player>();

        [HideInInspector]
        public Hero Hero;
        //实体：熙德
        [HideInInspector]
        public ShiLing ShiLing;
        [HideInInspector]
        public Player Teammate;

        [HideInInspector]
        public uint equip;
        //实际受控角色
        [HideInInspector]
        public RoleCharacter characterControlled;
        /// <summary>
        /// Read once from TableService in Awake; in StopTime a keCount at or above this lets time
        /// stop open even with no stopTimeCount left.
        /// </summary>
        private float keMax;//克格玛值上限

        /// <summary>
        /// Makes WeaponRefit play the empty-ammo murmur once per empty streak; it is set back to
        /// true when the refit weapon next starts or keeps aiming.
        /// </summary>
        private bool reloadMurmur = true;

        protected override void Awake()
        {
            base.Awake();
            // Looked up by string key and cast with as, so a proxy of another type leaves
            // sceneProxy null.
            sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            keMax = SingletonMonoBehaviour<TableService>.Instance.GetKeMax();
        }

        /// <summary>
        /// Clears the character references and separations but leaves characterControlled, equip
        /// and reloadMurmur as they were.
        /// </summary>
        public void Resetting()
        {
            Hero = null;
            ShiLing = null;
            Teammate = null;
            separationList.Clear();
        }

        /* 分身部分 START */
        public void AddSeparation(Player separation)
        {
            // The Contains check keeps each separation in the list at most once.
            if (!separationList.Contains(separation))
            {
                separationList.Add(separation);
            }
        }

        public void RemoveSeparation(Player separation)
        {
            if (separationList.Contains(separation))
            {
                separationList.Remove(separation);
            }
        }
        /* 分身部分 END */

        //获取Player和Tori的距离
        public float GetTwoRoleDistance()
        {
            // Returns 0 when either character is missing, which callers cannot tell apart from
            // both standing on the same point.
            if (Hero == null || ShiLing == null)
            {
                return 0.0f;
            }
            return Vector3.Distance(Hero.transform.position, ShiLing.transform.position);
        }

        //受控角色
        public Vector3? GetControllerPos()
        {
            if (characterControlled == null)
            {
                return null;
            }
            Vector3 pos = characterControlled.GetCenterPos();
            // Z is zeroed so the position lies on the 2D play plane whatever the character's
            // depth.
            pos.z = 0.0f;
            return pos;
        }

        //从Player到熙德方向的角度
        public Vector3 GetVector3SidToTori()
        {
            if (Hero == null || ShiLing == null)
            {
                return Vector3.zero;
            }
            // Angle of the line from the hero toward ShiLing, returned as a Z rotation usable as
            // Euler angles; Vector3.zero if either is missing.
            float angle = FTGraphic.LineToStartXAngle(Hero.transform.position, ShiLing.transform.position);
            return new Vector3(0.0f, 0.0f, angle);
        }

        //现在操控的英雄是
        public EPlayerId GetCurrentHeroId()
        {
            if (Hero != null)
            {
                return Hero.playerId;
            }
            return EPlayerId.None;
        }

        //按id获取PC
        public Player GetPlayer(EPlayerId playerId)
        {
            // Uses Unity's bool conversion, so destroyed objects count as absent; checks Hero,
            // then ShiLing, then Teammate, and never looks at separations.
            if (Hero && Hero.playerId == playerId)
            {
                return Hero;
            }
            if (ShiLing && ShiLing.playerId == playerId)
            {
                return ShiLing;
            }
            if (Teammate && Teammate.playerId == playerId)
            {
                return Teammate;
            }
            return null;
        }

        public List<Player> GetAllPlayer()
        {
            // A new list on each call, ordered Hero, ShiLing, Teammate, then separations, so
            // callers may change it freely.
            List<Player> players = new List<Player>();
            if (Hero != null)
            {
                players.Add(Hero);
            }
            if (ShiLing != null)
            {
                players.Add(ShiLing);
            }
            if (Teammate != null)
            {
                players.Add(Teammate);
            }
            players.AddRange(separationList);
            return players;
        }

        public Player GetNearestPlayer(Vector3 pos)
        {
            List<Player> players = GetAllPlayer();
            // Seeded with the first entry; the strict < keeps the earliest index on ties, so Hero
            // wins a tie. For example, distances 3, 2, 2 give index 1.
            float distance = Vector3.Distance(pos, players[0].transform.position);
            int index = 0;
            for (int i = 0; i < players.Count; i++)
            {
                float distance2 = Vector3.Distance(pos, players[i].transform.position);
                if (distance2 < distance)
                {
                    distance = distance2;
                    index = i;
                }
            }
            return players[index];
        }

        public Player GetLowerHpPlayer()
        {
            List<Player> players = GetAllPlayer();
            // Only attackable players count; int.MaxValue and index -1 make the result null when
            // none qualifies. For example, HP 50 (not attackable), 80, 40 returns the third
            // player.
            int minHP = int.MaxValue;
            int index = -1;
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].IsAttackable())
                {
                    int hp = players[i].info.attr.HP;
                    if (hp < minHP)
                    {
                        minHP = hp;
                        index = i;
                    }
                }
            }
            if (index < 0)
            {
                return null;
            }
            return players[index];
        }

        public Character GetRandomPlayer()
        {
            // The pool mixes all players with PropService's active dolls, so each doll is as
            // likely to be picked as each player; the int form of Random.Range excludes Count.
            List<Character> characters = new List<Character>();
            List<Player> players = GetAllPlayer();
            List<Doll> dolls = SingletonMonoBehaviour<PropService>.Instance.GetActiveDollList();
            characters.AddRange(players);
            characters.AddRange(dolls);
            int index = UnityEngine.Random.Range(0, characters.Count);
            return characters[index];
        }

        //切换Player输入控制
        public void SwitchPlayerControl(bool isShiLing)
        {
            // Nothing changes when ShiLing is missing, so control stays where it was.
            if (ShiLing == null)
            {
                return;
            }
            // Both lose input first so that only the new characterControlled regains it at the
            // end.
            Hero.allowControl = false;
            ShiLing.allowControl = false;
            if (isShiLing)
            {
                characterControlled = ShiLing;//操作熙德
                // A controlled ShiLing runs no AI; when the hero is controlled, ShiLing is given
                // the 跟随 AI state.
                ShiLing.SetAI(EAIState.None);
            }
            else
            {
                characterControlled = Hero;//操作主角
                ShiLing.SetAI(EAIState.跟随);
            }
            characterControlled.allowControl = true;
        }

        //增加玩家经验
        public void AddExp(int exp)
        {
            // The same exp goes to each of Hero and ShiLing that exists; Teammate and separations
            // get none.
            if (Hero)
            {
                Hero.UpdateLevel(exp);
            }
            if (ShiLing)
            {
                ShiLing.UpdateLevel(exp);
            }
        }

        //基础武器射击
        public void WeaponBasic(bool isDown)
        {
            if (Hero == null || !FTConfig.IsPlayerControllable)
            {
                return;
            }
            if (!Hero.IsAttackable() || !Hero.IsMovable())
                return;
            // Melee starts 攻击1 only if no attack is running and its cooldown is at or below 0, and
            // it never falls through to shooting.
            if (Hero.info.weaponId == (uint)EWeaponId.Melee)
            {
                if (!Hero.IsAttacking() && Hero.GetAttack(ERoleState.攻击1).nowCooldownDuration <= 0)
                {
                    Hero.SetSequentState(ERoleState.攻击1);
                }
                return;
            }
            if (Hero.weaponInfoBasic.bulletCount <= 0)
            {
                return;
            }
            // Mobile mode starts a coroutine that keeps firing while ammo lasts; otherwise each
            // call fires once.
            if (FTConfig.MobileMode)
            {
                StartCoroutine(IEShooting());
            }
            else
            {
                Shooting();
            }
        }

        /* 移动平台射击接口,1s射击7次 */
        private IEnumerator IEShooting()
        {
            // Fires every 0.13 s, about 7.7 shots per second, until the basic weapon's bulletCount
            // reaches 0.
            while (Hero.weaponInfoBasic.bulletCount > 0)
            {
                Shooting();
                yield return new WaitForSeconds(0.13f);
            }
        }

        private void Shooting()
        {
            // Already in 射击: a handler whose exact type is SidStateNailGun fires directly, and
            // subclasses do not match. Otherwise the hero enters 射击 with its weapon id cast to
            // EItemId.
            ERoleState state = Hero.sequentState;
            if (state == ERoleState.射击)
            {
                Type type = Hero.sequentStateHandler.GetType();
                if (type == typeof(SidStateNailGun))
                {
                    (Hero.sequentStateHandler as SidStateNailGun).DirectShooting(false);
                }
            }
            else
            {
                Hero.SetSequentState(ERoleState.射击, new object[] { (EItemId)Hero.info.weaponId });
            }
        }

        //武器改装
        public void WeaponRefit()
        {
            if (Hero == null || !FTConfig.IsPlayerControllable)
            {
                return;
            }
            if (!Hero.IsAttackable() || !Hero.IsMovable())
                return;
            WeaponInfo info = Hero.weaponInfoRefit;
            if (info == null)
            {
                return;
            }
            // Set when the hero was not free to start aiming; only then does an already running 射击
            // handler get AimTarget.
            bool isSetWeapon = false;
            EItemId itemId = (EItemId)info.weaponItemId;
            //改装盾牌
            if (itemId == EItemId.盾牌改装 || itemId == EItemId.跳弹枪 || itemId == EItemId.指向枪)
            {
                // Empty refit weapon: murmur 13 plays on the first press, and later presses return
                // silently until reloadMurmur is set again.
                if (info.bulletCount <= 0)
                {
                    if (reloadMurmur)
                    {
                        reloadMurmur = false;
                        GameFacade.GetDialogueMgr().PlayMurmurFixed(13);
                    }
                    return;
                }
                //瞄准
                if (Hero.IsFree())
                {
                    // A free hero enters 射击 with the refit item id, which also re-arms the
                    // empty-ammo murmur.
                    reloadMurmur = true;
                    Hero.SetSequentState(ERoleState.射击, new object[] { itemId });
                }
                else
                {
                    isSetWeapon = true;
                }

                //切换武器时候的特异操作
                if (isSetWeapon && Hero.sequentState == ERoleState.射击)
                {
                    reloadMurmur = true;
                    // IsAssignableFrom accepts SidStateAim and its subclasses, unlike the exact
                    // type match in Shooting.
                    if (typeof(SidStateAim).IsAssignableFrom(Hero.sequentStateHandler.GetType()))
                    {
                        (Hero.sequentStateHandler as SidStateAim).AimTarget();
                    }
                }
            }
        }

        //上滑武器改装
        public void WeaponRefitUp()
        {
            if (Hero == null || !FTConfig.IsPlayerControllable)
            {
                return;
            }
            if (!Hero.IsAttackable() || !Hero.IsMovable())
                return;
            WeaponInfo info = Hero.weaponInfoRefit;
            if (info == null)
            {
                return;
            }
            // Ignores bulletCount; acts only when a SidStateAim-derived 射击 handler is already
            // running, calling AimShooting on it.
            EItemId itemId = (EItemId)info.weaponItemId;
            //改装盾牌
            if (itemId == EItemId.盾牌改装 || itemId == EItemId.跳弹枪 || itemId == EItemId.指向枪)
            {
                //发射
                if (Hero.sequentState == ERoleState.射击)
                {
                    if (typeof(SidStateAim).IsAssignableFrom(Hero.sequentStateHandler.GetType()))
                    {
                        (Hero.sequentStateHandler as SidStateAim).AimShooting();
                    }
                }
            }
        }

        //下滑武器改装
        public void WeaponRefitDown()
        {
            if (Hero == null || !FTConfig.IsPlayerControllable)
            {
                return;
            }
            // Unlike the other refit inputs, this also refuses while the hero is attacking.
            if (!Hero.IsAttackable() || !Hero.IsMovable() || Hero.IsAttacking())
                return;
            WeaponInfo info = Hero.weaponInfoRefit;
            if (info == null)
            {
                return;
            }
            //改装守护之矢
            if (info.weaponItemId == (uint)EItemId.守护之矢)
            {
                // Casts the hero to Sid, and 守护之矢 starts only if Sid allows it.
                if (((Sid)Hero).AllowShouHuZhiShi())
                    Hero.SetSequentState(ERoleState.守护之矢);
            }
        }

        public void StopTime(bool IsTimeStop, bool forceOpen = false)
        {
            // A call matching the current flag returns at once, so opening twice or closing twice
            // does nothing.
            if (IsTimeStop == FTConfig.stopTimeFlag)
            {
                return;
            }
            if (IsTimeStop)
            {
                PlayerData playerData = sceneProxy.PlayerData;
                // forceOpen skips all of these gates: the unlock flag, controllability, hero
                // alive, ShiLing not leaving, available points, and ShiLing not in 倒地.
                if (!forceOpen)
                {
                    if (!sceneProxy.OpenData.openTimeStop)
                    {
                        return;
                    }
                    if (!FTConfig.IsPlayerControllable)
                    {
                        return;
                    }
                    if (Hero == null || Hero.isDead)
                    {
                        return;
                    }
                    if (ShiLing.isLeaving)
                    {
                        return;
                    }
                    // Needs either a stored stopTimeCount or a full keCount. With keMax 100,
                    // stopTimeCount 0 and keCount 99 it refuses, while keCount 100 allows it.
                    if (playerData.stopTimeCount <= 0 && playerData.keCount < keMax)
                    {
                        if (FTConfig.EnableTest)
                        {
                            SingletonMonoBehaviour<UIService>.Instance.ShowFloatText("没有时停点");
                        }
                        return;
                    }
                    if (ShiLing.sequentState == ERoleState.倒地)
                    {
                        GameFacade.GetDialogueMgr().PlayMurmurFixed(14);
                        return;
                    }
                }
                // Only after the gates pass is the flag set and the per-stop kill counter zeroed,
                // before enemies, props and players are frozen and CV_TIMESTOP_USE is sent.
                FTConfig.stopTimeFlag = IsTimeStop;
                FTConfig.enemyDeadCountOneTimeStop = 0;
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.StopTimeOpen, 1);
                StopTimeRole(true);
                Game.Get().SendNotification("CV_TIMESTOP_USE", forceOpen);
                // Unlocks the low-HP achievement when the hero's HP rate is at or below 0.3 and
                // the achievement is not yet open.
                if (!SaveService.SystemSave.CheckAchievementOpen((int)EAchievement.希德低血发动一次时停) && Hero.GetHpRate() <= 0.3f)
                {
                    SaveService.UpdateAchievement(EAchievement.希德低血发动一次时停);
                }
            }
            else
            {
                // Closing idles ShiLing and announces the end with the same forceOpen value.
                ShiLing.SetSequentState(ERoleState.闲置);
                Game.Get().SendNotification("CV_TIMESTOP_END", forceOpen);
                // This stop's kills are added to the scene total. More than 3 in one stop (at
                // least 4) and a total above 100 each unlock an achievement, and then the per-stop
                // counter is zeroed.
                if (FTConfig.enemyDeadCountOneTimeStop > 0)
                {
                    sceneProxy.OpenData.enemyDeadCountInTimeStop += FTConfig.enemyDeadCountOneTimeStop;
                    if (FTConfig.enemyDeadCountOneTimeStop > 3)
                    {
                        SaveService.UpdateAchievement(EAchievement.一次时停中击败3个敌人);
                    }
                    if (sceneProxy.OpenData.enemyDeadCountInTimeStop > 100)
                    {
                        SaveService.UpdateAchievement(EAchievement.时停中总共击败100个敌人);
                    }
                    FTConfig.enemyDeadCountOneTimeStop = 0;
                }
            }
        }

        //角色时停
        public void StopTimeRole(bool flag)
        {
            // Enemies, props, and then every player from GetAllPlayer receive the same flag.
            SingletonMonoBehaviour<EnemyService>.Instance.TimeStop(flag);
            SingletonMonoBehaviour<PropService>.Instance.TimeStop(flag);
            foreach (Player player in GetAllPlayer())
            {
                player.TimeStop(flag);
            }
        }

        public void ToriDefaultATKTarget(Enemy target = null)
        {
            // Does nothing without ShiLing, while woodenChild is set, or while it cannot attack;
            // it also does nothing when ShiLing already has a target.
            if (ShiLing == null || ShiLing.woodenChild || !ShiLing.IsAttackable())
            {
                return;
            }
            //默认选怪
            if (ShiLing.ATKTarget == null)
            {
                ShiLing.Log("寻找默认攻击目标", LogType.Log);

                // A passed target that IgnoreAttackTarget rejects is dropped, and the search below
                // runs instead.
                if (target != null && IgnoreAttackTarget(target))
                {
                    target = null;
                }

                if (target == null)
                {
                    List<DistanceEnemy> sortList = SingletonMonoBehaviour<EnemyService>.Instance.GetSortedDistanceEnemyList(Hero.transform.position);
                    // Sorted by distance from the hero; the first enemy that is not ignored and is
                    // either a boss or not in 守护之矢 wins. For example, a non-boss in 守护之矢 at 2 is
                    // skipped for a boss at 5.
                    foreach (var element in sortList)
                    {
                        Enemy enemy = element.enemy;
                        if (IgnoreAttackTarget(enemy))
                        {
                            continue;
                        }
                        if (FTHelper.IsBoss(enemy.CharacterId))
                        {
                            target = enemy;
                            break;
                        }
                        if (enemy.sequentState != ERoleState.守护之矢)
                        {
                            target = enemy;
                            break;
                        }
                    }
                }
                if (target)
                {
                    // The attack is started through a delayed coroutine rather than at once.
                    StartCoroutine(ToriStartAttack(target));
                }
            }
        }

        private bool IgnoreAttackTarget(Enemy enemy)
        {
            // Rejects 蛇 always, and 蝠鲼人形 while its MantaHuman isOnGround is false; all other
            // enemies are allowed.
            EEnemyId eEnemyId = (EEnemyId)enemy.CharacterId;
            if (eEnemyId == EEnemyId.蛇)
            {
                //不攻击蛇
                return true;
            }
            if (eEnemyId == EEnemyId.蝠鲼人形)
            {
                if (!((MantaHuman)enemy).isOnGround)
                {
                    //蝠鲼未上岸
                    return true;
                }
            }
            return false;
        }

        private IEnumerator ToriStartAttack(Enemy target)
        {
            //熙德攻击时间延迟玩家攻击怪物的时间
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.5f);
            // The wait goes through TimerService's time-stop-aware wait; CheckEnemyEffective runs
            // afterwards so that a target failing it is not assigned.
            if (SingletonMonoBehaviour<EnemyService>.Instance.CheckEnemyEffective(target))
            {
                ShiLing.SetAttackTarget(target);
            }
        }

        public void MouseMoveATKTarget()
        {
            // Mouse aiming works only in 射击 with a SidStateJuJi or SidStateDoll handler; other
            // states ignore it.
            if (Hero.sequentState == ERoleState.射击)
            {
                if (Hero.sequentStateHandler is SidStateJuJi)
                {
                    (Hero.sequentStateHandler as SidStateJuJi).AimMoveMouse();
                }
                else if (Hero.sequentStateHandler is SidStateDoll)
                {
                    (Hero.sequentStateHandler as SidStateDoll).AimMoveMouse();
                }
            }
        }

        public void RStickMoveATKTarget(float hr, float vr)
        {
            // Same dispatch as MouseMoveATKTarget, passing the right-stick axes hr and vr.
            if (Hero.sequentState == ERoleState.射击)
            {
                if (Hero.sequentStateHandler is SidStateJuJi)
                {
                    (Hero.sequentStateHandler as SidStateJuJi).AimStickMove(hr, vr);
                }
                else if (Hero.sequentStateHandler is SidStateDoll)
                {
                    (Hero.sequentStateHandler as SidStateDoll).AimStickMove(hr, vr);
                }
            }
        }

        public void RStickChangeATKTarget()
        {
            if (Hero.sequentState == ERoleState.射击)
            {
                // Stick target switching is only handled by SidStateJuJi.
                if (Hero.sequentStateHandler is SidStateJuJi)
                {
                    (Hero.sequentStateHandler as SidStateJuJi).AimChange();
                }
            }
        }

        public void MouseChangeATKTarget(Vector3 mousePos)
        {
            if (ShiLing == null)
            {
                return;
            }
            // Sets the depth used by ScreenToWorldPoint to FTConfig.mapZ, so the click maps onto
            // the map plane.
            mousePos.z = FTConfig.mapZ;
            Vector3 pos = Camera.main.ScreenToWorldPoint(mousePos);
            // Casts a 1.5-unit line straight down from the clicked point on the role hit layer, so
            // a click slightly above an enemy still selects it.
            RaycastHit2D[] raycastHit2Ds = Physics2D.LinecastAll(pos, pos + new Vector3(0.0f, -1.5f, 0.0f), FTConfig.hitLayerRole);
            if (raycastHit2Ds == null)
            {
                return;
            }
            List<RoleCharacter> characters = FTGraphic.GetColliderRole(raycastHit2Ds, new string[] { "Enemy", "EnemyBody" });
            // The first Enemy or EnemyBody role found becomes ShiLing's target; a click on none
            // clears the target.
            bool hit = false;
            foreach (var role in characters)
            {
                ShiLing.SetAttackTarget(role as Enemy);
                hit = true;
                break;
            }
            if (!hit)
            {
                ShiLing.SetAttackTarget(null);
            }
        }

        public void ToriClimbStair(Transform endTransform)
        {
            // Ignored while ShiLing is woodenChild or in 看守; otherwise ShiLing enters 导航 with 闲置
            // and the end position as arguments.
            if (ShiLing == null || ShiLing.woodenChild || ShiLing.sequentState == ERoleState.看守)
            {
                return;
            }
            Vector3 pos = endTransform.position;
            ShiLing.SetSequentState(ERoleState.导航, new object[] { ERoleState.闲置, pos });
        }

        //熙德害怕 
        public void ToriFear(bool isFear)
        {
            if (ShiLing == null)
            {
                return;
            }
            if (isFear)
            {
                // The state is only set when it would change, so repeated calls don't restart 害怕,
                // and ending fear idles ShiLing only if it is still in 害怕.
                if (ShiLing.sequentState != ERoleState.害怕)
                {
                    ShiLing.SetSequentState(ERoleState.害怕);
                }
            }
            else
            {
                if (ShiLing.sequentState == ERoleState.害怕)
                {
                    ShiLing.SetSequentState(ERoleState.闲置);
                }
            }
        }

        public void ToriNextATKTarget()
        {
            if (ShiLing == null)
            {
                return;
            }
            // Whatever GetNextToriATK returns, null included, replaces ShiLing's target.
            ShiLing.SetAttackTarget(SingletonMonoBehaviour<EnemyService>.Instance.GetNextToriATK());
        }

        //离开场景方法
        public bool HandleBackCity()
        {
            // If leaving is allowed, both characters rise, the fade starts at 1 s and the change
            // to 生活区 at 1.5 s, with a movie played from the change callback; otherwise a murmur
            // plays and false is returned.
            if (GameFacade.GetMapMgr().IsLeavable())
            {
                StartCoroutine(CharacterMoveUp(Hero));
                StartCoroutine(CharacterMoveUp(ShiLing));
                SingletonMonoBehaviour<TimerService>.Instance.RunDeday(1f, () =>
                {
                    SingletonMonoBehaviour<UIService>.Instance.ShowFade(MotionMask.淡入, false);
                });
                SingletonMonoBehaviour<TimerService>.Instance.RunDeday(1.5f, () =>
                {
                    GameFacade.GetMapMgr().ChangeMap(EGameMap.生活区, () =>
                    {
                        GameFacade.GetEventMgr().PlayMovie("穿洞绳主城");
                    }, true);
                });
                return true;
            }
            GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.房间里有怪物导致无法使用功能);
            return false;
        }

        private IEnumerator CharacterMoveUp(Character character)
        {
            // A null character is skipped, so a missing ShiLing does not stop the hero's sequence.
            if (character == null)
            {
                yield break;
            }
            RoleCharacter role = character.GetComponent<RoleCharacter>();
            GameObject go = character.gameObject;
            // woodenChild makes ShiLing's targeting and stair methods above return early;
            // disabling each CircleCollider2D stops the rising body from colliding.
            role.woodenChild = true;
            role.PlayMotion(EMotion.旋转逆时针, 0.5f);
            foreach (CircleCollider2D collider2D in go.GetComponents<CircleCollider2D>())
            {
                collider2D.enabled = false;
            }
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(1f);
            if (FTHelper.IsHero(role.CharacterId))
            {
                role.HeadWord(EHeadWord.叮, role.GetTipPos(), 0.2f);
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.ClashingMetal);
            }
            Transform yingzi = role.bottomShadow;
            Vector3 yingzipos = yingzi.position;
            // Over 100 fixedDeltaTime steps the object rises 0.2 units each, 20 in total, while
            // the shadow stays at its start position and shrinks linearly. Step 25 gives scale
            // 0.75 and step 100 gives 0; the loop ends early if the GameObject is destroyed.
            for (int i = 1; i <= 100; i++)
            {
                yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(Time.fixedDeltaTime);
                if (!go)
                {
                    break;
                }
                go.transform.Translate(Vector3.up * 0.2f);
                yingzi.position = yingzipos;
                float scale = 1.0f - i / 100.0f;
                yingzi.localScale = Vector3.one * scale;
            }
        }
    }
}
