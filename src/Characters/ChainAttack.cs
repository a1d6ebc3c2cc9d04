/*
 * Damages enemies that enter the chain's trigger while isActive is set, using the player's own
 * attack routine with the chain ornament's attack bonus. A per-enemy timestamp blocks a repeat hit
 * within 0.5 seconds, and a repeat needs a fresh trigger entry. Init must supply the player before
 * any contact counts, and it also forgets earlier hit times.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 星链（饰品 154）的链条碰撞体：OrnamentMgr 在链条攻击中时打开 isActive，碰到链条的敌人受到 player 的攻击，
    /// 攻击加成取星链饰品的 attackBuff；同一个敌人每隔 hitInterval 秒才会再被链条打到
    /// </summary>
    public class ChainAttack : MonoBehaviour
    {
        public bool isActive;

        private const uint chainOrnamentId = 154;
        private const float hitInterval = 0.5f;

        private Player player;
        private Dictionary<Character, float> lastHitTime = new Dictionary<Character, float>();

        public void Init(Player player)
        {
            this.player = player;
            lastHitTime.Clear();
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Contacts are ignored while the chain is inactive, before Init, or during time stop.
            if (!isActive || player == null || FTConfig.stopTimeFlag)
            {
                return;
            }
            Character character = collision.GetComponentInParent<Character>();
            if (character == null || character.isDead || character.roleTag != FTString.Tag_Enemy)
            {
                return;
            }
            float lastTime;
            // Example: an enemy hit at 10.0 s that re-enters at 10.3 s is skipped; re-entering at
            // 10.6 s hits again. Time.time is scaled game time.
            if (lastHitTime.TryGetValue(character, out lastTime) && Time.time - lastTime < hitInterval)
            {
                return;
            }
            lastHitTime[character] = Time.time;
            AttackParam attackParam = new AttackParam(GetChainOrnament().attackBuff, 0);
            player.AttackHarm(new List<Character>() { character }, attackParam);
        }

        // 星链饰品在英雄或时灵身上
        private OrnamentTable GetChainOrnament()
        {
            // The hero's ornament is used first; ShiLing's is checked only when the hero has none.
            OrnamentTable table = PlayerService.Instance.Hero.info.ornament.GetOrnamentById((EItemId)chainOrnamentId);
            if (table == null)
            {
                table = PlayerService.Instance.ShiLing.info.ornament.GetOrnamentById((EItemId)chainOrnamentId);
            }
            return table;
        }
    }
}
