/*
 * A smoke-teleport state. OnParam takes the next state and a destination, then starts a coroutine.
 * The coroutine hides the character by zero scale and places one pooled smoke effect at the start
 * and one at the destination. After 0.2 seconds it moves the character there, restores its scale
 * and calls NextState. OnStart plays a sound and grants 1.5 of auto invincibility.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    public class ToriStateBoloGrenadet : StateSequent
    {
        Vector3 dogeeTarget;
        public ToriStateBoloGrenadet(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            OnParam = (data) =>
            {
                // data[0] must be an ERoleState and data[1] a Vector3. The coroutine starts here,
                // as soon as the parameters arrive.
                nextState = (ERoleState)data[0];
                dogeeTarget = (Vector3)data[1];
                roleCharacter.StartCoroutine(SmokeShell());
            };
        }

        protected override string GetCustomStateName()
        {
            // Names the state by its RoleStateShiLing value instead of its ERoleState value.
            return ((RoleStateShiLing)currentState).ToString() ?? "";
        }
        public override void OnStart()
        {
            base.OnStart();
            AudioSystem.Get().PlayClipByVolumePercent(520u,
                1f, false, EAudioType.音效, 0f);
            roleCharacter.AutoInvincible(1.5f);
        }

        IEnumerator SmokeShell()
        {
            Vector3 nowScale = roleCharacter.transform.localScale;
            // If the scale is already zero, restoring it would leave the character hidden, so one
            // is used instead.
            if (nowScale == Vector3.zero)
            {
                nowScale = Vector3.one;
            }
            roleCharacter.transform.localScale = Vector3.zero;
            Vector3 originPos = roleCharacter.transform.position;
            Vector3 posEnd = dogeeTarget;

            GameObject smoke1 = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetSmokeShell(1);
            smoke1.SetActive(true);
            GameObject smoke2 = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetSmokeShell(2);
            smoke2.SetActive(true);
            Transform tran1 = smoke1.transform;
            Transform tran2 = smoke2.transform;
            tran1.position = originPos;

            roleCharacter.HeadWord(EHeadWord.嗵);

            tran2.position = posEnd;
            // WaitForSeconds runs on scaled time, so a changed time scale changes this delay.
            yield return new WaitForSeconds(0.2f);
            roleCharacter.transform.position = posEnd;
            roleCharacter.transform.localScale = nowScale;
            // This particular next state gets an extra 0.4 wait before NextState.
            if (nextState == (ERoleState)104)
            {
                yield return new WaitForSeconds(0.4f);
            }
            NextState();
        }


    }
}
