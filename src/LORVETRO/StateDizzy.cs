/*
 * A dizzy state. On start it shows the 眩晕 expression, it plays the 眩晕 motion only for players, and
 * it returns to Idle once timeCount passes dizzyTime.
 */
namespace LORVETRO
{
    /// <summary>
    /// 眩晕
    /// </summary>
    public class StateDizzy : StateSequent
    {
        float dizzyTime = 0;
        public StateDizzy(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            OnParam = (data) =>
             {
                 if (data.Length > 0)
                 {
                     dizzyTime = (float)data[0];
                 }
             };
        }
        public override void OnStart()
        {
            base.OnStart();
            // dizzyTime is 1.5 from here on, and that is the limit MyUpdate checks.
            dizzyTime = 1.5f;
            roleCharacter.ShowExpress(ECharacterExpress.眩晕);
        }

        public override void OnMotion()
        {
            // Non-player characters get no motion call from this state.
            if (FTHelper.IsPlayer(roleCharacter.CharacterId))
            {
                roleCharacter.PlayMotion(EMotion.眩晕, 1f);
            }
        }
        public override void MyUpdate()
        {
            base.MyUpdate();
            if (timeCount > dizzyTime)
            {
                Idle();
            }
        }
    }
}
