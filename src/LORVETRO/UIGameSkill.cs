/*
 * Keeps the skill-button icons in step with the time soul's current skills and highlights a chosen
 * button. Init walks every ESkillButtonType except 移动 and stores the button's "skill" sprite and
 * its "skill/shade" overlay in two dictionaries keyed by button type. SkillRefreshAll and
 * SkillFocus then work only through those dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    /// <summary>
    /// UI面板-游戏 技能相关
    /// </summary>
    public class UIGameSkill : MonoBehaviour
    {
        private SceneProxy sceneProxy;
        private UIGame uiGame;

        public void Init(UIGame _uiGame)
        {
            uiGame = _uiGame;
            sceneProxy = Stars.Game.Get().RetrieveProxy(typeof(SceneProxy).Name) as SceneProxy;

            // Dictionary.Add throws on a repeated key, so Init must run only once per instance.
            foreach (ESkillButtonType buttonType in Enum.GetValues(typeof(ESkillButtonType)))
            {
                if (buttonType != ESkillButtonType.移动)
                {
                    var currentButton = FTHelper.FindChildNode(gameObject, buttonType + "").gameObject;
                    var sprite = FTHelper.FindChildNodeComponent<UISprite>(currentButton, "skill");
                    SkillSpriteDic.Add(buttonType, sprite);
                    var sprite2 = FTHelper.FindChildNodeComponent<UISprite>(currentButton, "skill/shade");
                    SkillShadeSpriteDic.Add(buttonType, sprite2);
                }
            }
        }

        /// <summary>
        /// Number of names in ESkillStyle, computed once when the field is initialized.
        /// </summary>
        private int AllStyleCount = Enum.GetNames(typeof(ESkillStyle)).Length;

        private Dictionary<ESkillButtonType, UISprite> SkillSpriteDic = new Dictionary<ESkillButtonType, UISprite>();
        private Dictionary<ESkillButtonType, UISprite> SkillShadeSpriteDic = new Dictionary<ESkillButtonType, UISprite>();

        /// <summary>
        /// 根据形态刷新技能图片
        /// </summary>
        public void SkillRefreshAll()
        {
            if (PlayerService.Instance.ShiLing == null)
                return;
            // Index 0 of the time soul's skill names feeds the basic-skill button and index 1 the
            // special-skill button. Each shade overlay gets the same sprite as its icon.
            var skillNames = PlayerService.Instance.ShiLing.info.skill.GetSkillName();
            SkillSpriteDic[ESkillButtonType.基础技能].spriteName = skillNames[0];
            SkillShadeSpriteDic[ESkillButtonType.基础技能].spriteName = skillNames[0];
            SkillSpriteDic[ESkillButtonType.特殊技能].spriteName = skillNames[1];
            SkillShadeSpriteDic[ESkillButtonType.特殊技能].spriteName = skillNames[1];
        }

        /// <summary>
        /// 标记了技能的光效
        /// </summary>
        public void SkillFocus(object[] data)
        {
            // data[0] is the target button as a boxed ESkillButtonType and data[1] the sprite
            // name. All buttons are first reset to white, so only one stays highlighted. The
            // target then gets the new sprite and an orange tint, and a 移动 target only clears the
            // highlights.
            var index = (ESkillButtonType)data[0];
            var name = (string)data[1];
            foreach (ESkillButtonType buttonType in Enum.GetValues(typeof(ESkillButtonType)))
            {
                if (buttonType != ESkillButtonType.移动)
                {
                    SkillSpriteDic[buttonType].color = Color.white;
                }
            }
            if (index != ESkillButtonType.移动)
            {
                SkillSpriteDic[index].spriteName = name;
                SkillShadeSpriteDic[index].spriteName = name;
                SkillSpriteDic[index].color = new Color(1, 0.5f, 0);
            }
        }
    }
}
