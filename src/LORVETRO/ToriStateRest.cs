/*
 * A rest state for a ShiLing. Entering it shows the 休息 expression, lowers the head, clears the
 * attack target and sends CV_SHILING_STATE with 休息. Leaving it undoes these and sends None. The
 * motion depends on autoIdleOnRestEnd and on whether enemies exist. In automatic rest the
 * character returns to Idle once HP is full. While resting, a 裂伤 buff is removed after the
 * laceration interval.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ToriStateRest : StateSequent
    {
        ShiLing shiLing;

        float buffTimeCount = 0;
        float intervalLaceration;

        public ToriStateRest(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            shiLing = roleCharacter as ShiLing;
            intervalLaceration = Stars.SingletonMonoBehaviour<TableService>.Instance.GetLacerationInterval();
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateShiLing)currentState).ToString() ?? "";
        }
        public override void OnStart()
        {
            base.OnStart();
            roleCharacter.ShowExpress(ECharacterExpress.休息);
            roleCharacter.OffsetHead(new Vector3(0, -0.4f, 0));
            shiLing.SetAttackTarget(null);
            Stars.Game.Get().SendNotification("CV_SHILING_STATE", EToriState.休息);
        }

        public override void OnStop()
        {
            base.OnStop();
            shiLing.ShowExpress(ECharacterExpress.舒一口气);
            roleCharacter.OffsetHead(Vector3.zero);
            shiLing.SetAttackTarget(null);
            Stars.Game.Get().SendNotification("CV_SHILING_STATE", EToriState.None);
        }
        public override void OnMotion()
        {
            EMotion eMotion = EMotion.None;
            // Automatic rest uses a crouched idle. A manual rest picks 抢夺 when enemies exist and
            // 抢夺2 otherwise.
            if (shiLing.autoIdleOnRestEnd)
            {
                eMotion = EMotion.蹲姿闲置;
            }
            else
            {
                if (Stars.SingletonMonoBehaviour<EnemyService>.Instance.HasEnemy)
                {
                    eMotion = EMotion.抢夺;
                }
                else
                {
                    eMotion = EMotion.抢夺2;
                }
                // A manual rest at an HP rate of 0.3 or less updates the achievement unless
                // achievement 39 is already open. For example, 0.25 qualifies and 0.31 does not.
                if (!SaveService.SystemSave.CheckAchievementOpen(39) && roleCharacter.GetHpRate() <= 0.3f)
                {
                    SaveService.UpdateAchievement(EAchievement.托莉低血手动休息一次);
                }
            }
            shiLing.PlayMotion(eMotion, 1f);
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            // The flag is cleared before Idle so this check cannot fire again, and the default
            // attack target is reset afterwards.
            if (shiLing.autoIdleOnRestEnd && roleCharacter.GetHpRate() >= 1f)
            {
                shiLing.autoIdleOnRestEnd = false;
                Idle();
                PlayerService.Instance.ToriDefaultATKTarget(null);
            }

            // The timer only runs while a 裂伤 buff exists, and it restarts once the buff is gone.
            BuffInfo info = shiLing.info.GetBuff(EBuff.裂伤);
            if (info != null)
            {
                buffTimeCount += Time.deltaTime;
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
