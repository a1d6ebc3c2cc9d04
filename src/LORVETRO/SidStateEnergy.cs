/*
 * Energy-gather state for Sid. On start it shows the cached gather effect at quarter scale, 0.2
 * units above the hero's center, and hides it again on stop. The state name comes from
 * RoleStateSid.
 */
using UnityEngine;

namespace LORVETRO
{
    public class SidStateEnergy : StateSequent
    {
        private GameObject effectGo;
        public SidStateEnergy( RoleCharacter character, ERoleState roleState )
        {
            Init(character, roleState);
        }

        protected override string GetCustomStateName()
        {
            return ( (RoleStateSid)currentState).ToString();
        }

        public override void OnStart( )
        {
            base.OnStart();
            effectGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.EnergyGather;
            effectGo.SetActive(true);
            effectGo.transform.localScale = Vector3.one * 0.25f;
            effectGo.transform.position = roleCharacter.GetCenterPos() + new Vector3(0, 0.2f);
        }

        public override void OnStop( )
        {
            base.OnStop();
            // Unity's object check also skips the effect if it was destroyed.
            if (effectGo)
            {
                effectGo.SetActive(false);
            }
        }
    }
}
