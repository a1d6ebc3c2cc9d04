/*
 * Moves the hero along a stair. On entry the hero is snapped onto the stair's x position. Each
 * frame, vertical input moves the hero up or down with x locked, and the climb animation and sound
 * play only while the stick is pushed past the threshold.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 台阶-状态
    /// </summary>
    public class HeroStateClimbStair : StateSequent
    {
        private Hero hero;

        private float stairX;

        public HeroStateClimbStair(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            hero = (Hero)character;
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateHero)currentState).ToString() ?? "";
        }

        protected override void InitEffectSound()
        {
            // Random.Range with integers excludes the upper bound, so the id is one of 417 to 420.
            effectSoundId = (uint)Random.Range(417, 421);
            base.InitEffectSound();
            effectSound.pitch = 2f;
        }

        public override void OnStart()
        {
            base.OnStart();
            // The stair's x is stored once, and every movement step reuses it so the hero cannot
            // drift sideways.
            stairX = hero.nowStair.transform.position.x;
            var startPos = hero.transform.position;
            startPos.x = stairX;
            hero.transform.position = startPos;
        }

        public override void OnMotion()
        {
            hero.PlayMotion(EMotion.跳跃待机, 1f);
        }

        public void CheckPlayerMove()
        {
            float v = InputService.GetMoveV();
            if (Mathf.Abs(v) > FTConfig.JoystickThreashold)
            {
                hero.roleAnima2D.ResumeMotion();
                Vector3 pos = hero.transform.position;
                // Height changes by input times base speed times frame time: v 0.5, speed 4 and a
                // 0.02 s frame give 0.04 units.
                float h = pos.y + v * hero.info.attr.MoveSpeedBase * Time.deltaTime;
                hero.transform.position = new Vector3(stairX, h, pos.z);
                PlayEffectSound();
            }
            else
            {
                // Without input, the animation freezes mid-climb and the sound stops.
                hero.roleAnima2D.PauseMotion();
                StopEffectSound(true);
            }
        }

        public override void MyUpdate()
        {
            // base.MyUpdate is not called; only the climbing input runs each frame.
            CheckPlayerMove();
        }
    }
}
