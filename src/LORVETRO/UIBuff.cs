/*
 * Drives one buff icon in the UI and the buff's effect on its role over time. Init fills in the
 * frame, icon and remaining time, sets up the tick interval and starts any visual or audio effect.
 * Each frame, Update counts down timed buffs, applies periodic damage or healing and removes the
 * buff through RoleInfo once it expires or leaves a special area. While time is stopped nothing
 * advances, and if the target dies or is destroyed the icon destroys itself.
 */
using Stars;
using UnityEngine;
using LORVETRO;


namespace LORVETRO
{
    public class UIBuff : MonoBehaviour
    {
        private BuffInfo buffInfo;
        private BuffTable buffTable;
        /// <summary>
        /// This is cast from buffInfo.id in Init, and ResetTime, SetEffect and LoseHp branch on it.
        /// </summary>
        private EBuff buffId;
        private float buffInterval; //buff伤害的间隔时间
        /// <summary>
        /// Separate accumulators let healing or bleeding ticks and poison ticks fire on their own
        /// schedules, although both compare against the same buffInterval.
        /// </summary>
        private float hpInterval;
        private float poisonInterval;
        /// <summary>
        /// These are used only by the permanent (time == -1) branch. The strengthen timer only ever
        /// grows, so it measures total time since the icon was created.
        /// </summary>
        private float highPoisonInterval;
        private float highPoisonStrengthenInterval;
        private float highPoisonStrengthenCount;
        private SceneProxy sceneProxy;

        private RoleCharacter self;  //作用对象
        private Character attacker;  //施加攻击的对象
        private RoleInfo roleInfo;

        private UILabel timeLabel;
        private GameObject effectGo;
        public void Init(BuffInfo buffInfo, RoleInfo roleInfo, RoleCharacter roleCharacter, Character attacker)
        {
            sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            this.buffInfo = buffInfo;
            this.roleInfo = roleInfo;
            this.attacker = attacker;
            self = roleCharacter;
            buffId = (EBuff)buffInfo.id;
            // A buffType of 2 picks the other frame sprite; the icon sprite is named after the
            // buff's numeric id.
            string spriteName = "绿箭头框";
            if (buffInfo.table.buffType == 2)
            {
                spriteName = "红箭头框";
            }
            this.GetComponent<UISprite>().spriteName = spriteName;
            FTHelper.FindChildNodeComponent<UISprite>(this.gameObject, "Icon").spriteName = buffInfo.id + "";
            timeLabel = FTHelper.FindChildNodeComponent<UILabel>(this.gameObject, "Label");
            ResetTime();
            // A buff with no positive time left after the reset hides its countdown label.
            if (buffInfo.leftTime > 0f)
            {
                timeLabel.text = Mathf.CeilToInt(buffInfo.leftTime) + "";
            }
            else
            {
                timeLabel.gameObject.SetActive(false);
            }
            SetMask(buffInfo.enable);
            buffTable = buffInfo.table;
            buffInterval = buffTable.interval;
            if (buffId == EBuff.毒雾 || buffId == EBuff.一次性毒)
            {
                // Starting the poison counter at the full interval makes the first Update reach
                // the threshold, so these two buffs deal their first damage right away instead of
                // after one interval.
                poisonInterval = buffInterval;
            }
            SetEffect();
        }

        public void ResetTime()
        {
            // The remaining time is overwritten from the table on every call, so calling this
            // again restarts the countdown.
            buffInfo.leftTime = buffInfo.table.time;
            if (buffId == EBuff.瘸腿减伤)
            {
                if (FTHelper.IsBoss(self.CharacterId))
                {
                    // Only bosses get the timeRate multiplier; for example, a table time of 10 and
                    // a rate of 0.5 give a boss 5 seconds.
                    buffInfo.leftTime *= buffInfo.table.timeRate;
                }
            }
            else if (buffId == EBuff.致盲 && attacker != null && attacker.CharacterId == 51)  // 浮叶加盲目增幅
            {
                // The extra time is added only when the attacker has character id 51 and that
                // player's skill list returns a strengthen entry for 335; otherwise the table time
                // is used.
                var skill = sceneProxy.GetPlayerInfo(EPlayerId.浮叶).skill.GetStrengthen(335);
                if (skill != null)
                {
                    buffInfo.leftTime += skill.GetStrengthenValue1();
                }
            }
        }
        //更新buff是否有效
        public void SetMask(bool flag)
        {
            buffInfo.enable = flag;
            UISprite[] uisprites = this.gameObject.GetComponentsInChildren<UISprite>();
            // Disabled buffs are shown by tinting every child sprite, including the frame and
            // icon, to 40 % grey at full alpha.
            Color color = flag ? Color.white : new Color(0.4f, 0.4f, 0.4f, 1f);
            foreach (UISprite uissprite in uisprites)
            {
                uissprite.color = color;
            }
        }

        private void SetEffect()
        {
            switch (buffId)
            {
                case EBuff.出血:
                {
                    // The effect object comes from the cache service and is attached to the
                    // target's model center with an offset. OnDisable deactivates it, but the icon
                    // does not destroy it.
                    effectGo = GoCacheService.Instance.BuffBleeding;
                    effectGo.SetActive(true);
                    effectGo.transform.GetOrAddComponent<FollowTarget>().Init(self.modelCenter,  new Vector3(0.5f, 0.5f));
                    break;
                }
                case EBuff.中毒:
                case EBuff.剧毒:  // 中毒带音效
                {
                    effectGo = GoCacheService.Instance.BuffPoisoning;
                    effectGo.SetActive(true);
                    effectGo.transform.GetOrAddComponent<FollowTarget>().Init(self.modelCenter, new Vector3(0f, 0.8f, 0f));
                    AudioSystem.Get().PlayClipByVolumePercent(424u, 1f, false, EAudioType.音效);
                    break;
                }
                case EBuff.减速:
                {
                    // This buff plays only a sound and sets no effectGo, so OnDisable has nothing
                    // to hide.
                    AudioSystem.Get().PlayClipByVolumePercent(427u, 1f, false, EAudioType.音效);
                    break;
                }
            }
        }

        private void OnDisable()
        {
            if (effectGo)
            {
                effectGo.SetActive(false);
            }
        }

        private void Update()
        {
            // Unity's bool conversion treats a destroyed target as false, so the icon removes
            // itself if its role is gone or dead.
            if (!self || self.isDead)
            {
                Destroy(this.gameObject);
                return;
            }
            if (FTConfig.stopTimeFlag)
            {
                return;
            }

            bool buffShouldBeDelete = false;
            // This check runs on every branch, so it can end even a permanent buff once the
            // referenced object is hidden or the role leaves its range.
            if (buffInfo.shouHuZhiShi != null) //特殊判断是否需要结束buff
            {
                if (!buffInfo.shouHuZhiShi.gameObject.activeSelf)  //雾的隐藏
                {
                    buffShouldBeDelete = true;
                }
                else if (!buffInfo.shouHuZhiShi.IsRoleInRange(self)) //自身离开守护之石的范围
                {
                    buffShouldBeDelete = true;
                }
            }
            
            // When the table time is neither -1 nor positive, no timer runs and only the range
            // check above can remove the buff.
            if (buffTable.time == -1)  // - 1 是永久死亡，手动触发
            {
                highPoisonInterval += Time.deltaTime;
                highPoisonStrengthenInterval += Time.deltaTime;
                if (highPoisonInterval >= buffInterval)  //剧毒伤害按间隔触发
                {
                    highPoisonInterval = 0;
                    if (buffId == EBuff.剧毒)
                    {
                        LoseHp();                 
                    }
                }

            }
            else if(buffTable.time > 0)
            {
                buffInfo.leftTime -= Time.deltaTime;             
                // After the label has been made inactive in Init, this still updates its text, but
                // the text is not shown.
                timeLabel.text = Mathf.CeilToInt(buffInfo.leftTime) + "";       

                // Only buffs with a positive interval tick. Each counter resets to 0 rather than
                // carrying over the excess, so a long frame cannot trigger two ticks at once.
                if (buffInterval > 0) // 个别buff伤害触发
                {             
                    hpInterval += Time.deltaTime;
                    poisonInterval += Time.deltaTime;

                    if (poisonInterval >= buffInterval)  //中毒伤害
                    {
                        poisonInterval = 0;
                        if (buffId == EBuff.中毒 || buffId == EBuff.毒雾 || buffId == EBuff.一次性毒)
                        {
                            LoseHp();                 
                        }
                    }

                    if (hpInterval >= buffInterval) //出血 
                    {
                        hpInterval = 0;
                        if (buffId == EBuff.出血 )
                        {
                            LoseHp();
                        }

                        if(buffId == EBuff.红杉果 || buffId == EBuff.麦酒) // 回血buff
                        {
                            // Heals a share of max HP rounded to an int; for example, max HP 200
                            // and an hpRate of 0.05 give 10 HP, credited to the role itself.
                            var addHpNum =Mathf.RoundToInt(self.GetMaxHp() * buffInfo.table.hpRate);
                            self.AddHP(addHpNum, self);
                        }
                    }
                }
                
                // The buff expires only once the time drops below zero, so a value of exactly 0
                // survives one more frame.
                buffShouldBeDelete = buffInfo.leftTime < 0f;

                if (buffId == EBuff.致盲)
                {
                    // The flag stays true while the buff runs and is cleared on the frame it
                    // expires; a removal caused only by the range check leaves it untouched.
                    self.woodenChild = !buffShouldBeDelete;
                }
            }

            if (buffShouldBeDelete)  // 持续类buff判断死亡
            {
                // Removal goes through RoleInfo first, and the icon object is destroyed after it.
                roleInfo.DeleteBuff(buffInfo, self);
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// 毒类消失减血逻辑
        /// </summary>
        private void LoseHp()
        {
            // The rate starts at 1 plus the buff's attackBuff and is local to each call, so boosts
            // never add up from one tick to the next.
            float damageRate = 1+buffInfo.attackBuff;
            bool isPoison = false;
            if (buffId == EBuff.中毒)
            {
                isPoison = true;
            }

            if (buffId == EBuff.剧毒) // 淬毒叠加逻辑
            {
                isPoison = true;
                // Once total time passes strengthenInterval, each later tick is boosted until
                // strengthenCount ticks have been boosted, after which damage returns to the base
                // rate.
                if (highPoisonStrengthenCount < buffTable.strengthenCount && highPoisonStrengthenInterval >= buffTable.strengthenInterval) //满足一定时间强化剧毒
                {
                    damageRate *= buffTable.strengthenRate;
                    highPoisonStrengthenCount++;
                }
            }
            if (isPoison)
            {
                // This applies only to 中毒 and 剧毒; for 出血, 毒雾 and 一次性毒 the immunity is ignored.
                var weiduImmunity = roleInfo.GetBuff(EBuff.微毒免疫);  // 微毒免疫不需要buff有效
                if (weiduImmunity != null)
                {
                    damageRate *= weiduImmunity.table.hpRate;
                } 
            }
            // For example, a table hp of 10 with attackBuff 0.2 and strengthenRate 1.5 gives 10 ×
            // 1.2 × 1.5 = 18. An immunity hpRate of 0.5 then lowers it to 9.
            var loseNum = Mathf.RoundToInt(buffInfo.table.hp * damageRate);
            self.DirectHarm(loseNum);
        }
    }
}
