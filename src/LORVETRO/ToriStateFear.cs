/*
 * A fear state for a ShiLing. On start the head is lowered, the 蛇 expression is shown, a
 * CV_SHILING_STATE notification with 害怕 is sent and a guide is checked. On stop the head is reset
 * and the 舒一口气 expression is shown. While the state lasts, a 裂伤 buff is removed once it has been
 * present longer than the table's laceration interval.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 害怕
    /// </summary>
    public class ToriStateFear : StateSequent
    {
        public Transform fearSource;

        /// <summary>
        /// The time the current 裂伤 buff has been present. It is cleared whenever no such buff
        /// exists, so a new buff starts a full interval.
        /// </summary>
        float buffTimeCount = 0;
        float intervalLaceration;
        ShiLing shiLing;
        public ToriStateFear(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            intervalLaceration = Stars.SingletonMonoBehaviour<TableService>.Instance.GetLacerationInterval();
            shiLing = character as ShiLing;
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateShiLing)currentState).ToString() ?? "";
        }
        public override void OnStart()
        {
            base.OnStart();
            shiLing.OffsetHead(new Vector3(0, -0.4f, 0));
            shiLing.ShowExpress(ECharacterExpress.蛇);

            Stars.Game.Get().SendNotification("CV_SHILING_STATE", EToriState.害怕);
            sceneProxy.CheckAndOpenGuide(EGameGuide.托莉行动状态);
        }

        public override void OnStop()
        {
            base.OnStop();
            shiLing.OffsetHead(Vector3.zero);
            shiLing.ShowExpress(ECharacterExpress.舒一口气);
        }
        public override void OnMotion()
        {
            shiLing.PlayMotion(EMotion.蹲姿闲置, 1f);
        }
        public override void MyUpdate()
        {
            base.MyUpdate();
            BuffInfo info = shiLing.info.GetBuff(EBuff.裂伤);
            if (info != null)
            {
                buffTimeCount += Time.deltaTime;
                // With an interval of 3, the buff is removed on the first frame after 3 seconds of
                // continuous presence, and counting starts over.
                if (buffTimeCount > intervalLaceration)
                {
                    buffTimeCount = 0;
                    shiLing.info.DeleteBuff(info, shiLing);
                }
            }
            else
            {
                buffTimeCount = 0;
            }
        }
    }
}
