/*
 * Base class for per-character states. Init fetches the SceneProxy, stores the state value and the
 * owning RoleCharacter, then calls the CacheSequent hook. MyUpdate adds frame time to timeCount
 * unless FTConfig.stopTimeFlag is set and the owner is not a time soul. OnStart zeroes timeCount
 * and OnStop destroys any skillMeshGo.
 */
using UnityEngine;

namespace LORVETRO
{
    public class CharacterState
    {
        protected SceneProxy sceneProxy;

        /// <summary>
        /// States up to FTConfig.commonStateEnd are named from ERoleState; higher values are
        /// role-specific and go through GetCustomStateName, which subclasses override to cast to
        /// their own enum.
        /// </summary>
        protected string StateName
        {
            get
            {
                if ((int)this.currentState <= FTConfig.commonStateEnd)
                {
                    return this.currentState.ToString();
                }
                else return this.GetCustomStateName();
            }
        }

        protected virtual string GetCustomStateName() => this.currentState.ToString();


        public ERoleState currentState = ERoleState.闲置;
        public float timeCount = 0;
        protected RoleCharacter roleCharacter;
        protected GameObject skillMeshGo;

        public delegate void InitCallBack(params object[] data);
        /// <summary>
        /// Callback that callers invoke with loose arguments; subclasses cast each entry to the
        /// type they expect.
        /// </summary>
        public InitCallBack OnParam;

        protected virtual void Init(RoleCharacter character, ERoleState roleState)
        {
            sceneProxy = Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            this.currentState = roleState;
            this.roleCharacter = character;

            CacheSequent();
        }

        protected virtual void CacheSequent()
        {
        }

        public virtual void MyUpdate()
        {
            bool flag = true;
            if (FTConfig.stopTimeFlag && !FTHelper.IsTimeSoul(roleCharacter.CharacterId))
            {
                flag = false;
            }

            if (flag)
            {
                this.timeCount += Time.deltaTime;
            }
        }

        /// <summary>
        /// 开始状态
        /// </summary>
        public virtual void OnStart()
        {
            this.timeCount = 0;
        }

        /// <summary>
        /// 结束状态
        /// </summary>
        public virtual void OnStop()
        {
            // The reference is cleared as well, so a second OnStop does not destroy again.
            if (this.skillMeshGo != null)
            {
                GameObject.Destroy(this.skillMeshGo);
                this.skillMeshGo = null;
            }
        }

        public virtual void OnDestroy()
        {

        }
    }
}
