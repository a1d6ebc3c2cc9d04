/*
 * A dodge for a ShiLing. On start it enables combat and turns the character invincible. It takes
 * the joystick direction, gets a target point from BeforeCollder along that angle up to
 * attackRangeA, disables the collider, and shows a ghost effect and a screen shake. Each OnSkill
 * step moves toward that point at 20 per second and returns to Idle when blocked, on arrival, or
 * after 0.5 of timeCount. OnStop restores invincibility and the collider, and it adds the 急速齿轮
 * buff when that ornament is equipped.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ToriStateDodge : ShiLingStateCombat
    {
        Vector3 target;
        float length = 5f;
        public ToriStateDodge(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            // attackData is loaded during base construction, so the range from the data replaces
            // the default of 5.
            length = attackData.attackRangeA;
        }

        public override void OnStart()
        {
            base.OnStart();
            EnableCombat(true);
            roleCharacter.SetInvincible(true);

            // Joystick input, if any, sets currentDirection before it is read as the dodge angle.
            ChangeInputDirection();

            float angle = FTGraphic.GetCircleAngle(shiLing.currentDirection);
            target = shiLing.BeforeCollder(angle, length);
            shiLing.EnableCollider(false);
            shiLing.HeadWord(EHeadWord.唰);
            AudioSystem.Get().PlayClipByVolumePercent(500u,
                1f, false, EAudioType.音效, 0f);

            GameObject go = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GhostTori;
            ParticleSortingOrder orderParticle = go.transform.GetOrAddComponent<ParticleSortingOrder>();
            // One above the character's sorting order, so the ghost draws in front of it.
            orderParticle.sorting = shiLing.roleSortingOrder + 1;
            go.SetActive(true);
            // Rotated by 180 plus the dodge angle, so the effect points back along the movement.
            go.transform.localEulerAngles = new Vector3(0, 0, 180 + angle);
            go.transform.GetOrAddComponent<FollowTarget>().Init(shiLing.modelCenter, Vector3.zero);

            // The shake vector has length 0.5 along the dodge direction.
            Vector3 angleMove = (Quaternion.Euler(0, 0, angle) * Vector3.right).normalized * 0.5f;
            shiLing.VibrateScreen(angleMove);
        }

        public override void OnStop()
        {
            base.OnStop();
            roleCharacter.SetInvincible(false);
            roleCharacter.EnableCollider(true);
            if (shiLing.info.ornament.GetOrnamentById(EItemId.急速齿轮) != null)
            {
                shiLing.AddBuff(EBuff.急速齿轮, shiLing);
            }
        }

        public override void OnSkill()
        {
            base.OnSkill();

            const float moveSpeed = 20f;
            float moveDelta = moveSpeed * Time.deltaTime;
            Vector3 currentPos = roleCharacter.transform.position;
            // At 60 frames per second a step is about 0.33.
            Vector3 newPos = Vector3.MoveTowards(currentPos, target, moveDelta);
            if (FTGraphic.CheckMapRangeBlock(roleCharacter, currentPos, newPos))
            {
                Idle();
                return;
            }
            // Arrival within 0.1, or more than 0.5 elapsed, ends the dodge. The arrival check uses
            // the position before this step's move.
            if (Vector3.Distance(target, roleCharacter.transform.position) < 0.1f ||
                timeCount > 0.5f)
            {
                Idle();
            }
            else
            {
                roleCharacter.transform.position = newPos;
            }
        }


    }
}
