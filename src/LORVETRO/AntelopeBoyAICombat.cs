/*
 * Runs a five-attack combo around the target. On entry it builds five points 1 unit from the
 * target, at 60, -60, 30, -30 and 0 degrees from the target-to-role direction. Then, on each
 * update where the role is free, it starts the next attack aimed at the next point. After a random
 * first pick, attacks strictly alternate between 技能1 and 技能2. After the fifth attack, or at once
 * when there is no target on entry, the role returns to EAIState.静止. OnEnd stops further attacks.
 */
using System;
using UnityEngine;

namespace LORVETRO
{
    public class AntelopeBoyAICombat: AICombat
    {
        private   int     attackCount;
        private   int     maxCount;
        private   ERoleState lastAttackState;
        private   bool    enableAttack;
        private   Vector3[] posArr;
        public AntelopeBoyAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
        {
        }

        // 进入方法
        public override void OnStart()
        {
            base.OnStart();
            attackCount = 0;
            lastAttackState = ERoleState.None;
            var result = InitPosArr();
            if (result)
            {
                enableAttack = true;
            }
            else
            {
                aiRole.SetAI(EAIState.静止);
            }
        }

        public override void OnEnd()
        {
            base.OnEnd();
            enableAttack = false;
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            if (enableAttack)
            {
                // This check returns before posArr[attackCount] is read, so the index never
                // reaches maxCount.
                if (attackCount >= maxCount)
                {
                    aiRole.SetAI(EAIState.静止);
                    return;
                }
                if (aiRole.IsFree())
                {
                    aiRole.SetSequentState(GetAttackState(), posArr[attackCount]);
                    attackCount += 1;
                }
            }
        }

        private bool InitPosArr()
        {
            Vector3? targetPos = aiRole.GetTargetPos();
            if (targetPos != null)
            {
                float[] angleArr = new []{60f, -60f, 30f, -30f, 0f};
                maxCount = angleArr.Length;
                posArr = new Vector3[maxCount];
                Vector3 curPos = aiRole.transform.position;
                Vector3 targetVec = (Vector3)targetPos;
                Vector3 dirVec = (curPos - targetVec).normalized;
                for (var i = 0; i < maxCount; ++i)
                {
                    Vector3 realVec = (Quaternion.Euler(0, 0, angleArr[i]) * dirVec).normalized;
                    // Each point is exactly 1 unit from the target. The rotation is about z, so
                    // the fan lies in the x-y plane.
                    posArr[i] = targetVec + realVec * 1f;
                }

                return true;
            }
            return false;
        }

        private ERoleState GetAttackState()
        {
            var keyArr = new[] { ERoleState.技能1, ERoleState.技能2 };
            var resultArr = new System.Collections.Generic.List<ERoleState>();
            resultArr.AddRange(keyArr);
            if (lastAttackState != ERoleState.None)
            {
                resultArr.Remove(lastAttackState);
            }
            var index = UnityEngine.Random.Range(0, resultArr.Count);
            lastAttackState = resultArr[index];
            return lastAttackState;
        }
    }
}
