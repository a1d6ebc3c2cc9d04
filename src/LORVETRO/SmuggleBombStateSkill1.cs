/*
 * Runs the bomb smuggler's throw. OnStart records a slightly offset target position and turns
 * toward it before base setup. When combat is enabled, EnableCombat draws the optional debug
 * rectangle, launches the cached bomb object from the thrower toward targetPos and plays the throw
 * sound. Disabling combat does nothing and does not reach the base implementation.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class SmuggleBombStateSkill1 : EnemyStateSkill1
    {
        private Vector3 targetPos;

        public SmuggleBombStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            // Stays Vector3.zero when GetTargetPos returns null, and that value is then what the
            // bomb receives as its target.
            targetPos = Vector3.zero;
            Vector3? targetNull = roleCharacter.GetTargetPos();
            if (targetNull != null)
            {
                // Offsets the target by 0.02 using GetPosWithOffset.
                targetPos = targetNull.Value.GetPosWithOffset(0.02f);
                roleCharacter.UpdateMoveDirection(targetPos);
            }
            base.OnStart();
        }

        protected override void HandleChart(bool hitFlag)
        {
            // Drawn only when FTConfig.chartEnable is set; the red rectangle uses the skill's
            // hitRange and the current attackAngle.
            if (FTConfig.chartEnable)
            {
                Vector3 curPos = roleCharacter.transform.position;
                Transform cacheParent = SingletonMonoBehaviour<GoCacheService>.Instance.GetCacheParent(ECacheFolder.None);
                string goName = roleCharacter.gameObject.name + StateName;
                skillMeshGo = FTGraphic.DrawMeshRectangle(cacheParent, goName, curPos, ((EnemySkill)attackData).hitRange, 0.1f, attackAngle, Color.red);
            }
        }

        public override void EnableCombat(bool flag)
        {
            if (flag)
            {
                HandleChart(false);
                GameObject bombGo = SingletonMonoBehaviour<GoCacheService>.Instance.Bomb;
                bombGo.SetActive(true);
                bombGo.transform.position = roleCharacter.transform.position;
                // The bomb is given the recorded target, the thrower as owner and the skill data.
                bombGo.GetComponent<EnemyBomb>().Init(targetPos, roleCharacter, (EnemySkill)attackData);
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.Smuggle_1_1, 1, false, EAudioType.音效);
            }
        }
    }
}
