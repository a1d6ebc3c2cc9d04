/*
 * Hero death state. GameOver starts a coroutine on the PlayerService instance. The coroutine
 * blocks player input, waits one second, turns the attacker id into a localized death message,
 * clears the hurt screen mask and opens the game-over UI.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 主角-死亡状态
    /// </summary>
    public class HeroStateDead : StateDead
    {
        public HeroStateDead(RoleCharacter character,ERoleState roleState):base(character,roleState)
        {
            // Turns on the dust flag from the base death state for the hero.
            showDustFlag = true;
        }

        public void GameOver()
        {
            // The coroutine runs on the PlayerService behaviour, not on this state object.
            Stars.SingletonMonoBehaviour<PlayerService>.Instance.StartCoroutine(IEGameOver());
        }

        private IEnumerator IEGameOver()
        {
            InputService.DisablePlayerInput = true;
            yield return new WaitForSeconds(1f);

            // Some attacker ids are swapped for other table ids before lookup; 3511 and 3512 both
            // become 2007. No target id is itself a key, so each id is swapped at most once.
            if (attackerId > 0)
            {
                if (attackerId == 3507)
                {
                    attackerId = 2008;
                }
                if (attackerId == 3520)
                {
                    attackerId = 1002;
                }
                if (attackerId == 3503)
                {
                    attackerId = 2002;
                }
                if (attackerId == 3519)
                {
                    attackerId = 2004;
                }
                if (attackerId == 3510)
                {
                    attackerId = 2010;
                }
                if (attackerId == 3514)
                {
                    attackerId = 2012;
                }
                if (attackerId == 3518)
                {
                    attackerId = 1027;
                }
                if (attackerId == 3512)
                {
                    attackerId = 2007;
                }
                if (attackerId == 3511)
                {
                    attackerId = 2007;
                }
                if (attackerId == 3505)
                {
                    attackerId = 1025;
                }
                if (attackerId == 3506)
                {
                    attackerId = 1022;
                }
                if (attackerId == 3515)
                {
                    attackerId = 1018;
                }
                if (attackerId == 3516)
                {
                    attackerId = 1019;
                }
            }

            string name = "";
            // The death message stays empty when there is no attacker id or no table row for it.
            if (attackerId > 0)
            {
                CharacterTable attackerTable = TableService.GetCharacterTable((uint)attackerId);
                if (attackerTable != null)
                {
                    name = LocalizationService.GetUIText(EUIString.死于X攻击, LocalizationService.GetCharacterName(attackerTable));
                }
            }
            // Turns off the hurt mask before the game-over screen opens.
            Stars.Game.Get().SendNotification("CV_UIMASK", new object[] { false, EMaskTyple.受伤, 0f });
            GameOverInfo gameOverInfo = new GameOverInfo(LocalizationService.GetUIText(EUIText.失败), name);
            Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIGameOver, (object)gameOverInfo);
        }
    }
}
