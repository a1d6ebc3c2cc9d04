/*
 * Special attack state for Sid that reads the player's refitId fresh on each start. Its coroutines
 * use TimerService waits. IEChain sends Sid's harmCount as energy toward the ShiLing, resets it,
 * and returns to Idle after 0.5 seconds. IEShouHu waits 0.2 seconds, shows an effect for two
 * seconds, and pulls every enemy within hitRange toward the hero over attackDuration, drawing the
 * hit area when charts are enabled.
 */
using System.Collections;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class SidStateSpecialAttack : HeroStateCombat
    {

        uint refitId;

        public SidStateSpecialAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }
        public override void OnStart()
        {
            base.OnStart();
            // Read on every start, so a change of refit between runs is picked up; the cast throws
            // if the character is not a Player.
            refitId = ((Player)roleCharacter).info.refitId;
        }
        public override void OnMotion()
        {
            switch (refitId)
            {
                default:
                    break;
            }
        }

        private void ChainMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上闲置;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下闲置;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上闲置;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下闲置;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右闲置;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 1f);
            }
        }

        private void ShouHuZhiShiMotion()
        {
            EMotion motion = EMotion.守护指示;
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 1f);
            }
        }

        IEnumerator IEChain()
        {
            Sid sidCharacter = (Sid)roleCharacter;

            int num = (int)sidCharacter.info.harmCount;
            // Runs when harmCount is positive, or always under FTConfig.EnableTest, in which case
            // a count of zero is passed on.
            if (num > 0 || FTConfig.EnableTest)
            {
                GameObject go = GoCacheService.Instance.EnergyGather;
                RoleCharacter character = PlayerService.Instance.ShiLing;
                Vector3 startPos = (Vector3)roleCharacter.GetCenterPos();
                EnegyCollect collect = go.transform.GetOrAddComponent<EnegyCollect>();
                collect.Init(character, startPos, num);
                go.SetActive(true);
                // The count is zeroed only after being handed to EnegyCollect, and the refresh
                // notification carries the new value, 0.
                sidCharacter.info.harmCount = 0;
                Game.Get().SendNotification(ConstEvent.CV_ENEGYCOLLECTION_REFRESH, sidCharacter.info.harmCount);
            }
            yield return TimerService.Instance.WaitWithTimeStop(0.5f);
            Idle();
        }

        IEnumerator IEShouHu()
        {
            yield return TimerService.Instance.WaitWithTimeStop(0.2f);
            roleCharacter.StartCoroutine(IEEffectShouHu());
            Vector3 rolePos = roleCharacter.transform.position;
            // attackRangeA is the pull distance; the catch radius is hitRange.
            float moveDis = attackData.attackRangeA;
            if (FTConfig.chartEnable)
            {
                Transform parent = GoCacheService.Instance.GetCacheParent();
                string meshName = roleCharacter.gameObject.name + StateName;
                float hitRange = attackData.hitRange;
                // The oval's second size is hitRange divided by FTConfig.ovalLWColliderRatio; for
                // example, hitRange 3 with a ratio of 2 gives 1.5.
                float hitOvalL = hitRange / FTConfig.ovalLWColliderRatio;
                skillMeshGo = FTGraphic.DrawMeshOval(parent, meshName, rolePos, hitRange, hitOvalL, Color.red);
            }
            foreach (var enemy in EnemyService.Instance.enemyList)
            {
                Vector3 enemyPos = enemy.transform.position;
                // rolePos is captured once after the wait, and the strict less-than leaves out
                // enemies exactly at hitRange.
                if (Vector3.Distance(enemyPos, rolePos) < attackData.hitRange)
                {
                    //移动速度根据移动距离和时长确定最简单
                    Vector3 moveDir = (rolePos - enemyPos).normalized;
                    // This reduces to moveDir times moveDis divided by attackDuration: moveDis 2
                    // over 0.5 seconds gives 4 units per second toward the hero. The total is
                    // moveDis whatever the starting distance, so an enemy closer than moveDis ends
                    // up past the hero's spot.
                    Vector3 speedMove = ((enemyPos + moveDir * moveDis) - enemyPos) / attackData.attackDuration;
                    enemy.FaceToCharacter(roleCharacter);
                    // beAttackedMove is 0, so the hit state adds no push of its own; all the
                    // movement comes from IEMove.
                    BeAttackParam beAttackParam = new BeAttackParam(roleCharacter, 0, enemy.GetBeAttackedDirection(roleCharacter), true);
                    enemy.SetSequentState(ERoleState.被攻击, beAttackParam);
                    enemy.StartCoroutine(IEMove(enemy, speedMove));
                }
            }
        }
        IEnumerator IEEffectShouHu()
        {
            GameObject effectGo = GoCacheService.Instance.BuffAttackEnhance;
            effectGo.SetActive(true);
            // The effect is placed once at the hero's position and does not follow the hero during
            // the two-second wait.
            effectGo.transform.position = roleCharacter.transform.position;
            yield return TimerService.Instance.WaitWithTimeStop(2f);
            effectGo.SetActive(false);
        }
        IEnumerator IEMove(Enemy enemy, Vector3 speedMove)
        {
            float timeCount = 0;
            while (timeCount < attackData.attackDuration)
            {
                yield return new WaitForFixedUpdate();
                // While time is stopped, both the timer and the position pause. The loop ends once
                // the summed deltaTime reaches attackDuration, so the last step can overshoot by
                // up to one frame.
                if (!FTConfig.stopTimeFlag)
                {
                    timeCount += Time.deltaTime;
                    enemy.transform.position += speedMove * Time.deltaTime;
                }
            }
        }
    }
}
