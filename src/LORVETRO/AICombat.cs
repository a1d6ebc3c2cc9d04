/*
 * Default combat behaviour that adds nothing to the base: its constructor tags itself 战斗, keeps
 * the character and registers with it via AddAI.
 */
namespace LORVETRO
{
    /// <summary>
    /// AICombat.cs
    /// 战斗AI
    /// </summary>
    public class AICombat : AIBehaviour
    {
        //初始化方法
        public AICombat(RoleCharacter roleCharacter)
        {
            behaviour = EAIState.战斗;
            aiRole = roleCharacter;
            aiRole.AddAI(behaviour, this);
        }

    }
}
