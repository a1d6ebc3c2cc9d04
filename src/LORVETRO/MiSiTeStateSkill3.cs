/*
 * 米斯蒂's third skill, which throws a pipe. DropPipe turns a position string into an offset and
 * places the pooled pipe relative to the model, scaled to the model's size. It then throws the
 * pipe along the target angle with the enemy skill's speed, stay time and damage.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 米斯蒂-技能3 神速铁管
    /// </summary>
    public class MiSiTeStateSkill3 : StateCombat
    {
        public MiSiTeStateSkill3(RoleCharacter character,ERoleState roleState)
        {
            Init(character,roleState);
        }

        public void DropPipe(string posStr)
        {
            Vector3 pos = FTHelper.TranslatePosString(posStr,roleCharacter.directionX);
            // attackData must be an EnemySkill or this cast throws.
            EnemySkill skillData = (EnemySkill)attackData;
            BeAttackParam param = new BeAttackParam(roleCharacter, skillData.harm, skillData.beAttackedMove);
            var pipe = GoCacheService.Instance.Pipe;
            pipe.SetActive(true);
            float scaleY = roleCharacter.roleAnima2D.transform.localScale.y;
            pipe.transform.localScale = Vector3.one * scaleY;
            // The offset is scaled with the model: a Y scale of 0.8 turns an offset of (1, 2, 0)
            // into (0.8, 1.6, 0).
            pipe.transform.position = roleCharacter.roleAnima2D.transform.position + pos * scaleY;
            pipe.transform.GetComponent<PipeProp>().Throw(roleCharacter.GetTargetAngle(), skillData.propSpeed, skillData.stayTime, param);
        }
    }
}
