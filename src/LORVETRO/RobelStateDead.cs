// 罗贝尔死亡
namespace LORVETRO
{
    /// <summary>
    /// Robel death: counts deaths in the scene's OpenData, rewards the first and second defeats,
    /// then plays a facing-dependent death motion followed by CheckToriSeparation.
    /// </summary>
    public class RobelStateDead : EnemyStateDead
    {
        public RobelStateDead(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            reduceOrder = false;
            colliderFlag = true;
            showDustFlag = true;
        }
        public override void OnStart()
        {
            base.OnStart();
            // The counter is incremented before the switch, so the first death reads 1.
            sceneProxy.OpenData.robelDeadTime++;
            EAchievement achievement = EAchievement.None;
            switch (sceneProxy.OpenData.robelDeadTime)
            {
                // First defeat only: strengthens skill 203 for player 红莲, shows a tip with that
                // skill's localized name and sets the achievement 击败罗贝尔.
                case 1:
                    PlayerInfo playerInfo = sceneProxy.GetPlayerInfo(EPlayerId.红莲);
                    int id = 203;
                    playerInfo.skill.AddStrengthen(id, 0, 0);
                    string str = LocalizationService.GetUIText(EUIString.X强化, LocalizationService.GetSkillName(id));
                    Stars.Game.Get().SendNotification("CV_TIPTEXT_SHOW", str);

                    achievement = EAchievement.击败罗贝尔;
                    break;
                // The second defeat unlocks 第二次击败罗贝尔; on the third and later deaths achievement
                // stays None and nothing is saved.
                case 2:
                    achievement = EAchievement.第二次击败罗贝尔;
                    break;
            }
            if (achievement != EAchievement.None)
            {
                SaveService.UpdateAchievement(achievement);
            }
        }
        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.死亡上;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.死亡下;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
            // CheckToriSeparation runs even when no motion was played.
            CheckToriSeparation();
        }
    }
}
