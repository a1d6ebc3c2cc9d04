/*
 * A player-side doll prop is thrown onto a target point, lures nearby enemies, and explodes when
 * its live time runs out or its hit points are gone. Drop stores the skill and hero data, sizes
 * and shows a range marker, then starts IEDrop. IEDrop animates the fall, can deal landing damage,
 * waits one second and only then sets validFlag. Once validFlag is set, OnUpdate counts live time,
 * flashes in the last second and starts Explode once; ExplodeImmediately only jumps that counter
 * to the end. Explode finishes the range marker, damages through ExplodeHarm, and can leave a
 * lingering remnant before the doll deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    //娃娃
    public class Doll : PropCharacter
    {
        public int dollIndex; //娃娃SN
        public bool usable = true; //可以使用的
        /// <summary>
        /// Latches once the explosion coroutine has started, so OnUpdate never starts Explode
        /// twice; OnActive resets it.
        /// </summary>
        public bool explodeFlag;
        /// <summary>
        /// Counts seconds from the moment validFlag is set. It grows only while
        /// FTConfig.stopTimeFlag is false, and ExplodeImmediately sets it straight to liveTime.
        /// </summary>
        public float activeTimeCount = 0f; //进场时间记录
        /// <summary>
        /// Set once the doll is within one second of liveTime; while it is set, BeATK ignores every
        /// hit.
        /// </summary>
        private bool hasFlash; //发出闪烁
        private GameObject skillRangeGo; //技能区
        /// <summary>
        /// Computed in Drop as explodeRange times (1 + HitRangeRate). The range marker, the lure,
        /// the snowstorm and both damage passes all use this value.
        /// </summary>
        private float explodeRadius; //爆炸大小
        private Hero hero;
        private PlayerPhysics attackData; //技能数据
        private WeaponInfo weaponInfo; //重构武器数据
        private Equip strengthenEquip;
        /// <summary>
        /// Loaded from attackData.hp in Drop; each hit removes exactly 1.
        /// </summary>
        private int hp; //当前的HP
        /// <summary>
        /// Upper bound on how many enemies AttractEnemy retargets.
        /// </summary>
        private int attractCount = 3; //吸引数量
        private GameObject dropEffect; //跳落特效
        private AudioSource stayEffectSound; //在场特效
        private Vector3 targetPos = Vector3.zero; //跳落位置
        private AdapterTip adapterTip; //操作提示
        /// <summary>
        /// At most one of these two is set, and only when strengthenLine is 1 or 2. Explode uses
        /// them in preference to hiding skillRangeGo.
        /// </summary>
        private DollNeed dollANeed;
        private DollBNeed dollBNeed;

        //属性
        protected override void SetParam()
        {
            base.SetParam();

            hasShadow = true; //阴影
            roleTag = FTString.Tag_Player; //主角
            headPos = new Vector3(0, 0.85f, 0); //头顶位置
        }

        //初始化
        protected override void OnAwake()
        {
            base.OnAwake();

            adapterTip = FTHelper.FindChildNodeComponent<AdapterTip>(gameObject, "按键提示");
            adapterTip.Init("Doll", 25, 25);
        }

        //激活
        protected override void OnActive()
        {
            base.OnActive();

            activeTimeCount = 0f;
            usable = false;
            hasFlash = false;
            explodeFlag = false;
            adapterTip.gameObject.SetActive(false);

            //枚举判定取消
            validFlag = false;
            // Cleared so a reused doll does not call Boom on a range component left over from its
            // previous throw; Drop sets at most one of them again.
            dollANeed = null;
            dollBNeed = null;
        }

        //关闭
        protected override void OnDeactive()
        {
            base.OnDeactive();
            if (dropEffect != null)
            {
                dropEffect.SetActive(false);
            }
            if (stayEffectSound != null)
            {
                // The looping stay sound's object is destroyed here rather than just hidden.
                Destroy(stayEffectSound.gameObject);
            }
        }

        //刷新
        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Nothing below runs until IEDrop has landed the doll and finished its one-second
            // wait.
            if (!validFlag)
            {
                return;
            }
            if (!FTConfig.stopTimeFlag)
            {
                activeTimeCount += Time.deltaTime;
                // Flashes once, when the remaining time drops to 1 s or less; e.g. with liveTime 8
                // it flashes once activeTimeCount reaches 7.
                if (!hasFlash && liveTime - activeTimeCount <= 1f)
                {
                    hasFlash = true;
                    PlayMotion(EMotion.闪烁, 1f);
                }
            }
            // This check sits outside the time-stop branch, so ExplodeImmediately can trigger the
            // explosion even while time is stopped, as long as validFlag is set.
            if (!explodeFlag && activeTimeCount >= liveTime)
            {
                explodeFlag = true;
                StartCoroutine(Explode());
            }
        }

        //被攻击
        public override void BeATK(BeAttackParam beAttackParam)
        {
            // The doll can't be hurt during its final flash.
            if (hasFlash)
            {
                return;
            }
            // Damage is fixed at 1 per hit whatever the attack; with hp 3, the third hit explodes
            // the doll.
            int beHarm = 1;
            //特殊伤害效果
            beAttackParam.beHarm = beHarm;
            hp -= beHarm;
            Log("..失血.." + beHarm.ToString(), LogType.Log);
            GameFacade.GetDialogueMgr().ShowNumbers(beHarm, modelHead, EBloodColor.白色);
            if (hp <= 0)
            {
                // The explosion is deferred to OnUpdate, which runs it only once validFlag is set;
                // the hit reaction below is skipped.
                ExplodeImmediately();
                return;
            }
            //受击
            beAttackParam.beAttackedDirection = BeAttackedDirection.正面;
            beAttackParam.checkDead = false;
            EMotion[] motions = new EMotion[]
            {
                EMotion.正受击, EMotion.背受击
            };
            // Random.Range with int bounds excludes the upper bound, so index is 0 or 1 and picks
            // one of the two hit motions.
            int index = Random.Range(0, 2);
            PlayMotion(motions[index]);
        }

        //投掷
        public void Drop(Vector3 _targetPos, PlayerPhysics _attackData)
        {
            //数据
            targetPos = _targetPos;
            attackData = _attackData; //技能数据
            // The hero, its refit weapon and its strengthen equip are read once here and reused by
            // the coroutines and damage methods; strengthenEquip may be null.
            hero = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero; //英雄
            weaponInfo = hero.weaponInfoRefit; //重构武器
            strengthenEquip = hero.GetStrengthenRefit(); //重构强化武器
            liveTime = attackData.liveTime;
            //爆炸大小
            float explodeRadiusRate = strengthenEquip == null ? 1f : 1 + strengthenEquip.HitRangeRate;
            // The radius scales by 1 + HitRangeRate only when strengthen equip exists; e.g.
            // explodeRange 3 with HitRangeRate 0.2 gives 3.6.
            explodeRadius = attackData.explodeRange * explodeRadiusRate;
            Transform effectFrameGo = FTHelper.FindChildNode(propAnima2D.gameObject, "特效帧");
            effectFrameGo.gameObject.SetActive(false);
            //技能区
            if (weaponInfo != null && weaponInfo.strengthenLine != 0)
            {
                skillRangeGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetDollRange(weaponInfo.strengthenLine);
                skillRangeGo.SetActive(true);
                skillRangeGo.transform.position = targetPos + new Vector3(0, 0.2f, 0);
                // Y is squashed by 0.7692308 and z is then forced to 1; e.g. explodeRadius 2.6
                // gives a scale of (1, 0.769, 1).
                Vector3 scale = new Vector3(1, 0.7692308f, 1) * explodeRadius / 2.6f;
                scale.z = 1;
                skillRangeGo.transform.localScale = scale;
                //适配强化线路
                if (weaponInfo.strengthenLine == 1)
                {
                    dollANeed = skillRangeGo.GetComponent<DollNeed>();
                    dollANeed.Birth();
                }
                else if (weaponInfo.strengthenLine == 2)
                {
                    dollBNeed = skillRangeGo.GetComponent<DollBNeed>();
                    dollBNeed.Birth();
                }
            }
            else
            {
                // Without a strengthen line, the generic skill range for this character id is
                // placed at the landing point with explodeRadius.
                skillRangeGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetSkillRange(CharacterId);
                SkillRange skillRange = skillRangeGo.GetComponent<SkillRange>();
                skillRange.Init(targetPos, explodeRadius, true, false, false);
                skillRange.Show(0, 0, 0);
            }
            // hp is set before IEDrop starts, so hits after landing count down from the skill's
            // value.
            hp = attackData.hp;
            StartCoroutine(IEDrop());
        }

        //跳落
        private IEnumerator IEDrop()
        {
            // Landing damage and its follow effect apply only when the strengthen equip has a
            // positive dropAtkBuff. That also guarantees strengthenEquip is non-null inside
            // DropHarm.
            bool hasDropHarm = strengthenEquip != null && strengthenEquip.dropAtkBuff > 0;
            if (hasDropHarm)
            {
                dropEffect = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.DollDrop;
                dropEffect.SetActive(true);
                dropEffect.transform.GetOrAddComponent<FollowTarget>().Init(modelCenter, Vector3.zero);
            }
            //跳落
            float timeCount = 0f;
            float timeFly = 0.3f;
            // The doll falls from 10 units straight above the target over 0.3 s; e.g. at 0.15 s it
            // is 5 units up and the shadow is at half scale.
            Vector3 startPos = targetPos + Vector3.up * 10f;
            while (timeCount <= timeFly)
            {
                yield return null;
                timeCount += Time.deltaTime;
                float timeRate = timeCount / timeFly;
                // Lerp clamps its rate at 1, and after the loop the position is snapped exactly
                // onto the target.
                transform.position = Vector3.Lerp(startPos, targetPos, timeRate);
                bottomShadow.localScale = Vector3.one * Mathf.Lerp(0f, 1f, timeRate);
            }
            transform.position = targetPos;
            VibrateScreen(new Vector3(0, 1, 0));
            if (hasDropHarm)
            {
                DropHarm();
            }
            PlayMotion(EMotion.落地, 1f);
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(1.0f);
            // Live time starts counting in OnUpdate only from here, so liveTime runs from after
            // the landing wait, not from the throw.
            validFlag = true; //激活枚举判定
            adapterTip.gameObject.SetActive(true);
            PlayMotion(EMotion.正下闲置);
            //吸引
            AttractEnemy();
            // A snowstorm spawns only when the refit weapon has the 减速 buff open, and it uses the
            // same explodeRadius.
            if (weaponInfo != null && weaponInfo.CheckBuffOpen(EBuff.减速))
            {
                GameObject snowGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.DollSnowStorm;
                snowGo.SetActive(true);
                snowGo.transform.position = transform.position;
                // Extra frozen damage stays 0 unless frozenAtkBuff is positive; e.g. attack 100,
                // skill rate 0.5 and buff 0.3 give RoundToInt(100 × 1.8) = 180.
                int frozenAtByte = 0; //冰冻攻击
                if (strengthenEquip != null && strengthenEquip.frozenAtkBuff > 0)
                {
                    float frozenEndHarmRate = strengthenEquip == null ? 0f : strengthenEquip.frozenAtkBuff; //装备加成
                    float frozenEndHarmRateTotal = attackData.frozenEndHarmRate + frozenEndHarmRate;
                    Debug.Log("娃娃冰冻攻击加成" + frozenEndHarmRateTotal.ToString() + "=技能加成" + attackData.frozenEndHarmRate.ToString() + "+强化加成" + frozenEndHarmRate.ToString());
                    frozenAtByte = Mathf.RoundToInt(hero.GetAttackValue() * (1f + frozenEndHarmRateTotal)); //减速伤害
                }
                DollSnowStorm dollSnowStorm = snowGo.transform.GetOrAddComponent<DollSnowStorm>();
                // e.g. attack 100 with snowHarmRate 0.2 gives 120.
                int snowHarm = Mathf.RoundToInt(hero.GetAttackValue() * (1f + attackData.snowHarmRate));       //技能伤害系数
                dollSnowStorm.Init(this, explodeRadius, snowHarm, frozenAtByte);
            }
            // The looping sound's AudioSource is kept so OnDeactive can destroy it.
            stayEffectSound = Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(512, 1f, true, EAudioType.音效, -1f);
        }

        //爆炸
        public void ExplodeImmediately()
        {
            // Only moves the counter to the end. The explosion itself starts on the next OnUpdate
            // that passes the validFlag check.
            activeTimeCount = liveTime;
        }
        private IEnumerator Explode()
        {
            //爆炸表现
            GameObject explodeGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.DollExplode;
            explodeGo.transform.position = transform.position;
            explodeGo.SetActive(true);
            // Particle size follows the radius; e.g. radius 3 gives 1.4.
            explodeGo.transform.GetComponent<ParticleSize>().Init(explodeRadius * 1.4f / 3f);
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(513, 1f, false, EAudioType.音效, 0f);
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.20f);
            // Zero scale hides the doll while the coroutine keeps running; the object itself is
            // deactivated only at the end.
            transform.localScale = Vector3.zero;
            // Only one finish path runs: DollNeed first, then DollBNeed; otherwise the range
            // object is just hidden.
            if (dollANeed)
            {
                dollANeed.Boom();
            }
            else if (dollBNeed)
            {
                dollBNeed.Boom();
            }
            else if (skillRangeGo)
            {
                skillRangeGo.SetActive(false);
            }
            //伤敌人
            ExplodeHarm();
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.3f);
            HeadWord(EHeadWord.噗, transform.position, 0.2f);

            // A lingering remnant appears only when the strengthen equip enables it; e.g. attack
            // 100 with fireHarmRate 0.5 gives 150 damage.
            if (strengthenEquip != null && strengthenEquip.openExplodeRemain)
            {
                GameObject remainGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.DollExplodeRemain;
                remainGo.transform.position = transform.position;
                DollExplodeRemain dollExplodeRemain = remainGo.transform.GetOrAddComponent<DollExplodeRemain>();
                int remainHarm = Mathf.RoundToInt(hero.GetAttackValue() * (1f + attackData.fireHarmRate)); //伤害系数
                dollExplodeRemain.Init(this, remainHarm);
                remainGo.SetActive(true);
                //显示比娃娃下沉50
                remainGo.transform.GetOrAddComponent<ParticleSortingOrder>().sorting = roleSortingOrder - 50;
            }
            gameObject.SetActive(false);
        }

        //吸引敌人
        private void AttractEnemy()
        {
            // Enemies inside the explode-radius oval are retargeted to the doll and taunted in
            // list order, stopping after attractCount. For example, with 5 enemies in range only
            // the first 3 are lured.
            List<RoleCharacter> roleList = FTGraphic.GetRolesInOval(transform.position, explodeRadius, FTString.Tag_Enemy); //范围内的角色
            if (roleList.Count > 0)
            {
                int num = 0; //吸引数量
                for (int i = 0; i < roleList.Count; i++)
                {
                    if (num >= attractCount)
                    {
                        break;
                    }
                    RoleCharacter role = roleList[i];
                    role.ChangeATKTarget(this, true, true);
                    role.ShowExpress(ECharacterExpress.嘲讽);
                    num++;
                }
            }
        }

        //爆炸攻击
        private void ExplodeHarm()
        {
            // Unlike the landing hit, this pass also includes objects tagged ResourcePoint.
            List<Character> chaList = FTGraphic.GetCharactersInOval(transform.position, explodeRadius, FTString.Tag_Enemy, FTString.Tag_Door, "ResourcePoint");
            if (chaList.Count > 0)
            {
                //伤害
                float explodeAtkBuffRate = strengthenEquip == null ? 0f : strengthenEquip.explodeAtkBuff;
                // The skill's attackBuff plus the equip's explodeAtkBuff; e.g. 1.0 + 0.2 = 1.2,
                // passed as the rate to hero.AttackHarm.
                float attackBuffRate = attackData.attackBuff + explodeAtkBuffRate;
                Debug.Log("娃娃爆炸攻击加成" + attackBuffRate.ToString() + "=技能加成" + attackData.attackBuff.ToString() + "+强化加成" + explodeAtkBuffRate.ToString());
                // Special door ids are opened and dropped from the list before damage is applied.
                List<Character> hitTargetList = HandleHarm(chaList);
                AttackParam attackParam = new AttackParam(attackBuffRate, attackData.beAttackedMove);
                hero.AttackHarm(hitTargetList, attackParam);
                //恢复站立
                if (hitTargetList.Count > 0)
                {
                    // Called only when at least one target remains after filtering.
                    Stars.SingletonMonoBehaviour<PlayerService>.Instance.ToriDefaultATKTarget();
                }
            }
        }

        //跳落攻击
        private void DropHarm()
        {
            List<Character> chaList = FTGraphic.GetCharactersInOval(transform.position, explodeRadius, FTString.Tag_Enemy, FTString.Tag_Door);
            if (chaList.Count > 0)
            {
                //伤害
                float explodeAtkBuffRate = strengthenEquip == null ? 0f : strengthenEquip.explodeAtkBuff;
                float dropAtkBuffRate = strengthenEquip == null ? 0f : strengthenEquip.dropAtkBuff;
                // The explosion rate is multiplied by the drop rate; e.g. (1.0 + 0.2) × (0.5 +
                // 0.3) = 0.96. It is passed with a beAttackedMove of 0 instead of the skill's
                // value.
                float attackValue = (attackData.attackBuff + explodeAtkBuffRate) * (attackData.dropHarmRate + dropAtkBuffRate);
                Debug.Log("娃娃砸击攻击加成" + attackValue.ToString() + "=（爆炸加成" + attackData.attackBuff.ToString() + "+强化加成" + explodeAtkBuffRate.ToString() + ")*(砸击伤害基础比例" + attackData.dropHarmRate.ToString() + "+砸击伤害强化比例" + dropAtkBuffRate.ToString() + ")");
                List<Character> hitTargetList = HandleHarm(chaList);
                AttackParam attackParam = new AttackParam(attackValue, 0);
                hero.AttackHarm(hitTargetList, attackParam);
                //恢复站立
                if (hitTargetList.Count > 0)
                {
                    Stars.SingletonMonoBehaviour<PlayerService>.Instance.ToriDefaultATKTarget();
                }
            }
        }

        //处理伤害
        private List<Character> HandleHarm(List<Character> hitTargetList)
        {
            // Builds and returns a new list. Any character with id 4171 is cast to DoorCharacter,
            // has OpenMouseDoor called and is left out, so such ids must belong to DoorCharacter
            // objects.
            List<Character> characterList = new List<Character>();
            foreach (Character cha in hitTargetList)
            {
                if (cha.CharacterId == 4171)
                {
                    DoorCharacter mouseDoor = (DoorCharacter)cha;
                    mouseDoor.OpenMouseDoor();
                    continue;
                }
                characterList.Add(cha);
            }
            return characterList;
        }

        //不同阵营
        public override void DifferentCamp(Character character)
        {
        }
    }
}
