/*
 * Runs an enemy's first skill state. On entry it plays a skill sound chosen by the enemy id. When
 * a motion is requested it picks one of five 技能1 clips from the facing direction. Everything else
 * comes from EnemyStateCombat.
 */
namespace LORVETRO
{
    public class EnemyStateSkill1 : EnemyStateCombat
    {
        public EnemyStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            // Only 史莱姆, 毒莱姆 and 木盾走私犯 have a sound here; any other enemy id leaves None, so
            // nothing is played.
            EAudioId audioID = EAudioId.None;
            switch (enemy.enemyId)
            {
                case EEnemyId.史莱姆:
                    audioID = EAudioId.史莱姆_技能1;
                    break;
                case EEnemyId.毒莱姆:
                    audioID = EAudioId.毒莱姆_技能1;
                    break;
                case EEnemyId.木盾走私犯:
                    audioID = EAudioId.木盾走私犯_技能1;
                    break;
                default:
                    break;
            }
            if (audioID != EAudioId.None)
            {
                Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)audioID);
            }
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            // Eight directions fold into five clips: both diagonals of each half share one clip,
            // and 向左 and 向右 share 左右技能1. A direction outside these cases leaves None, so no motion
            // is played.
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
                case EDirection.向上:
                    motion = EMotion.正上技能1;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下技能1;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右技能1;
                    break;
                default:
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
