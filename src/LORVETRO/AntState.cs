/*
 * Behaviour states for the Ant enemy's three skills. AntStateSkill1 is a dash attack with a
 * special case: when the player's keCount is greater than the skill's harm, it takes that amount
 * from the pool, gives it to the Ant and forces hit players into 被攻击 instead of applying normal
 * harm. AntStateSkill2 runs a coroutine that spreads pooled MiniAnt objects in a fan around the
 * Ant, launches each at a random player, then goes idle. AntStateSkill3 drops a PoisonGas object
 * at the enemy's position on hit. Each state picks diagonal skill motions from currentDirection,
 * and other directions play no motion.
 */
using System.Collections;
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class AntStateSkill1 : StateDashAttack
    {
        /// <summary>
        /// The same object as roleCharacter, cast once so HandleHarm can call AddKe.
        /// </summary>
        private Ant ant;

        public AntStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            // Set in the constructor so that every dash of this skill uses this speed instead of
            // the base value.
            dashSpeed = 30f;
            ant = (Ant)character;
        }

        public override void EnableCombat(bool flag)
        {
            // Only enabling starts the dash; EnableCombat(false) does nothing here.
            if (flag)
                DashToTargetFront();
        }

        protected override void HandleHarm(List<Character> hitTargetList)
        {
            // The test is strictly greater. With keCount 5 and harm 3, the pool drops to 2 and the
            // Ant gains 3. With keCount 3 and harm 3, the hit falls through to the base harm.
            if (sceneProxy.PlayerData.keCount > attackData.harm)
            {
                foreach (var target in hitTargetList)
                {
                    // In this branch only players react, and other hit characters are left
                    // untouched.
                    if (FTHelper.IsPlayer(target.CharacterId))
                    {
                        var player = (Player)target;
                        // The second argument, which other states fill with harm, is 0 here. The
                        // hit only forces the 被攻击 reaction, and the cost is taken from the ke pool
                        // below.
                        var beAttack = new BeAttackParam(ant, 0, player.GetBeAttackedDirection(ant), true);
                        player.SetSequentState(ERoleState.被攻击, beAttack);
                    }
                }

                // The pool is reduced once per hit, not once per player. The refresh notification
                // follows so that listeners see the new count.
                sceneProxy.PlayerData.keCount -= attackData.harm;
                Game.Get().SendNotification(NotificationName.CV_KE_REFRESH);
                ant.AddKe(attackData.harm);
            }
            else
            {
                base.HandleHarm(hitTargetList);
            }
        }

        /// <summary>
        /// Plays the 技能2 diagonal clip for the state itself, while DashAttackMotion below plays 技能1
        /// during the dash.
        /// </summary>
        public override void OnMotion()
        {
            //角色动作表现
            EMotion action = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    action = EMotion.斜上技能2;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    action = EMotion.斜下技能2;
                    break;
            }

            if (action != EMotion.None)
                roleCharacter.PlayMotion(action, 1f);
        }

        protected override void DashAttackMotion()
        {
            //角色动作表现
            EMotion action = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    action = EMotion.斜上技能1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    action = EMotion.斜下技能1;
                    break;
            }

            if (action != EMotion.None)
                roleCharacter.PlayMotion(action, 1f);
        }
    }

    public class AntStateSkill2 : EnemyStateSkill2
    {
        private Ant ant;

        public AntStateSkill2(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            ant = (Ant)character;
        }

        public override bool HandleHit()
        {
            // Runs as a coroutine on the Ant so that the waits can span frames. The coroutine ends
            // the state itself by calling Idle.
            ant.StartCoroutine(ReleaseAnt());
            return false;
        }

        private IEnumerator ReleaseAnt()
        {
            // Builds a fan of count spawn points, spaced 30 degrees apart and centred on
            // attackAngle. fromAngle stays exact in integer math because (1 - count) * 30 is a
            // multiple of 30. For example, count 3 gives -30 and offsets -30, 0, 30, while count 4
            // gives -45 and offsets -45, -15, 15, 45.
            var count = attackData.number;
            var angel = 30;
            var fromAngle = (1 - count) * angel / 2;
            var positions = new Vector3[count];
            // Read once, so the spawn fan stays where the Ant stood when the hit fired.
            var pos = ant.transform.position;

            for (var i = 0; i < count; i++)
            {
                var curAngle = fromAngle + angel * i;
                // Rotating Vector3.right about the Z axis turns the angle in degrees into a unit
                // direction in the XY plane, so each MiniAnt appears one unit from the Ant.
                var toward = (Quaternion.Euler(0, 0, attackAngle + curAngle) * Vector3.right).normalized;
                positions[i] = pos + toward;
            }

            var list = new List<GameObject>();
            foreach (var position in positions)
            {
                var miniAnt = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.MiniAnt;
                miniAnt.transform.position = position;
                miniAnt.SetActive(true);
                list.Add(miniAnt);
            }

            // All MiniAnts stay visible for 0.5 s before any is launched, and launches are then
            // 0.1 s apart. With 3 ants, Idle runs about 0.8 s after the hit.
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.5f);

            foreach (var go in list)
            {
                // Each MiniAnt draws its own random player, so several can chase the same one.
                var target = Stars.SingletonMonoBehaviour<PlayerService>.Instance.GetRandomPlayer();
                // attackData must be an EnemySkill for this cast to succeed.
                go.GetComponent<MiniAnt>().Generate(target, (EnemySkill)attackData, ant);
                yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.1f);
            }

            // With number 0, nothing is spawned, but the 0.5 s wait still happens before Idle.
            Idle();
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.专攻技能1, 1f);
        }
    }

    public class AntStateSkill3 : EnemyStateSkill3
    {
        public AntStateSkill3(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override bool HandleHit()
        {
            //end 创建毒气
            var v = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.PoisonGas;
            // The gas is placed at the enemy's current position and set up from liveTime and
            // hitRange, with enemy passed as its source.
            v.transform.position = enemy.transform.position;
            v.transform.GetOrAddComponent<PoisonGas>().Init(attackData.liveTime, attackData.hitRange, enemy);
            return false;
        }

        public override void OnMotion()
        {
            //角色动作表现
            EMotion action = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    action = EMotion.斜上技能3;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    action = EMotion.斜下技能3;
                    break;
            }

            if (action != EMotion.None)
                roleCharacter.PlayMotion(action, 1f);
        }
    }
}
