/*
 * Knife puppet character that follows a FuYe summon: it has no AI, takes its attacks from player
 * config 98, and turns a facing angle into one of eight directions before moving itself to a fixed
 * local offset for that direction. FuYe forwards idle and turn calls to it, and the puppet reads
 * its owner's buffs when turning, so fuYe must be set before any turn.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class FuYeKnife : RoleCharacter
    {
        public FuYe fuYe;

        public PlayerInfo playerInfo;

        /// <summary>
        /// Also the key for the player config and attribute data read in InitAttribute and
        /// GetAttackData.
        /// </summary>
        public override int CharacterId => 98;

        public override string CharacterName => EPlayerId.浮叶刀偶.ToString();

        protected override string GetModelPath()
        {
            return "Animation\\角色\\Player\\" + CharacterName + "\\anima2D.prefab";
        }

        protected override void SetParam()
        {
            hasShadow = false;
            headPos = new Vector3(0, 0.85f, 0);
        }

        protected override void InitAttribute()
        {
            playerInfo = new PlayerInfo((EPlayerId)CharacterId);
            playerInfo.attr = new PlayerAttribute(CharacterId);
        }

        /// <summary>
        /// Left empty so the puppet never acts on its own and only follows calls forwarded from its
        /// owner.
        /// </summary>
        protected override void InitAI()
        {
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.闲置:
                    return new FuYeKnifeStateIdle(this, state);
                case ERoleState.攻击:
                    return new FuYeKnifeStateAttack(this, state);
                case ERoleState.防御:
                    return new FuYeKnifeStateDefend(this, state);
                default:
                    return base.CreateSequentState(state);
            }
        }

        /// <summary>
        /// Searches physical attacks before skills and returns the first entry whose roleState
        /// matches, so a state listed in both resolves to the physical one; returns null when
        /// neither list has it. weaponItemId is not used.
        /// </summary>
        public override BasicAttack GetAttackData(ERoleState RoleState, uint weaponItemId = 0u)
        {
            var playerConfigItem = FTConfig.GetPlayerConfigItem(CharacterId);
            foreach (var physicsAttack in playerConfigItem.physics)
            {
                if (physicsAttack.roleState == RoleState)
                {
                    return physicsAttack;
                }
            }
            foreach (var skill in playerConfigItem.skills)
            {
                if (skill.roleState == RoleState)
                {
                    return skill;
                }
            }
            return null;
        }

        public override void ChangeStateDirection(float angle, bool executeMotion = true)
        {
            // With the 醉酒 buff on the owner, the puppet faces the opposite way.
            if (fuYe.info.HasBuff(EBuff.醉酒))
            {
                angle += 180f;
            }
            // Brings angles from -360 upward into the range 0 to 359; e.g. -30 becomes 330, and
            // 190 flipped to 370 becomes 10.
            angle = (angle + 360) % 360;
            var direction = EDirection.None;
            // Upper bounds are inclusive, so the four straight directions each cover 30 degrees
            // and the diagonals 60; e.g. 330 falls in 下右 (above 285 up to 345), and exactly 15 is
            // still 向右.
            if (angle <= 15f)
            {
                direction = EDirection.向右;
            }
            else if (angle <= 75f)
            {
                direction = EDirection.上右;
            }
            else if (angle <= 105f)
            {
                direction = EDirection.向上;
            }
            else if (angle <= 165f)
            {
                direction = EDirection.上左;
            }
            else if (angle <= 195f)
            {
                direction = EDirection.向左;
            }
            else if (angle <= 255f)
            {
                direction = EDirection.下左;
            }
            else if (angle <= 285f)
            {
                direction = EDirection.向下;
            }
            else if (angle <= 345f)
            {
                direction = EDirection.下右;
            }
            else if (angle <= 360f)
            {
                direction = EDirection.向右;
            }
            // Calls the EDirection overload first, then repositions, because the offset is chosen
            // from the new currentDirection.
            ChangeStateDirection(direction, executeMotion);
            ChangePosition();
        }

        public void ChangePosition()
        {
            // Offsets are in local space; EDirection.None or any unlisted value puts the puppet at
            // its parent's origin.
            var pos = Vector3.zero;
            switch (currentDirection)
            {
                case EDirection.向右:
                    pos = new Vector3(-0.2f, -0.6f, 0);
                    break;
                case EDirection.上右:
                    pos = new Vector3(0.4f, -0.8f, 0);
                    break;
                case EDirection.向上:
                    pos = new Vector3(-0.6f, -0.4f, 0);
                    break;
                case EDirection.上左:
                    pos = new Vector3(-0.4f, -0.8f, 0);
                    break;
                case EDirection.向左:
                    pos = new Vector3(0.2f, -0.6f, 0);
                    break;
                case EDirection.下左:
                    pos = new Vector3(0.5f, -0.6f, 0);
                    break;
                case EDirection.向下:
                    pos = new Vector3(0.6f, -0.2f, 0);
                    break;
                case EDirection.下右:
                    pos = new Vector3(-0.6f, -0.6f, 0);
                    break;
                default:
                    break;
            }
            transform.localPosition = pos;
        }

        /// <summary>
        /// Toggles the active state of the whole puppet object; the default shows it.
        /// </summary>
        public void Display(bool flag = true)
        {
            gameObject.SetActive(flag);
        }
    }
}
