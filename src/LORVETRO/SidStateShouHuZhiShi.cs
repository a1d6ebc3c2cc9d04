/*
 * On its hit frame, activates a cached 守护指示 object at Sid's assistant position, initializes it
 * with the state's PlayerPhysics data and Sid, then calls ConsumeAccumurate. Its motion is a
 * single fixed clip played regardless of direction.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 守护指示
    /// </summary>
    public class SidStateShouHuZhiShi : HeroStateCombat
    {
        Sid sid;

        public SidStateShouHuZhiShi(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            sid = (Sid)character;
        }

        protected override void Init(RoleCharacter character, ERoleState roleState)
        {
            // weaponItemId must be set before base.Init runs, so that the base initializes with
            // the 守护指示 id.
            weaponItemId = (uint)EItemId.守护指示;
            base.Init(character, roleState);
        }
        public override bool HandleHit()
        {
            var go = GoCacheService.Instance.AttackShouHuZhiShi;
            go.SetActive(true);

            go.transform.position = sid.roleAnima2D.GetAssistantPosition();

            var comp = go.transform.GetOrAddComponent<ShouHuZhiShi>();
            // The cast throws if attackData is not PlayerPhysics.
            comp.Init((PlayerPhysics)attackData, sid);

            // 消耗这个魔力除尽
            sid.ConsumeAccumurate();

            return false;
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.射击守护指示, 1f);
        }
    }
}
