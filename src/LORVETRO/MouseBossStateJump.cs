// 巨鼠跳砸
using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// Giant mouse ground slam. OnStart raises a dialogue condition and plays one of two sound
    /// clips. HandleHit shows a ground effect sized from attackData.attackRangeA and then runs the
    /// base hit logic. OnMotion picks the 技能1 motion by facing.
    /// </summary>
    public class MouseBossStateJump : EnemyStateCombat
    {
        public MouseBossStateJump(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }
        protected override string GetCustomStateName()
        {
            // The state name comes from RoleStateMouseBoss member names.
            RoleStateMouseBoss state = (RoleStateMouseBoss)currentState;
            return state.ToString();
        }

        public override void OnStart()
        {
            base.OnStart();

            // 台词条件
            GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.巨鼠使用砸地);

            // The int overload of Random.Range excludes its upper bound, so sid is 541 or 542.
            uint sid = (uint)UnityEngine.Random.Range(541, 543);
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(sid, 1f, false, EAudioType.音效);
        }
        public override bool HandleHit()
        {
            // 在自身位置立一个攻击范围
            GameObject effectGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.AttackMouseGround;
            effectGo.transform.position = roleCharacter.transform.position;
            effectGo.SetActive(true);
            // ParticleSize gets three times attackRangeA; a range of 2 gives 6.
            effectGo.transform.GetOrAddComponent<ParticleSize>().Init(attackData.attackRangeA * 3f);
            // Unlike the other hits here, this one defers to the base class and returns its
            // result.
            return base.HandleHit();
        }
        public override void OnMotion()
        {
            // 播放表现动作
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能1;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
