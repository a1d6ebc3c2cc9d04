/*
 * Base for concurrent states. CacheSequent registers them through AddStateConcurrent, Init loads
 * attackData for currentState, and OnStart logs and shows the state name as HUD text. A subclass
 * ends itself by setting stop. The next MyUpdate then calls OnStop, which clears the flag and
 * removes the state from the character.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class StateConcurrent : CharacterState
    {
        public BasicAttack attackData;
        /// <summary>
        /// Checked after base.MyUpdate, and cleared in OnStop so that the same instance can start
        /// again.
        /// </summary>
        protected bool stop;

        protected override void Init(RoleCharacter character, ERoleState roleState)
        {
            base.Init(character, roleState);
            SetAttackData();
        }

        protected override void CacheSequent()
        {
            roleCharacter.AddStateConcurrent(this);
        }

        protected void SetAttackData()
        {
            // Must run after base.Init, because it reads currentState and roleCharacter.
            attackData = roleCharacter.GetAttackData(currentState);
        }

        public override void MyUpdate()
        {
            base.MyUpdate();

            if (stop)
            {
                OnStop();
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            roleCharacter.Log("被动技能" + StateName + "开始", LogType.Log);
            //State名字
            GameFacade.GetDialogueMgr().HudText(roleCharacter.roleAnima2D.transform, GetCustomStateName(),
                FTGraphic.GetColor((int)currentState));
        }

        public override void OnStop()
        {
            base.OnStop();
            stop = false;
            roleCharacter.RemoveStateConcurrent(this);
        }
    }
}
