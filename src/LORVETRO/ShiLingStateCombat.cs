/*
 * Combat state for ShiLing characters. It names the current state from the ShiLing, HongLian or
 * FuYe state enums. In time-stop mode it turns the character when the state starts, then caches
 * the attack angle and the oval range length for that angle. On stop it restores the layer of
 * every character in its last hit list and, in time-stop mode, hides the skill range indicator and
 * clears the skill focus notification.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

namespace LORVETRO
{
    public class ShiLingStateCombat : StateCombat
    {
        protected ShiLing      shiLing;
        protected float        attackLen;
        protected float        backTime;

        private List<Character> lastHitList;
        private int             lastJiFengEffect;

        public ShiLingStateCombat( RoleCharacter character, ERoleState roleState )
        {
            // The cast throws InvalidCastException if the character is not a ShiLing. The field is
            // assigned before Init runs.
            shiLing = (ShiLing)character;
            Init(character, roleState);
        }

        protected override string GetCustomStateName()
        {
            // Values defined in the shared ShiLing enum win. Only other values fall through to the
            // per-type enums, and those checks compare the exact runtime type, so a subclass of
            // HongLian or FuYe falls back to currentState's own ToString.
            if (System.Enum.IsDefined(typeof(RoleStateShiLing), (int)currentState))
            {
                return ( (RoleStateShiLing)currentState ).ToString();
            }
            if (shiLing.GetType() == typeof(HongLian))
            {
                return ( (RoleStateHongLian)currentState ).ToString();
            }
            else if (shiLing.GetType() == typeof(FuYe))
            {
                return ( (RoleStateFuYe)currentState ).ToString();
            }
            return currentState.ToString();
        }

        public override void OnStart( )
        {
            base.OnStart();
            backTime = 0;
            // Facing is only adjusted in time-stop mode. The priority is: during a movie, face the
            // attack target; with keyboard and mouse, face the cursor; otherwise face the nearest
            // enemy.
            if (FTConfig.stopTimeFlag)
            {
                if (FTConfig.IsMovieRunning)
                {
                    FaceAttackTarget();
                }
                else
                {
                    if (FTConfig.kbMouseActive)
                    {
                        Vector3 _worldPos = FTConfig.GetMouseWordPos();
                        roleCharacter.UpdateMoveDirection(_worldPos, 0);
                    }
                    else
                    {
                        FaceNearestEnemy(false, false);
                    }
                }
                

                // The angle is read after the facing change above, so the cached angle and range
                // length follow the new direction.
                attackAngle = roleCharacter.GetDirectionAngle();
                
                // Passes attackRangeA, the angle just read and the oval texture ratio to
                // FTGraphic.GetOvalLen. The range length therefore depends on the facing angle,
                // not only on attackRangeA.
                attackLen = FTGraphic.GetOvalLen(attackData.attackRangeA, attackAngle, FTConfig.ovalLWTextureRatio);
            }
        }

        public override void OnStop( )
        {
            base.OnStop();
            // Characters recorded as hit get their layer restored when the state ends; a null list
            // is skipped.
            if (lastHitList != null)
            {
                foreach (var hitedChr in lastHitList)
                {
                    hitedChr.RecoverLayer();
                }
            }
            // Indicator hiding and the focus reset mirror the time-stop setup in OnStart.
            if (FTConfig.stopTimeFlag)
            {
                HideIndicator();
                Stars.Game.Get().SendNotification("CV_SKILL_FOCUS", new object[]{ESkillButtonType.None, string.Empty});
            }
        }

        public void ResetBackTime()
        {
            // Four frames' worth of time; for example, at a FrameRate of 60 this is about 0.067 s.
            // ClearBackTime and OnStart set it back to zero.
            backTime = 4f / FTConfig.FrameRate;
            
        }

        public void ClearBackTime()
        {
            backTime = 0;
        }

        protected override void HideIndicator( )
        {
            // skillRange may be null, in which case there is nothing to deactivate.
            if (skillRange != null)
            {
                skillRange.Deactive();
            }
        }
    }
}
