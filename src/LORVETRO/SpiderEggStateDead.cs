/*
 * Death state for the spider egg. When it is entered with HP still above zero, it plays the death
 * motion and sound; otherwise it just hides the egg. The death callback spawns enemy id 1022 at
 * the egg's position and level, then hides the egg.
 */
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// 死状态
    /// </summary>
    public class SpiderEggStateDead : EnemyStateDead
    {
        public SpiderEggStateDead(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnMotion()
        {
            if (enemy.info.attr.HP > 0)
            {
                enemy.PlayMotion(EMotion.死亡);
                AudioSystem.Get().PlayClipByVolumePercent(591u, 1.0f);
                CheckToriSeparation();
            }
            else
            {
                enemy.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 死亡回调
        /// </summary>
        public override void OnDead()
        {
            EnemyService enemyService = EnemyService.Instance;
            // No owner is passed, and the new enemy takes this egg's level and position.
            enemyService.CreateEnemy(1022, enemy.level, null, enemy.transform.position);
            enemy.gameObject.SetActive(false);
        }
    }
}
