/*
 * A ShiLing concurrent state that shows a KeBurst effect following the model centre for as long as
 * both the ke pool and the stop-time counter stay at their maximums. MyUpdate ends it as soon as
 * either counter drops, and OnStop hides the effect through the reference stored on ShiLing.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class ShiLingStateKeBurst : StateConcurrent
    {
        private float keMax;
        private PlayerData playerData;
        private ShiLing shiLing;

        public ShiLingStateKeBurst(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            // keMax is read from the table once, at construction.
            keMax = SingletonMonoBehaviour<TableService>.Instance.GetKeMax();
            playerData = sceneProxy.PlayerData;
            shiLing = (ShiLing)character;
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateHongLian)currentState).ToString();
        }

        public override void OnStop()
        {
            base.OnStop();
            if (shiLing.keBurstEffect)
            {
                shiLing.keBurstEffect.SetActive(false);
            }
        }

        public override void OnStart()
        {
            base.OnStart();

            var effect = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.KeBurst;
            effect.SetActive(true);
            var follow = effect.transform.GetOrAddComponent<FollowTarget>();
            follow.Init(roleCharacter.modelCenter, Vector3.zero, true);
            shiLing.keBurstEffect = effect;
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            if (FTConfig.stopTimeFlag)
                return;
            // If either counter falls below its maximum, the burst ends. While time is stopped the
            // check is skipped, so the burst cannot end then. A stop set here is acted on by the
            // next frame's base.MyUpdate.
            if (playerData.keCount < keMax || playerData.stopTimeCount < playerData.stopTimeMax)
            {
                stop = true;
            }
        }
    }
}
