/*
 * Single-use interaction prompt built on InteractiveEvent. Init sizes the icon, outlines the
 * trigger object's visible sprites and, in handheld mode, makes the icon clickable. Trigger checks
 * special cases for the small elevator, the 升降机 door and other doors, then runs the base event and
 * a door sound when allowed. It always removes the outline and destroys the icon.
 */
using Stars;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace LORVETRO
{
    /// <summary>
    /// 单次触发
    /// </summary>
    public class ObjectEvent : InteractiveEvent
    {
        /// <summary>
        /// Filled only in the 升降机 branch of Trigger, with the first NormalTask registered for that
        /// event; Init clears it.
        /// </summary>
        public NormalTask doorTask;
        /// <summary>
        /// Set to false in Init for map indications, resources and character ids 4171 and 3043;
        /// when false, HightLightLayer and RecoverLayer do nothing.
        /// </summary>
        private bool allowHighLight = true;

        public override void Init(SceneTriggerEvent _sceneTriggerEvent, PlayerEvent _pe, Character _character)
        {
            base.Init(_sceneTriggerEvent, _pe, _character);
            doorTask = null;
            Vector3 charScale = character.transform.localScale;
            Vector3 icoScale = _sceneTriggerEvent.transform.localScale;
            // Divides out the product of the trigger's and the character's scales on x and y; for
            // example, a trigger scale of 2 and a character scale of 0.5 give 1/(2 × 0.5) = 1.
            // Mobile mode multiplies the result by handheldScale, and z is set to 0.
            transform.localScale = new Vector3(1 / (icoScale.x * charScale.x), 1 / (icoScale.y * charScale.y), 0) * (FTConfig.MobileMode ? FTConfig.handheldScale : 1f);
            if (_sceneTriggerEvent.mapIndication || _pe.characterId == 4171 || FTHelper.IsResource(_pe.characterId) || _pe.characterId == 3043)
                allowHighLight = false;

            //玩家靠互动碰撞体高亮所有显示的部件
            HightLightLayer();

            //小图标设置为可点击状态
            if (FTConfig.HandheldMode)
            {
                AdapterTip comp = transform.GetComponentInChildren<AdapterTip>();
                UnityAction<BaseEventData> call = new UnityAction<BaseEventData>(OnClick);
                // A pointer-down on the tip calls OnClick and therefore Trigger.
                comp.tipGo.AddEventTriggerEvent(EventTriggerType.PointerDown, call);
            }
        }

        public void OnClick(BaseEventData baseEvent)
        {
            Trigger();
        }

        public override void Trigger()
        {
            // 检测互动成功
            bool allowTrigger = true;
            if (pe.characterId == (int)ECharacter.组件_小电梯)
            {
                // In the demo build, the small elevator in 初始房间 is blocked and murmur 12 plays
                // instead.
                if (FTConfig.IsDemo && pe.map == EGameMap.初始房间)
                {
                    GameFacade.GetDialogueMgr().PlayMurmurFixed(12u);
                    allowTrigger = false;
                }
            }
            else if (pe.characterId == (int)EDoorId.升降机)
            {
                //如果知道升降机目的地则弹出升降机UI界面
                allowTrigger = false;
                foreach (System.Delegate del in PlayerEventListener.GetEvent(pe).GetInvocationList())
                {
                    if (del.Target.GetType() == typeof(NormalTask))
                    {
                        doorTask = del.Target as NormalTask;
                        //已把doorTask提取至界面外，直接打开界面
                        SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIOptionElevator, this);
                        break;
                    }
                }
            }
            else if (FTHelper.IsDoor(pe.characterId))
            {
                //门要检测当前地图内是否有珍贵道具
                GameObject mapGo = GameFacade.GetMapMgr().nowMapTrans.gameObject;
                // Any item of type 珍贵 left in the current map blocks the door. Murmur 16 plays if
                // that item's id is 99, otherwise 15, and only the first such item found counts.
                Item[] itemList = mapGo.GetComponentsInChildren<Item>();
                foreach (Item item in itemList)
                {
                    if (item.itemData.itemType == EItemType.珍贵)
                    {
                        uint num = 15u;
                        if (item.itemData.itemId == 99)
                        {
                            num = 16u;
                        }
                        GameFacade.GetDialogueMgr().PlayMurmurFixed(num);
                        allowTrigger = false;
                        break;
                    }
                }
            }

            // Whatever is decided here, the method ends with DeActive, so a blocked attempt still
            // removes the outline and the icon.
            if (allowTrigger)
            {
                //执行任务事件
                base.Trigger();
                if (FTHelper.IsDoor(pe.characterId))
                {
                    EAudioId audioId = EAudioId.None;
                    switch ((EDoorId)pe.characterId)
                    {
                        case EDoorId.工坊门:
                            audioId = EAudioId.互动工坊门;
                            break;
                        case EDoorId.星陨桥到鬣狗公会:
                        case EDoorId.鬣狗公会到广场:
                            audioId = EAudioId.互动鬣狗工会门;
                            break;
                        case EDoorId.铁门:
                            audioId = EAudioId.互动铁条门;
                            break;
                        case EDoorId.关卡1_1到1_2门:
                            audioId = EAudioId.互动铁片门;
                            break;
                        case EDoorId.关卡1_7到boss巨鼠门:
                        case EDoorId.boss巨鼠到关卡1_7门:
                            audioId = EAudioId.互动巨鼠门;
                            break;
                        default:
                            break;
                    }
                    // Doors not listed in the switch keep EAudioId.None, and a sound plays only
                    // for a nonzero id.
                    if (audioId != 0)
                    {
                        SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)audioId, 1, false, EAudioType.音效, 0f);
                    }
                }
            }
            //销毁本图标UI对象
            DeActive();
        }

        /// <summary>
        /// Restores the outlines only while the icon is still active, then lets the base remove the
        /// icon.
        /// </summary>
        public override void Exit()
        {
            //恢复高亮
            if (gameObject.activeSelf)
                RecoverLayer();
            base.Exit();
        }

        protected void DeActive()
        {
            RecoverLayer();
            //销毁本图标UI对象
            sceneTriggerEvent.DestroyInteractiveIcon();
        }

        protected void HightLightLayer()
        {
            if (!allowHighLight)
                return;

            // Searches inactive children too, but outlines only renderers that are enabled and
            // whose object name does not contain 光效. The outline component is added on first use
            // and reused after that.
            SpriteRenderer[] spriteRenderers = sceneTriggerEvent.transform.GetComponentsInChildren<SpriteRenderer>(true);
            foreach (SpriteRenderer spriteRenderer in spriteRenderers)
            {
                if (spriteRenderer.enabled)
                {
                    if (!spriteRenderer.gameObject.name.Contains("光效"))
                    {
                        //高亮
                        _2dxFX_Outline outLine = spriteRenderer.transform.GetOrAddComponent<_2dxFX_Outline>();
                        outLine._OutLineSpread = 0.01f;
                        outLine._ColorX = Color.white;
                        outLine.enabled = true;
                    }
                }
            }
        }

        protected void RecoverLayer()
        {
            if (!allowHighLight)
                return;

            // Disables every outline found, whether or not its renderer is enabled; the components
            // stay attached for the next HightLightLayer.
            SpriteRenderer[] spriteRenderers = sceneTriggerEvent.transform.GetComponentsInChildren<SpriteRenderer>(true);
            foreach (SpriteRenderer spriteRenderer in spriteRenderers)
            {
                _2dxFX_Outline outLine = spriteRenderer.transform.GetComponent<_2dxFX_Outline>();
                if (outLine != null)
                {
                    outLine.enabled = false;
                }
            }
        }
    }
}
