// 倒地硬直
using UnityEngine;
using System.Collections;

namespace LORVETRO
{
    /// <summary>
    /// Down state for MantaHuman: MotionMove drops the model to local zero in a short coroutine,
    /// and NextState calls FallToGround before leaving.
    /// </summary>
    public class MantaHumanStateDown : StateSequent
    {
        private MantaHuman mantaHuman;
        public MantaHumanStateDown(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            this.mantaHuman = (MantaHuman)character;
        }
        public override void NextState()
        {
            // FallToGround runs before base.NextState, so it takes effect before the base class
            // moves on from this state.
            mantaHuman.FallToGround();
            base.NextState();
        }
        public override void MotionMove()
        {
            // The coroutine runs on the character's MonoBehaviour, independent of whether this
            // state is still current.
            mantaHuman.StartCoroutine(IEFall());
        }
        IEnumerator IEFall()
        {
            // 逐帧下落
            float fallTimeCount = 0;
            // The fall lasts two frames' worth of time; for example, 2/30 ≈ 0.067 s if FrameRate
            // is 30.
            float fallTimeMax = 2f / FTConfig.FrameRate;
            Vector3 posStart = mantaHuman.modelParent.localPosition;
            Vector3 posEnd = Vector3.zero;
            while (fallTimeCount < fallTimeMax)
            {
                // Moves modelParent linearly from its starting local position toward zero.
                mantaHuman.modelParent.localPosition = Vector3.Lerp(posStart, posEnd, fallTimeCount / fallTimeMax);
                yield return null;
                // Time only counts while time is not stopped, so the model hangs in place during a
                // time stop.
                if (FTConfig.stopTimeFlag == false)
                {
                    fallTimeCount += Time.deltaTime;
                }
            }
            // 最后一帧可能时间已经超出，强制在这里设置
            mantaHuman.modelParent.localPosition = posEnd;
            // 落地特效
            GameObject dustDrop = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.DustDrop;
            dustDrop.SetActive(true);
            // Because modelParent's local position is now zero, the dust lands at its parent's
            // origin.
            dustDrop.transform.position = mantaHuman.modelParent.position;
        }
        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            // Only the four diagonal directions choose a motion; any other direction leaves None
            // and nothing is played.
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.下落上;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.下落下;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
