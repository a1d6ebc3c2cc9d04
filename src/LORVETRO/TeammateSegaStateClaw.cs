/*
 * Sega's claw dash. On start it measures how far it can pass along the attack angle, and a gap
 * under 0.1 calls Idle. Otherwise it moves at a steady speed that covers that distance in
 * moveTime. Each moving frame casts along the step and harms each character once per dash.
 * Afterward it always becomes weak, either as a state or through its AI.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 光盾-状态
    /// </summary>
    public class TeammateSegaStateClaw : TeammateSegaStateCombat
    {
        private float dashDistance;
        private Vector3 angleMove;
        /// <summary>
        /// Ids of characters already hit this dash; cleared on start so each is harmed once.
        /// </summary>
        private HashSet<int> hitCharacterSet = new HashSet<int>();
        private float moveTime = 2 / FTConfig.FrameRate;

        public TeammateSegaStateClaw(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {

        }

        public override void NextState()
        {
            // Random.Range(0, 100) gives 0 to 99, so 51 to 99 (49%) sets the weak state and the
            // rest (51%) switch the AI.
            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                sega.SetSequentState(ERoleState.塞加虚弱);
            }
            else
            {
                sega.SetAI(EAIState.虚弱);
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            hitCharacterSet.Clear();
            roleCharacter.TriggerCollider(true);
            Vector3 currentPos = roleCharacter.transform.position;
            // Distance is capped by attackRangeA and by what can be passed along attackAngle.
            dashDistance = FTGraphic.GetDistanceThroughable(roleCharacter, currentPos, attackData.attackRangeA, attackAngle);
            if (dashDistance < 0.1f)
            {
                Idle();
            }
            else
            {
                Vector3 vec = (Quaternion.Euler(0, 0, attackAngle) * Vector3.right).normalized;
                Vector3 endPos = currentPos + vec * dashDistance;
                // A velocity, not a step: 3 units over moveTime m gives 3/m per second.
                angleMove = (endPos - currentPos) / moveTime;
                roleCharacter.HeadWord(EHeadWord.咻);
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            roleCharacter.TriggerCollider(false);
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能1;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override bool HandleHit()
        {
            HandleChart();
            return false;
        }

        public override void OnSkill()
        {
            base.OnSkill();
            // Movement stops after moveTime of skill time.
            if (skillTimeCount <= moveTime)
            {
                Vector3 currentPos = roleCharacter.transform.position;
                Vector3 nextPos = currentPos + angleMove * Time.deltaTime;
                // A blocked step is skipped, but later frames still try.
                if (!FTGraphic.CheckMapRangeBlock(roleCharacter, currentPos, nextPos))
                {
                    float distance = Vector3.Distance(currentPos, nextPos);
                    // The cast covers only this frame's step, from the character's center.
                    var beAttackList = roleCharacter.RayGroupAtkRange(attackData, attackAngle, roleCharacter.GetCenterPos(), distance);
                    if (beAttackList != null)
                    {
                        List<Character> beAttackListA = new List<Character>();
                        for (int i = 0; i < beAttackList.Count; i++)
                        {
                            if (!hitCharacterSet.Contains(beAttackList[i].CharacterId))
                            {
                                hitCharacterSet.Add(beAttackList[i].CharacterId);
                                beAttackListA.Add(beAttackList[i]);
                            }
                        }

                        if (beAttackListA.Count > 0)
                        {
                            var param = new AttackParam(attackData.attackBuff, attackData.beAttackedMove, EBeAttackEffect.爪击);
                            roleCharacter.AttackHarm(beAttackListA, param);
                        }
                    }
                    // Moves after the damage, so the next cast starts from the new point.
                    roleCharacter.transform.position = nextPos;
                }
            }
        }

    }
}
