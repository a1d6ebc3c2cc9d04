/*
 * Runs the support smuggler's medical-bottle throw. OnStart aims at SupportTarget, with a small
 * offset, before base setup and plays a sound. EnableCombat(true) draws the optional debug
 * rectangle and launches the cached bottle from the thrower toward that position. Disabling combat
 * does nothing.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class SmuggleSupportStateSkill1 : EnemyStateSkill1
    {
        private Vector3 targetPos;

        public SmuggleSupportStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            // Stays Vector3.zero when there is no SupportTarget, and the bottle is then launched
            // toward that value.
            targetPos = Vector3.zero;
            if (roleCharacter.SupportTarget != null)
            {
                targetPos = roleCharacter.SupportTarget.transform.position.GetPosWithOffset(0.02f);
                roleCharacter.UpdateMoveDirection(targetPos);
            }
            base.OnStart();
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.Smuggle_3_4, 1, false, EAudioType.音效);
        }

        protected override void HandleChart(bool hitFlag)
        {
            // Drawn only when FTConfig.chartEnable is set; it uses a fixed length of 5 and green,
            // unlike the hitRange used by the bomb thrower.
            if (FTConfig.chartEnable)
            {
                Vector3 curPos = roleCharacter.transform.position;
                Transform cacheParent = SingletonMonoBehaviour<GoCacheService>.Instance.GetCacheParent(ECacheFolder.None);
                string goName = roleCharacter.gameObject.name + StateName;
                skillMeshGo = FTGraphic.DrawMeshRectangle(cacheParent, goName, curPos, 5, 0.1f, attackAngle, Color.green);
            }
        }

        public override void EnableCombat(bool flag)
        {
            if (flag)
            {
                HandleChart(false);
                GameObject bottleGo = SingletonMonoBehaviour<GoCacheService>.Instance.MedicalBottle;
                bottleGo.SetActive(true);
                bottleGo.transform.position = roleCharacter.transform.position;
                // Unlike the bomb, the bottle is given no owner, only the target and skill data.
                bottleGo.GetComponent<MedicalBottle>().Init(targetPos, (EnemySkill)attackData);
            }
        }
    }
}
