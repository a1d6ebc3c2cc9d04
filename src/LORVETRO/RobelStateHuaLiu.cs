/*
 * Robel's HuaLiu attack. OnStart lays out a row of strike points along a 30-degree line through
 * the map centre. MotionEffect starts ShowRange, which keeps one or two points safe and shows
 * range markers on the rest while the animation is paused. NextState spawns HuaLiuAttack damage
 * areas on those same points and goes Idle. In Robel's second period the row has fewer, larger
 * points, a single safe spot and a shorter warning.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
namespace LORVETRO
{
    public class RobelStateHuaLiu : RobelStateCombat
    {
        /// <summary>
        /// All strike points, computed in OnStart.
        /// </summary>
        private Vector3[] effectPosArr;
        /// <summary>
        /// Points that will be hit, that is effectPosArr minus the safe indices. ShowRange fills it
        /// and NextState reads it, so ShowRange must have run first.
        /// </summary>
        private List<Vector3> randomPosArr;
        private float timeShowRange;
        private float hitScale;
        public RobelStateHuaLiu(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }
        public override void OnStart()
        {
            base.OnStart();
            timeShowRange = attackData.stayTime;
            // 没有第二阶段或者不是第二阶段
            int FALL_NUM = 7;
            float AXIS_Y_MIX = -1.3f;
            this.hitScale = 1.3f;
            if (robel.allowAttackPeriod2)
            {
                timeShowRange *= 0.5f;
                FALL_NUM = 6;
                AXIS_Y_MIX = -0.7f;
                this.hitScale = 1.7f;
            }
            Vector3 mapCenterPos = robel.MapCenterPos();
            // 不知道为什么算出来的z轴是不正确的，强制设置
            mapCenterPos.z = robel.transform.position.z;

            effectPosArr = new Vector3[FALL_NUM];
            // 修改效果的点位
            float delta_x = this.hitScale * 1.83f;
            // The row is centred near the map centre and shifted by AXIS_Y_MIX. Normal period:
            // delta_x = 1.3*1.83 = 2.379 and num = 7*2.379*-0.5 - 1.3 = -9.6265, so offsets run
            // from -9.63 to 4.65. Second period: delta_x 3.111 and num -10.033, so offsets run
            // from -10.03 to 5.52.
            float num = FALL_NUM * delta_x * -0.5f + AXIS_Y_MIX;
            for (int i = 0; i < FALL_NUM; i++)
            {
                // The direction is the unit vector at 30 degrees, about (0.866, 0.5), and is the
                // same for every point.
                Vector3 addPos = (Quaternion.Euler(0, 0, 30) * Vector2.right).normalized;
                effectPosArr[i] = mapCenterPos + (num + (delta_x * i)) * addPos;
            }


        }
        public override void OnMotion()
        {
            // 播放表现动作
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能4;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能4;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override void MotionEffect()
        {
            // 生成划流效果提示
            robel.StartCoroutine(ShowRange());
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(582u, 1f, false, EAudioType.音效);
        }

        public override void NextState()
        {
            // 根据剩余位置生成划流伤害
            AttackParam attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
            // Harm is computed once and shared by every spawned area.
            BeAttackParam beAttackParam = robel.CalculateHarm(attackParam);
            // Facing 下右 gives no rotation and normal x scale; any other facing rotates by -60
            // degrees and mirrors x.
            int eulerZ = robel.currentPosDirection == EDirection.下右 ? 0 : -60;
            int eulerX = robel.currentPosDirection == EDirection.下右 ? 1 : -1;
            foreach (var item in randomPosArr)
            {
                GameObject effectGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.HuaLiuAttack;
                effectGo.SetActive(true);
                effectGo.transform.position = item;
                effectGo.transform.localEulerAngles = new Vector3(0, 0, eulerZ);
                // Scale is hitScale, 1.3 normally or 1.7 in the second period, with the x sign
                // taken from the facing.
                effectGo.transform.localScale = new Vector3(eulerX, 1, 1) * hitScale;
                effectGo.transform.GetOrAddComponent<RangeAttack>().Init(beAttackParam, true);
            }
            //直接闲置，伤害在范围生成说明后结束倒计时后造成
            Idle();
        }
        private IEnumerator ShowRange()
        {
            robel.roleAnima2D.PauseMotion();
            // 随机选出不产生伤害的安全位置
            List<int> temps = new List<int>();
            // One random index is always safe. Outside the second period the next index is safe
            // too, wrapping around, so 6 of 7 leaves 6 and 0 safe.
            int randomIndex = Random.Range(0, effectPosArr.Length);
            temps.Add(randomIndex);
            int nextIndex = (randomIndex + 1) % effectPosArr.Length;
            if (!robel.allowAttackPeriod2)
            {
                temps.Add(nextIndex);
            }

            randomPosArr = new List<Vector3>();
            for (int i = 0; i < effectPosArr.Length; i++)
            {
                if (!temps.Contains(i))
                {
                    randomPosArr.Add(effectPosArr[i]);
                }
            }
            List<GameObject> effectGoList = new List<GameObject>();
            foreach (var item in randomPosArr)
            {
                GameObject effectGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.HuaLiuRange;
                effectGo.SetActive(true);
                effectGo.transform.position = item;
                // Markers are 1.3 times the damage scale, for example 1.3*1.3 = 1.69 in the normal
                // period.
                effectGo.transform.localScale = Vector3.one * hitScale * 1.3f;
                effectGoList.Add(effectGo);
            }

            // Markers stay for timeShowRange, which is stayTime or half of it in the second
            // period; then they are hidden and the animation resumes.
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(timeShowRange);
            foreach (var item in effectGoList)
            {
                item.SetActive(false);
            }
            robel.roleAnima2D.ResumeMotion();
        }
    }
}
