/*
 * Shows a charge-up effect that follows a character at a fixed offset. It hides itself when the
 * charge time runs out, when the character is gone or dead, or when the character leaves the state
 * it was in at Init. Init must run first: it records that state, resets the timer and places the
 * effect at once.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 攻击蓄力预备的特效：跟在角色身上（pos 为相对角色的偏移），蓄力 sec 秒后消失；
    /// 与 RoleAnima2D.StopClip 一样，时停中不计时（电影中与时灵除外），角色离开该攻击状态或死亡时提前消失
    /// </summary>
    public class AttackAnimation : MonoBehaviour
    {
        private RoleCharacter roleCharacter;
        private Vector3 offset;
        private float timeMax;
        private float timeCount;
        private ERoleState stateOrigin;

        public void Init(RoleCharacter roleCharacter, Vector3 pos, float sec)
        {
            this.roleCharacter = roleCharacter;
            offset = pos;
            timeMax = sec;
            timeCount = 0;
            stateOrigin = roleCharacter.sequentState;
            transform.position = roleCharacter.transform.position + offset;
        }

        private void Update()
        {
            if (roleCharacter == null || roleCharacter.isDead)
            {
                gameObject.SetActive(false);
                return;
            }
            transform.position = roleCharacter.transform.position + offset;
            // While time is stopped the timer freezes, except during a movie or for the time-soul
            // character, whose charge keeps counting.
            if (!FTConfig.stopTimeFlag || FTConfig.IsMovieRunning || FTHelper.IsTimeSoul(roleCharacter.CharacterId))
            {
                timeCount += Time.deltaTime;
            }
            // The state-change check is skipped during time stop. A state change made then only
            // hides the effect after time resumes, if the state still differs.
            if (timeCount >= timeMax || (roleCharacter.sequentState != stateOrigin && !FTConfig.stopTimeFlag))
            {
                gameObject.SetActive(false);
            }
        }

        private void OnDisable()
        {
            // Dropping the reference means an instance re-enabled without Init hides itself on its
            // first Update.
            roleCharacter = null;
        }
    }
}
