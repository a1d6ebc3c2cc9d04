/*
 * Holds the role idle for the stayTime from its AI settings while showing the 睡着 expression, then
 * returns it to EAIState.静止.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 【盔甲人】行为
    /// </summary>
    public class ArmadilloAIHalt: AIHalt
    {
        private GameObject expressGo;
        private float timeBreak;
        
        public ArmadilloAIHalt(RoleCharacter roleCharacter): base(roleCharacter)
        {
            timeBreak = roleCharacter.aiPolicy.aiSetting.stayTime;
        }

        // 进入方法
        public override void OnStart()
        {
            base.OnStart();
            aiRole.StartIdle();
            // The expression is created only when none is active. Its animator speed is 2 /
            // stayTime, so a stayTime of 4 plays it at half speed.
            if (expressGo == null || !expressGo.activeSelf)
            {
                expressGo = aiRole.ShowExpress(ECharacterExpress.睡着);
                var animator = expressGo.GetComponent<Animator>();
                animator.speed = 2f / timeBreak;
            }
        }

        // 常规方法，在一个update里只会占用一个心跳时间
        public override void MyUpdate()
        {
            base.MyUpdate();
            if (timeCount > timeBreak)
            {
                aiRole.SetAI(EAIState.静止);
            }
        }
    }
}
