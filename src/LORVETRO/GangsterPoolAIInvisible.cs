/*
 * On entry, picks an invisibility time of 2 to 4 seconds and starts 技能3 unless the role is in 怒.
 * Once an attack target exists and timeCount passes that time, it starts 技能2, returns to
 * EAIState.静止 and sets the EnemyAIPolicy attack interval to 0.
 */
using System;
using UnityEngine;

namespace LORVETRO
{
    public class GangsterPoolAIInvisible: AIInvisible
    {
        private float invisibleTime;
        public GangsterPoolAIInvisible(RoleCharacter roleCharacter) : base(roleCharacter)
        {
        }

        // 进入方法
        public override void OnStart()
        {
            base.OnStart();
            invisibleTime = UnityEngine.Random.Range(2f, 4f);
            if (aiRole.sequentState != ERoleState.怒)
            {
                aiRole.SetSequentState(ERoleState.技能3);
            }
        }

        // 常规方法，在一个update里只会占用一个心跳时间
        public override void MyUpdate()
        {
            base.MyUpdate();
            if (aiRole.ATKTarget != null && timeCount > invisibleTime)
            {
                timeCount = 0f;
                aiRole.SetSequentState(ERoleState.技能2);
                aiRole.SetAI(EAIState.静止);
                ((EnemyAIPolicy)aiRole.aiPolicy).SetAttackInterval(0, true);
            }
        }
    }
}
