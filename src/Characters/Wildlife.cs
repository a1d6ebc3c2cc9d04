/*
 * Base for wildlife characters. The character id and name come from the wildlifeId enum value, and
 * the model path is built from that name. On wake, a trigger circle of radius 2 is added for
 * sensing. Subclasses react to the hero through the base's trigger handling.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 环境生物（角色id 500-999）的基类：猫、狗、乌鸦、狐狸、青蛙、兔子、鸽子……
    /// 状态、AI 与 NPC 一样由 RoleCharacter 驱动；身上加一个感知范围的触发器，主角靠近时子类的 HandleTriggerEnter 作出反应（逃走、抖耳朵）
    /// </summary>
    public class Wildlife : RoleCharacter
    {
        [Header("角色Id")]
        public EWildlifeId wildlifeId;

        // 感知主角的半径
        private const float senseRadius = 2f;

        public override int CharacterId => (int)wildlifeId;
        public override string CharacterName => wildlifeId.ToString();

        protected override string GetModelPath()
        {
            // For a member named X the path is "Animation\角色\Wildlife\X\anima2D.prefab", with
            // literal backslashes.
            return $"Animation\\角色\\Wildlife\\{CharacterName}\\anima2D.prefab";
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            // The trigger is added after the base setup, on top of whatever colliders the object
            // already has.
            CircleCollider2D circle = gameObject.AddComponent<CircleCollider2D>();
            circle.isTrigger = true;
            circle.radius = senseRadius;
        }
    }
}
