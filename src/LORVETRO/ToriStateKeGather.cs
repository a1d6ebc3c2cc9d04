/*
 * Shows a pooled KeGather effect while this state is active. OnStart enables it at quarter scale,
 * 0.2 above the character's center, and OnStop hides it.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ToriStateKeGather : StateSequent
    {
        GameObject effectGo;
        public ToriStateKeGather(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateShiLing)currentState).ToString() ?? "";
        }
        public override void OnStart()
        {
            base.OnStart();
            effectGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.KeGather;
            effectGo.SetActive(true);
            effectGo.transform.localScale = Vector3.one * 0.25f;
            effectGo.transform.position = roleCharacter.GetCenterPos() + new Vector3(0, 0.2f, 0);
        }

        public override void OnStop()
        {
            base.OnStop();
            // Unity's object check skips hiding when OnStart never assigned the effect or the
            // object has been destroyed.
            if (effectGo)
            {
                effectGo.SetActive(false);
            }
        }
    }
}
