/*
 * Base combat state for the Sohei enemy; it keeps the character cast to Sohei for subclasses and
 * reports state names through the RoleStateSohei enum.
 */
namespace LORVETRO
{
    /// <summary>
    /// 云守僧侣基础状态
    /// </summary>
    public class SoheiStateCombat : EnemyStateCombat
    {
        protected Sohei sohei;

        public SoheiStateCombat(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            sohei = (Sohei)character;
        }

        // 获取自定义状态名称
        protected override string GetCustomStateName()
        {
            return ((RoleStateSohei)currentState).ToString();
        }
    }
}
