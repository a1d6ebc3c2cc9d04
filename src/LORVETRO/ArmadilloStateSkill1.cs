/*
 * Charge skill for the Armadillo. On each update while timeCount is below stayTime, it steps the
 * enemy toward its target pos at moveSpeed. It ends in Idle when the map blocks the step, when the
 * step touches a Player (who is harmed and pushed back), or when stayTime is reached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class ArmadilloStateSkill1 : EnemyStateSkill1
    {
        public ArmadilloStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void MyUpdate()
        {
            // When time is frozen, the whole update is skipped, including base.MyUpdate.
            if (FTConfig.stopTimeFlag)
                return;
            base.MyUpdate();
            if (timeCount < attackData.stayTime)
            {
                var from = enemy.transform.position;
                // GetTargetPos must return a value here, since .Value on an empty nullable throws.
                // A step is moveSpeed * deltaTime, for example 10 * 0.02 = 0.2 units, and
                // MoveTowards never passes the target.
                var to = Vector3.MoveTowards(from,
                    enemy.GetTargetPos().Value, attackData.moveSpeed * Time.deltaTime);
                enemy.UpdateMoveDirection(to);
                OnMotion();
                if (!FTGraphic.CheckMapRangeBlock(enemy, from, to))
                {
                    enemy.transform.position = to;
                    //射线检测是否碰到人
                    var hit = FTGraphic.CheckRoleBlock(this.roleCharacter, to);
                    if (hit != null)
                    {
                        // A blocking hit that is not a Player lets the charge continue.
                        var target = hit.Value.collider.GetComponentInParent<Player>();
                        if (target)
                        {
                            var attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
                            enemy.AttackHarm(new List<Character> { target }, attackParam);
                            target.BeAttackMove(enemy.transform.position, attackData.beAttackedMove);
                            Idle();
                        }
                    }
                }
                else
                {
                    Idle();
                }
            }
            else
            {
                Idle();
            }
        }
    }
}
