/*
 * Connects the game HUD to PureMVC notifications. The mediator wraps a UIGame view component, and
 * the framework reads the interest list to decide which notification names reach it.
 * HandleNotification turns each routed notification into one call on UIGame or on one of its
 * panels (uiInfo, uiEtc, uiStopTime, uiItem, uiSkill, uiRole), with the notification body cast to
 * the argument type that call takes. The mediator keeps no state of its own, so the view component
 * must be a UIGame before any notification arrives.
 */
namespace LORVETRO
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using PureMVC.Interfaces;
    using PureMVC.Patterns.Mediator;

    /// <summary>
    /// PureMVC mediator whose only link to the HUD is the ViewComponent handed to the base
    /// constructor; every handler reaches the UI through that one object.
    /// </summary>
    public class UIGameMediator : Mediator
    {
        /// <summary>
        /// Registry key for this mediator. Lookups by this name find it only if it was constructed
        /// with this same string as mediatorName, because the constructor does not fall back to it.
        /// </summary>
        public const string NAME = "UIGameMediator";

        /// <summary>
        /// Reads the base ViewComponent on every access and casts it to UIGame. A ViewComponent of
        /// another type throws InvalidCastException here. A null one casts to null, so the first
        /// member access in HandleNotification throws NullReferenceException instead.
        /// </summary>
        public UIGame _Ui { get { return (UIGame)ViewComponent; } }

        /// <summary>
        /// viewComponent defaults to null, so a mediator built without it has no UIGame to drive
        /// and fails on the first handled notification.
        /// </summary>
        public UIGameMediator(string mediatorName, object viewComponent = null)
            : base(mediatorName, viewComponent)
        {
        }

        /// <summary>
        /// PureMVC queries this list when the mediator is registered and routes only these names to
        /// HandleNotification. A case added to the switch without its name here is never reached.
        /// </summary>
        public override string[] ListNotificationInterests()
        {
            // Builds a new array from the list on every call; the order of the names has no effect
            // on dispatch.
            return new List<string>(){
                NotiConst.CV_GAME_MOTION,//游戏中需要动作
                NotiConst.UI_GAME_INFO_DISPLAY,//设置 中心文字 小地图活体物体 信息框 是否显示
                NotiConst.CV_ETC_ENABLE,//  额外功能开关
                NotiConst.CV_ETC_REFRESH_REFIT,// 额外子弹改造
                NotiConst.CV_ETC_DISPLAY_QTECOPY,
                NotiConst.CV_ETC_REFRESH_TYPE,
                NotiConst.CV_ETC_REFRESH_INTERACTIVE,
                NotiConst.CV_GAME_INFO,
                NotiConst.UI_MISSION_DISPLAY,
                NotiConst.CV_MISSION_REFRESH,
                NotiConst.CV_KE_COLLECT,
                NotiConst.CV_KE_ADD,
                NotiConst.CV_KE_REFRESH,
                NotiConst.CV_ITEM_REFRESH,
                NotiConst.CV_TIPTEXT_SHOW,
                NotiConst.CV_TIPITEM_ADD,
                NotiConst.CV_TIPITEM_REMOVE,
                NotiConst.CV_SKILL_FOCUS,
                NotiConst.CV_SKILL_REFRESH_ALL,
                NotiConst.CV_SHILING_HP,
                NotiConst.CV_SHILING_STATE,
                NotiConst.CV_SHILING_SKILL_DISPLAY,
                NotiConst.CV_SHILING_GAS_REFRESH,
                NotiConst.CV_SHILING_REFRESHUI,
                NotiConst.CV_HERO_HP,
                NotiConst.CV_HERO_REFIT_INIT,
                NotiConst.CV_HERO_REFIT_REFRESH,
                NotiConst.CV_HERO_CD_DODGE,
                NotiConst.CV_SID_CD_DOLL,
                NotiConst.CV_SID_CD_NAILGUN,
                NotiConst.CV_SID_CD_REFITBULLET,
                NotiConst.CV_SID_CD_JUJI,
                NotiConst.CV_SID_CD_QIJIAN,
                NotiConst.CV_SID_CD_SHOUHU,
                NotiConst.CV_TEAMMATE_HP,
                NotiConst.CV_TIMESTOP_MAX,
                NotiConst.CV_TIMESTOP_USE,
                NotiConst.CV_TIMESTOP_END,
                NotiConst.CV_TIMESTOP_CLOSE,
                NotiConst.CV_TIMESTOP_HITCOUNT,
                NotiConst.CV_TIMESTOP_HITDISPLAY,
                NotiConst.CV_ENEGYCOLLECTION_DISPLAY,
                NotiConst.CV_ENEGYCOLLECTION_REFRESH,
                NotiConst.CV_BUFF_REFRESH,
                NotiConst.CV_BUFF_ENABLE,
                NotiConst.CV_BUFF_TIMEEXTEND,
                NotiConst.CV_BUFF_REMOVE,
                NotiConst.CV_LEVELUP,
                NotiConst.CV_MURMUR,
                NotiConst.CV_UIMASK
            }.ToArray();
        }

        /// <summary>
        /// Each case reads notification.Body as the exact type its target expects. Value types
        /// (bool, float, int and the enums) are unboxed, so a null body throws
        /// NullReferenceException and a body boxed as another type throws InvalidCastException. For
        /// CV_HERO_CD_DODGE, a body of 3 (a boxed int) throws, while 3f passes 3.0 to StartDodgeCD.
        /// Reference casts to string, object[], float[] and List&lt;ItemData&gt; let null through
        /// to the target method.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            // Case labels must be compile-time constants, so every NotiConst name used here is a
            // const string. With no default branch, a name that matches no case does nothing.
            switch (notification.Name)
            {
                case NotiConst.CV_GAME_INFO:
                    {
                        _Ui.uiInfo.SetInfoCenter((TextInfo)notification.Body);
                        break;
                    }
                case NotiConst.CV_GAME_MOTION:
                    {
                        _Ui.PlayNormalMotion((MotionNormal)notification.Body);
                        break;
                    }
                case NotiConst.UI_GAME_INFO_DISPLAY:
                    {
                        _Ui.DisplayGameInfo((bool)notification.Body);
                        break;
                    }
                // The uiEtc cases pair bool-bodied switches (input enable, QTE copy display) with
                // refreshes that take no argument. The refresh cases never read Body, so its value
                // does not matter to them.
                case NotiConst.CV_ETC_ENABLE:
                    {
                        _Ui.uiEtc.EnableInput((bool)notification.Body);
                        break;
                    }
                case NotiConst.CV_ETC_DISPLAY_QTECOPY:
                    {
                        _Ui.uiEtc.DisplayQTECopy((bool)notification.Body);
                        break;
                    }
                case NotiConst.CV_ETC_REFRESH_TYPE:
                    {
                        _Ui.uiEtc.RefreshType();
                        break;
                    }
                case NotiConst.CV_ETC_REFRESH_INTERACTIVE:
                    {
                        _Ui.uiEtc.RefreshInteractive();
                        break;
                    }
                case NotiConst.CV_ETC_REFRESH_REFIT:
                    {
                        _Ui.uiEtc.RefreshRefit();
                        break;
                    }
                // The bool goes to the no-animation display variant, while CV_MISSION_REFRESH
                // below ignores the body.
                case NotiConst.UI_MISSION_DISPLAY:
                    {
                        _Ui.uiInfo.DisplayMissionNoAnima((bool)notification.Body);
                        break;
                    }
                case NotiConst.CV_MISSION_REFRESH:
                    {
                        _Ui.uiInfo.RefreshMission();
                        break;
                    }
                // The Ke cases reach uiStopTime with three body shapes: none for refresh, an
                // object[] argument pack for collect, and a float for add. A double body such as
                // 2.0 fails the float unbox, while 2f succeeds.
                case NotiConst.CV_KE_REFRESH:
                    {
                        _Ui.uiStopTime.KePointRefresh();
                        break;
                    }
                case NotiConst.CV_KE_COLLECT:
                    {
                        _Ui.uiStopTime.KeCollect((object[])notification.Body);
                        break;
                    }
                case NotiConst.CV_KE_ADD:
                    {
                        _Ui.uiStopTime.AddKe((float)notification.Body);
                        break;
                    }
                case NotiConst.CV_ITEM_REFRESH:
                    {
                        _Ui.uiItem.RefreshItems();
                        break;
                    }
                case NotiConst.CV_TIPTEXT_SHOW:
                    {
                        _Ui.uiInfo.ShowTextTip((string)notification.Body);
                        break;
                    }
                // Add and remove both pass a List<ItemData> to uiInfo. A null body casts to a null
                // list, which is handed on unchanged.
                case NotiConst.CV_TIPITEM_ADD:
                    {
                        _Ui.uiInfo.AddItemTips((List<ItemData>)notification.Body);
                        break;
                    }
                case NotiConst.CV_TIPITEM_REMOVE:
                    {
                        _Ui.uiInfo.RemoveItemTips((List<ItemData>)notification.Body);
                        break;
                    }
                // SkillFocus receives an object[] whose element layout this mediator does not
                // check; uiSkill.SkillFocus decides how it is read.
                case NotiConst.CV_SKILL_FOCUS:
                    {
                        _Ui.uiSkill.SkillFocus((object[])notification.Body);
                        break;
                    }
                case NotiConst.CV_SKILL_REFRESH_ALL:
                    {
                        _Ui.uiSkill.SkillRefreshAll();
                        break;
                    }
                case NotiConst.CV_HERO_HP:
                    {
                        _Ui.uiRole.RefreshHPHero();
                        break;
                    }
                case NotiConst.CV_HERO_REFIT_INIT:
                    {
                        _Ui.InitBulletRefit();
                        break;
                    }
                case NotiConst.CV_HERO_REFIT_REFRESH:
                    {
                        _Ui.RefreshBulletRefit();
                        break;
                    }
                // Most cooldown cases take a single float, but CV_SID_CD_DOLL takes an object[]
                // and CV_SID_CD_QIJIAN takes a float[]. A plain float sent to either of those
                // fails its reference cast with InvalidCastException.
                case NotiConst.CV_HERO_CD_DODGE:
                    {
                        _Ui.StartDodgeCD((float)notification.Body);
                        break;
                    }
                case NotiConst.CV_SID_CD_NAILGUN:
                    {
                        _Ui.StartXCD((float)notification.Body);
                        break;
                    }
                case NotiConst.CV_SID_CD_REFITBULLET:
                    {
                        _Ui.RefitBulletCD((float)notification.Body);
                        break;
                    }
                case NotiConst.CV_SID_CD_JUJI:
                    {
                        _Ui.StartBulletCD((float)notification.Body);
                        break;
                    }
                case NotiConst.CV_SID_CD_DOLL:
                    {
                        _Ui.DollCD((object[])notification.Body);
                        break;
                    }
                case NotiConst.CV_SID_CD_QIJIAN:
                    {
                        _Ui.QiDongCD((float[])notification.Body);
                        break;
                    }
                case NotiConst.CV_SID_CD_SHOUHU:
                    {
                        _Ui.ShieldCD((float)notification.Body);
                        break;
                    }
                // These cases go to uiRole, except CV_SHILING_REFRESHUI, which is handled on
                // UIGame itself.
                case NotiConst.CV_SHILING_HP:
                    {
                        _Ui.uiRole.RefreshHPTori();
                        break;
                    }
                case NotiConst.CV_SHILING_STATE:
                    {
                        // The body must be a boxed EToriState. From this path, RefreshToriState is
                        // called with false as its second argument.
                        _Ui.uiRole.RefreshToriState((EToriState)notification.Body, false);
                        break;
                    }
                case NotiConst.CV_SHILING_REFRESHUI:
                    {
                        _Ui.RefreshShiLingUI();
                        break;
                    }
                case NotiConst.CV_SHILING_SKILL_DISPLAY:
                    {
                        // The body is unboxed to EPlayerId, so it must carry that enum value
                        // rather than, for example, a string name.
                        _Ui.uiRole.DisplayShiLingSkill((EPlayerId)notification.Body);
                        break;
                    }
                case NotiConst.CV_SHILING_GAS_REFRESH:
                    {
                        _Ui.uiRole.RefreshGas();
                        break;
                    }
                case NotiConst.CV_TEAMMATE_HP:
                    {
                        _Ui.uiRole.RefreshHPTeammate();
                        break;
                    }
                // TimeStopMax takes no body, while the remaining time-stop cases each forward one
                // bool flag to uiStopTime.
                case NotiConst.CV_TIMESTOP_MAX:
                    {
                        _Ui.uiStopTime.TimeStopMax();
                        break;
                    }
                case NotiConst.CV_TIMESTOP_USE:
                    {
                        _Ui.uiStopTime.TimeStopStart((bool)notification.Body);
                        break;
                    }
                case NotiConst.CV_TIMESTOP_END:
                    {
                        _Ui.uiStopTime.TimeStopEnd((bool)notification.Body);
                        break;
                    }
                case NotiConst.CV_TIMESTOP_HITCOUNT:
                    {
                        // The bool selects between adding and reducing the hit count inside
                        // TimeStopHitAddOrReduce.
                        _Ui.uiStopTime.TimeStopHitAddOrReduce((bool)notification.Body);
                        break;
                    }
                case NotiConst.CV_TIMESTOP_HITDISPLAY:
                    {
                        _Ui.uiStopTime.DisplayHit((bool)notification.Body);
                        break;
                    }
                // Energy-collection display takes a bool and refresh takes a float. Both are
                // handled on UIGame directly rather than on a panel.
                case NotiConst.CV_ENEGYCOLLECTION_DISPLAY:
                    {
                        _Ui.DisplayEnegyCollection((bool)notification.Body);
                        break;
                    }
                case NotiConst.CV_ENEGYCOLLECTION_REFRESH:
                    {
                        _Ui.RefreshEnegyCollection((float)notification.Body);
                        break;
                    }
                // Buff refresh unboxes an int, while remove, enable and extend below take object[]
                // argument packs whose layout each uiRole method defines.
                case NotiConst.CV_BUFF_REFRESH:
                    {
                        _Ui.uiRole.RefreshBuff((int)notification.Body);
                        break;
                    }
                case NotiConst.CV_BUFF_REMOVE:
                    {
                        _Ui.uiRole.RemoveBuff((object[])notification.Body);
                        break;
                    }
                case NotiConst.CV_BUFF_ENABLE:
                    {
                        _Ui.uiRole.EnableBuff((object[])notification.Body);
                        break;
                    }
                case NotiConst.CV_BUFF_TIMEEXTEND:
                    {
                        _Ui.uiRole.ExtendBuff((object[])notification.Body);
                        break;
                    }
                // Level refresh unboxes an int, so a body boxed as long or short throws
                // InvalidCastException even when its value fits.
                case NotiConst.CV_LEVELUP:
                    {
                        _Ui.uiRole.RefreshLevel((int)notification.Body);
                        break;
                    }
                case NotiConst.CV_MURMUR:
                    {
                        // Murmur receives an object[] argument pack that is passed to uiRole
                        // unchanged.
                        _Ui.uiRole.Murmur((object[])notification.Body);
                        break;
                    }
                // The mask request goes to UIGame.MaskMgr as an object[] without inspection; a
                // null body reaches MaskMgr as null.
                case NotiConst.CV_UIMASK:
                    {
                        _Ui.MaskMgr((object[])notification.Body);
                        break;
                    }
            }
        }
    }
}
