/*
 * Defines the per-character states that pick an animation clip from a role's posture and facing,
 * move the role each frame and hand control to another state. StateSequent is the shared base:
 * Init loads the system settings and prepares an effect sound, OnStart and OnStop log the switch
 * and pause that sound, and NextState and LastState switch the owning RoleCharacter to a stored
 * state. StateMoving runs from MyUpdate and gives a stored path priority over stick or keyboard
 * input, falling back to Idle when neither applies. StateRunning and StateWalking differ only in
 * speed, sound and clips. The animal states build a curved point list in OnParam, step one point
 * per frame, then idle or destroy the character. State shared between these classes lives on the
 * RoleCharacter, mainly pathPoints, pathIndex, currentDirection and modelPosture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LORVETRO
{
    /// <summary>
    /// 角色静止状态
    /// </summary>
    public class StateIdle : StateSequent
    {
        /// <summary>
        /// Picks the idle clip from posture first and facing second. A facing outside the switch,
        /// such as None, leaves motionId at None, so no clip is played.
        /// </summary>
        public override void OnMotion()
        {
            EMotion motionId = EMotion.None;
            // 倒地 uses a single clip for every facing. It also hides the shadow, disables the
            // collider and sets the sprite order to -1, so these side effects come with every
            // lying-down idle.
            if (roleCharacter.modelPosture == EModelPosture.倒地)
            {
                motionId = EMotion.倒地闲置;
                roleCharacter.DisplayShadow(false);
                roleCharacter.EnableCollider(false);
                // Facing still matters for 倒地, through the head offset: 上左 or 上右 gives (1, -0.5,
                // 0), and any other facing gives (1, -1.5, 0).
                if (roleCharacter.currentDirection == EDirection.上左 || roleCharacter.currentDirection == EDirection.上右)
                {
                    roleCharacter.OffsetHead(new Vector3(1, -0.5f, 0));
                }
                else
                {
                    roleCharacter.OffsetHead(new Vector3(1, -1.5f, 0));
                }
                roleCharacter.SetSpriteOrder(roleCharacter.roleAnima2D.transform, -1);
            }
            else
            {
                // 蹲姿 plays one clip for every facing and lowers the head by 0.2.
                if (roleCharacter.modelPosture == EModelPosture.蹲姿)
                {
                    motionId = EMotion.蹲姿闲置;
                    roleCharacter.OffsetHead(new Vector3(0, -0.2f, 0));
                }
                else
                {
                    // 坐姿 and the standing posture share the direction switch below and differ only
                    // in head offset and clip family. Standing resets the offset to zero so no
                    // earlier posture's offset is left behind.
                    if (roleCharacter.modelPosture == EModelPosture.坐姿)
                    {
                        roleCharacter.OffsetHead(new Vector3(0, -0.1f, 0));
                    }
                    else
                    {
                        roleCharacter.OffsetHead(Vector3.zero);
                    }
                    // Each diagonal pair and the left/right pair map to one shared clip. Only 向上
                    // and 向下 have clips of their own.
                    switch (roleCharacter.currentDirection)
                    {
                        case EDirection.上左:
                        case EDirection.上右:
                            {
                                if (roleCharacter.modelPosture == EModelPosture.坐姿)
                                {
                                    motionId = EMotion.斜上坐姿;
                                }
                                else
                                {
                                    motionId = EMotion.斜上闲置;
                                }
                                break;
                            }
                        case EDirection.下左:
                        case EDirection.下右:
                            {
                                if (roleCharacter.modelPosture == EModelPosture.坐姿)
                                {
                                    motionId = EMotion.斜下坐姿;
                                }
                                else
                                {
                                    motionId = EMotion.斜下闲置;
                                }
                                break;
                            }
                        case EDirection.向上:
                            {
                                if (roleCharacter.modelPosture == EModelPosture.坐姿)
                                {
                                    motionId = EMotion.正上坐姿;
                                }
                                else
                                {
                                    motionId = EMotion.正上闲置;
                                }
                                break;
                            }
                        case EDirection.向下:
                            {
                                if (roleCharacter.modelPosture == EModelPosture.坐姿)
                                {
                                    motionId = EMotion.正下坐姿;
                                }
                                else
                                {
                                    motionId = EMotion.正下闲置;
                                }
                                break;
                            }
                        case EDirection.向左:
                        case EDirection.向右:
                            {
                                if (roleCharacter.modelPosture == EModelPosture.坐姿)
                                {
                                    motionId = EMotion.左右坐姿;
                                }
                                else
                                {
                                    motionId = EMotion.左右闲置;
                                }
                                break;
                            }
                    }
                }
            }

            // Guards against replaying or clearing the clip when no posture/facing combination
            // matched.
            if (motionId != EMotion.None)
            {
                roleCharacter.PlayMotion(motionId);
            }
        }

        /// <summary>
        /// Polls input while idle and switches to 奔跑 as soon as either axis passes the joystick
        /// threshold. Nothing happens for roles without allowControl.
        /// </summary>
        public override void MyUpdate()
        {
            base.MyUpdate();
            if (roleCharacter.allowControl)
            {
                // gui静止时強制停住漂移方向不同步
                if (!MapMgr.MapIsValid || FTConfig.cameraTimeStopLock || !FTConfig.IsPlayerControllable)
                {
                    return;
                }

                float moveH = 0;
                float moveV = 0;

                // With player input disabled, both axes stay 0, so the threshold test below can
                // never pass.
                if (!InputService.DisablePlayerInput)
                {
                    moveH = InputService.GetMoveH();
                    moveV = InputService.GetMoveV();
                }

                // Either axis alone is enough. A purely horizontal push with moveV at 0 still
                // starts running.
                if (Mathf.Abs(moveH) > FTConfig.JoystickThreashold || Mathf.Abs(moveV) > FTConfig.JoystickThreashold)
                {
                    roleCharacter.SetSequentState(ERoleState.奔跑);
                }
            }
        }

        public StateIdle(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }
    }

    /// <summary>
    /// 角色移动状态
    /// </summary>
    public class StateMoving : StateSequent
    {
        /// <summary>
        /// Frame counter that paces HandlePathEvent and HandleInputEvent. It is shared by path and
        /// input movement, so switching between them does not reset the rhythm.
        /// </summary>
        protected int calculateCount;
        protected const int calculateCountMax = 5;
        protected float moveSpeed;
        /// <summary>
        /// Collider radius used for the sweep in HandleInputMove and the contact test in
        /// PathDetour. It is refreshed in OnStart, so a collider change takes effect on the next
        /// start of the state.
        /// </summary>
        protected float roleBottomRadius;

        /// <summary>
        /// Leaves Init to subclasses. StateRunning and StateWalking call Init and then set
        /// moveSpeed.
        /// </summary>
        public StateMoving()
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            roleBottomRadius = roleCharacter.GetColliderRadius(false);
        }

        /// <summary>
        /// Drops any unfinished path when the state ends, so a later move state does not resume an
        /// old route. The collider trigger is turned off only when a path was present.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
            if (roleCharacter.pathPoints != null)
            {
                roleCharacter.pathIndex = 0;
                roleCharacter.pathPoints = null;
                roleCharacter.TriggerCollider(false);
            }
        }

        /// <summary>
        /// Non-looping sounds are left alone while the timer is paused (handleUnLoop false). Path
        /// movement is tried first, and input is read only when no path is active.
        /// </summary>
        public override void MyUpdate()
        {
            if (TimerService.IsPause)
            {
                StopEffectSound(false);
            }

            base.MyUpdate();

            // A role without allowControl and without a path has nothing left to do in this state,
            // so it returns to idle.
            if (!HandlePathMove())
            {
                if (roleCharacter.allowControl)
                {
                    HandleInputMove(moveSpeed);
                }
                else
                {
                    Idle();
                }
            }
        }

        /// <summary>
        /// Hook started as a coroutine every fifth path-following frame. The base version does
        /// nothing, and StateRunning overrides it.
        /// </summary>
        protected virtual System.Collections.IEnumerator HandlePathEvent()
        {
            yield break;
        }

        /// <summary>
        /// Same pacing as HandlePathEvent, but for input-driven movement. The base version does
        /// nothing.
        /// </summary>
        protected virtual System.Collections.IEnumerator HandleInputEvent()
        {
            yield break;
        }

        /// <summary>
        /// Turns the stick or keyboard axes into one frame of movement. It snaps the angle for
        /// keyboard/mouse, updates facing and sound, and moves only if the line to the new position
        /// is not blocked.
        /// </summary>
        protected void HandleInputMove(float moveSpeed)
        {
            if (!MapMgr.MapIsValid || FTConfig.cameraTimeStopLock || !FTConfig.IsPlayerControllable)
            {
                Idle();
                return;
            }

            if (!FTConfig.cameraTimeStopLock)
            {
                float moveH = InputService.GetMoveH();
                float moveV = InputService.GetMoveV();

                if (Mathf.Abs(moveH) > FTConfig.JoystickThreashold || Mathf.Abs(moveV) > FTConfig.JoystickThreashold)
                {
                    float angle = FTGraphic.JoystickAxisAngle(moveH, moveV);

                    // Keyboard/mouse input is snapped to eight headings. The diagonals land at
                    // 30°, 150°, 210° and 330° rather than at 45° steps. For example, a raw angle
                    // of 50° falls in the 22.5–67.5 band and becomes 30.
                    if (FTConfig.kbMouseActive)
                    {
                        // Brings a negative angle into 0–360 before the band tests. For example,
                        // -45 becomes 315, which falls in the 292.5–337.5 band and snaps to 330.
                        angle = (angle + 360) % 360;

                        if (angle <= 22.5f)
                        {
                            angle = 0;
                        }
                        else if (angle <= 67.5f)
                        {
                            angle = 30;
                        }
                        else if (angle <= 112.5f)
                        {
                            angle = 90;
                        }
                        else if (angle <= 157.5f)
                        {
                            angle = 150;
                        }
                        else if (angle <= 202.5f)
                        {
                            angle = 180;
                        }
                        else if (angle <= 247.5f)
                        {
                            angle = 210;
                        }
                        else if (angle <= 292.5f)
                        {
                            angle = 270;
                        }
                        else if (angle <= 337.5f)
                        {
                            angle = 330;
                        }
                        else if (angle <= 360)
                        {
                            angle = 0;
                        }
                    }

                    // The angle is measured counterclockwise from +X about Z. For example, 90
                    // gives (0, 1, 0), and 180 gives (-1, 0, 0).
                    Vector3 direction = (Quaternion.Euler(0, 0, angle) * Vector3.right).normalized;
                    Vector3 newPosition = roleCharacter.transform.position + direction * moveSpeed * Time.deltaTime;
                    // Facing and footstep sound update even when the move below is blocked, so
                    // pushing into a wall still turns the role and keeps the sound going.
                    roleCharacter.ChangeStateDirection(angle, true);
                    PlayEffectSound();

                    // Sweeps the collider radius from the current position to the new one against
                    // the map block tag. On any hit the position stays unchanged for this frame.
                    RaycastHit2D? hitInfo = FTGraphic.CastLineBlock(roleCharacter, roleBottomRadius, roleCharacter.transform.position, newPosition, FTConfig.blockTagMap);
                    if (hitInfo == null)
                    {
                        roleCharacter.transform.position = newPosition;
                    }

                    // The counter is reset to 0 and then immediately incremented to 1, so the
                    // coroutine starts on every fifth call rather than every sixth.
                    if (calculateCount >= calculateCountMax)
                    {
                        roleCharacter.StartCoroutine(HandleInputEvent());
                        calculateCount = 0;
                    }

                    calculateCount++;
                }
                else
                {
                    Idle();
                }
            }
            else
            {
                Idle();
            }
        }

        /// <summary>
        /// Advances one frame along roleCharacter.pathPoints. It returns true while a path is being
        /// followed and false when there is none or it is finished, which lets MyUpdate fall
        /// through to input or idle in the same frame.
        /// </summary>
        protected bool HandlePathMove()
        {
            List<Vector3> pathPoints = roleCharacter.pathPoints;
            if (pathPoints != null && pathPoints.Count > 0 && roleCharacter.pathIndex < pathPoints.Count)
            {
                Vector3 currentPos = roleCharacter.transform.position;
                Vector3 targetPos = pathPoints[roleCharacter.pathIndex];

                // Reaching a point exactly moves on to the next one. Past the last point, the role
                // is snapped onto the final point and the path ends.
                if (targetPos == currentPos)
                {
                    roleCharacter.pathIndex++;

                    if (roleCharacter.pathIndex < pathPoints.Count)
                    {
                        targetPos = pathPoints[roleCharacter.pathIndex];
                        UpdateDirection(targetPos);
                    }
                    else
                    {
                        roleCharacter.transform.position = pathPoints[pathPoints.Count - 1];
                        return false;
                    }
                }

                // Within 0.1 units the point counts as reached: the index advances and the role
                // does not move this frame. If that was the last point, this call still returns
                // true and the next call returns false.
                if (Vector3.Distance(currentPos, targetPos) < 0.1f)
                {
                    roleCharacter.pathIndex++;

                    if (roleCharacter.pathIndex < pathPoints.Count)
                    {
                        targetPos = pathPoints[roleCharacter.pathIndex];
                        UpdateDirection(targetPos);
                    }
                }
                else
                {
                    // Step length is speed times frame time. For example, speed 4 at 0.02 s per
                    // frame moves at most 0.08, and MoveTowards never overshoots the target.
                    float moveDis = moveSpeed * Time.deltaTime;
                    Vector3 nextPos = Vector3.MoveTowards(currentPos, targetPos, moveDis);

                    // A detour rewrites the current path point and skips movement for this frame.
                    // The next call then heads toward the rewritten point.
                    if (!PathDetour(currentPos, nextPos))
                    {
                        if (TimerService.IsPause)
                        {
                            StopEffectSound(false);
                        }
                        else
                        {
                            PlayEffectSound();
                        }
                        roleCharacter.transform.position = nextPos;
                    }
                }

                // Same every-fifth-call pacing as in HandleInputMove, but it starts
                // HandlePathEvent instead.
                if (calculateCount >= calculateCountMax)
                {
                    roleCharacter.StartCoroutine(HandlePathEvent());
                    calculateCount = 0;
                }

                calculateCount++;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Turns the role toward the next path point. 倒退 passes 180, so the facing is opposite to
        /// the direction of travel.
        /// </summary>
        private void UpdateDirection(Vector3 targetPos)
        {
            float angle = 0;
            if (currentState == ERoleState.倒退)
            {
                angle = 180;
            }
            roleCharacter.UpdateMoveDirection(targetPos, angle);
        }

        /// <summary>
        /// Returns true only when it has moved the current path point sideways to go around another
        /// character. While a movie is running, no detour is ever made.
        /// </summary>
        protected virtual bool PathDetour(Vector3 currentPos, Vector3 nextPos)
        {
            if (FTConfig.IsMovieRunning)
            {
                return false;
            }

            RaycastHit2D? hitInfo = FTGraphic.CheckRoleBlock(roleCharacter, nextPos);

            if (hitInfo != null)
            {
                Vector2 point = hitInfo.Value.point;

                float distance = Vector2.Distance(currentPos, point);

                // The hit collider's parent Character supplies the other radius for the contact
                // test below.
                Character block = hitInfo.Value.collider.GetComponentInParent<Character>();

                // If the two bodies are already within the sum of their radii, no detour is
                // attempted, and the caller moves to nextPos anyway.
                if (distance <= roleBottomRadius + block.GetColliderRadius(false))
                {
                    return false;
                }

                List<Vector3> pathPoints = roleCharacter.pathPoints;

                Vector3 dir = (nextPos - currentPos).normalized;
                // Rotating the heading by +90° about Z gives the left-hand perpendicular, scaled
                // to 1 unit. For example, a heading of (1, 0, 0) gives an offset of (0, 1, 0).
                Vector3 detourPos = Quaternion.Euler(0, 0, 90) * dir * 1; // 绕行路径点偏移量
                // The detour is used only if the map range allows the shifted point. Otherwise the
                // method returns false and the normal step proceeds.
                if (!FTGraphic.CheckMapRangeBlock(roleCharacter, currentPos, nextPos + detourPos))
                {
                    nextPos = nextPos + detourPos;
                    // Overwrites the entry in the shared path list, so the original waypoint is
                    // lost for the rest of this path.
                    pathPoints[roleCharacter.pathIndex] = nextPos;

                    roleCharacter.LogDebug("绕行");

                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// 角色奔跑状态
    /// </summary>
    public class StateRunning : StateMoving
    {
        /// <summary>
        /// Init runs before moveSpeed is assigned. Because InitEffectSound is called from inside
        /// Init, it must not depend on moveSpeed.
        /// </summary>
        public StateRunning(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            moveSpeed = roleCharacter.GetMoveSpeed();
        }

        /// <summary>
        /// Chooses a random footstep sound for players and NPCs by sex before the base creates the
        /// AudioSource. Random.Range with int bounds excludes the maximum, so sex 1 gets 400–408
        /// and sex 2 gets 409–416. Any other value leaves effectSoundId at 0, and then no sound is
        /// created.
        /// </summary>
        protected override void InitEffectSound()
        {
            if (FTHelper.IsPlayer(roleCharacter.CharacterId) || FTHelper.IsNpc(roleCharacter.CharacterId))
            {
                CharacterTable characterTable = TableService.GetCharacterTable((uint)roleCharacter.CharacterId);
                // A missing table row returns before base.InitEffectSound, so no sound is created
                // in that case either.
                if (characterTable == null) return;

                switch (characterTable.sex)
                {
                    case 1:
                        {
                            effectSoundId = (uint)UnityEngine.Random.Range(400, 409);
                            break;
                        }
                    case 2:
                        {
                            effectSoundId = (uint)UnityEngine.Random.Range(409, 417);
                            break;
                        }
                }
            }
            base.InitEffectSound();
        }

        /// <summary>
        /// Same direction-to-clip mapping as idle and walking, using the running clips. A facing
        /// outside the switch plays nothing.
        /// </summary>
        public override void OnMotion()
        {
            EMotion motionId = EMotion.None;

            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    {
                        motionId = EMotion.斜上奔跑;
                        break;
                    }
                case EDirection.下左:
                case EDirection.下右:
                    {
                        motionId = EMotion.斜下奔跑;
                        break;
                    }
                case EDirection.向上:
                    {
                        motionId = EMotion.正上奔跑;
                        break;
                    }
                case EDirection.向下:
                    {
                        motionId = EMotion.正下奔跑;
                        break;
                    }
                case EDirection.向左:
                case EDirection.向右:
                    {
                        motionId = EMotion.左右奔跑;
                        break;
                    }
            }

            if (motionId != EMotion.None)
            {
                roleCharacter.PlayMotion(motionId);
            }
        }

        /// <summary>
        /// Scales the footstep volume by distance to the controlled player, every fifth path frame.
        /// For example, a distance of 2.5 gives 0.5, a distance above 3 gives 0.3, and 1 or less
        /// keeps 1.
        /// </summary>
        protected override System.Collections.IEnumerator HandlePathEvent()
        {
            if (effectSound != null)
            {
                // The offset is reset before any early exit, so the controlled player's own
                // footsteps always use 1. PlayEffectSound applies the offset only when it unpauses
                // the sound.
                effectVolumnOffset = 1f;

                RoleCharacter player = Stars.SingletonMonoBehaviour<PlayerService>.Instance.characterControlled;
                if (player == null) yield break;

                if (roleCharacter == player) yield break;

                float distance = Vector3.Distance(roleCharacter.transform.position, player.transform.position);
                if (distance > 3)
                {
                    effectVolumnOffset *= 0.3f;
                }
                else if (distance > 2)
                {
                    effectVolumnOffset *= 0.5f;
                }
                else if (distance > 1)
                {
                    effectVolumnOffset *= 0.7f;
                }
            }
        }
    }

    /// <summary>
    /// 角色状态的顺序播放
    /// </summary>
    public class StateSequent : CharacterState
    {
        /// <summary>
        /// Target states used by LastState and NextState. OnStart resets nextState to 闲置 each time,
        /// so a custom next state must be set after the state starts.
        /// </summary>
        public ERoleState lastState = ERoleState.闲置;
        public ERoleState nextState = ERoleState.闲置;

        /// <summary>
        /// Stays 0 unless a subclass sets it in InitEffectSound, and 0 means no effect sound.
        /// </summary>
        protected uint effectSoundId;
        protected AudioSource effectSound;
        /// <summary>
        /// Per-distance multiplier applied on top of the default volume and the player's
        /// effect-volume setting.
        /// </summary>
        protected float effectVolumnOffset = 1;
        protected float effectVolumnDefault = 1;
        protected SystemSave systemSave;

        /// <summary>
        /// Order matters here. systemSave must be set before InitEffectSound, since PlayEffectSound
        /// reads systemSave.volumeEffect.
        /// </summary>
        protected override void Init(RoleCharacter character, ERoleState roleState)
        {
            base.Init(character, roleState);
            systemSave = SaveService.SystemSave;

            InitEffectSound();
        }

        /// <summary>
        /// Registers this instance on the role under its currentState, which is the key
        /// SetSequentState uses to find it.
        /// </summary>
        protected override void CacheSequent()
        {
            roleCharacter.AddStateSequent(currentState, this);
        }

        public override void OnStart()
        {
            base.OnStart();
            nextState = ERoleState.闲置;

            string log = "切换到" + StateName + "状态";
            // 闲置 and 奔跑 are entered constantly, so their switches go to the debug log. Every other
            // state is logged as a normal log entry.
            if (currentState == ERoleState.闲置 || currentState == ERoleState.奔跑)
            {
                roleCharacter.LogDebug(log);
            }
            else
            {
                roleCharacter.Log(log, LogType.Log);
            }
        }

        public virtual void OnMotion() { }

        /// <summary>
        /// Passing false pauses looping sounds but lets a one-shot sound finish.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
            StopEffectSound(false);
        }

        /// <summary>
        /// The effect AudioSource has a GameObject of its own, which is destroyed together with the
        /// state.
        /// </summary>
        public override void OnDestroy()
        {
            if (effectSound != null)
            {
                UnityEngine.Object.Destroy(effectSound.gameObject);
            }
        }

        /// <summary>
        /// Returns to idle without forcing a facing. EDirection.None is passed through to
        /// StartIdle.
        /// </summary>
        protected virtual void Idle()
        {
            roleCharacter.StartIdle(EDirection.None);
        }

        /// <summary>
        /// 返回上个状态
        /// </summary>
        public void LastState()
        {
            // Switches back to whatever lastState holds. It defaults to 闲置.
            roleCharacter.SetSequentState(lastState);
        }

        /// <summary>
        /// 下一个状态
        /// </summary>
        public virtual void NextState()
        {
            // Subclasses override this to do something other than switch state, as CrowStateFly
            // and FrogStateMoving do.
            roleCharacter.SetSequentState(nextState);
        }

        /// <summary>
        /// 伴随当前动作播放的特效
        /// </summary>
        public virtual void MotionEffect() { }

        /// <summary>
        /// 伴随当前动作播放的位移
        /// </summary>
        public virtual void MotionMove() { }

        /// <summary>
        /// Creates the sound once per state instance and pauses it right away. After that it is
        /// only paused and resumed, never recreated.
        /// </summary>
        protected virtual void InitEffectSound()
        {
            if (effectSoundId != 0)
            {
                effectVolumnDefault = Stars.SingletonNewFirst<AudioSystem>.Get().GetDefaultVolumn(effectSoundId);
                effectSound = CreateSound(effectSoundId);
                // Called with handleUnLoop true, so a non-looping sound is stopped as well and
                // stays silent until PlayEffectSound.
                StopEffectSound();
            }
        }

        protected AudioSource CreateSound(uint audioId)
        {
            AudioSource audioSource = Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(audioId, 1f, true, EAudioType.音效, -1);
            // The GameObject name combines the character name, the state name and "音效", which
            // tells the per-state sound objects apart.
            audioSource.gameObject.name = roleCharacter.CharacterName + StateName + "音效";
            return audioSource;
        }

        /// <summary>
        /// Resumes a looping sound, recomputing its volume only when it was paused. For example, a
        /// default of 0.8, a setting of 0.5 and an offset of 0.5 give 0.2. A non-looping sound
        /// restarts from the beginning on each call.
        /// </summary>
        protected void PlayEffectSound()
        {
            if (effectSound != null)
            {
                if (effectSound.loop)
                {
                    if (!effectSound.isPlaying)
                    {
                        effectSound.volume = effectVolumnDefault * systemSave.volumeEffect * effectVolumnOffset;
                        effectSound.UnPause();
                    }
                }
                else
                {
                    effectSound.Stop();
                    effectSound.Play();
                }
            }
        }

        /// <summary>
        /// Looping sounds are paused so they can resume where they left off. Non-looping sounds
        /// stop only when handleUnLoop is true.
        /// </summary>
        protected void StopEffectSound(bool handleUnLoop = true)
        {
            if (effectSound != null)
            {
                if (effectSound.loop)
                {
                    effectSound.Pause();
                }
                else
                {
                    if (handleUnLoop)
                    {
                        effectSound.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Cancels a move that would push past the map edges. If any axis pushes outward near an
        /// edge, the whole vector is zeroed, including the other axis.
        /// </summary>
        public Vector3 LimitMove(Vector3 pos, Vector3 move)
        {
            float[] MapRangeX = GameFacade.GetMapMgr().GetMapRangeX();
            float[] MapRangeY = GameFacade.GetMapMgr().GetMapRangeY();

            // Used as a 0/1 multiplier, so the result is either move unchanged or Vector3.zero.
            int isInRange = 1;
            float limitRange = 0.5f;
            float px = pos.x;
            float pz = pos.y;
            // The X margin is 0.5 inside both edges. For example, with a range of [0, 10], x = 0.3
            // with move.x = -1 returns zero, while move.x = +1 passes.
            if (px < MapRangeX[0] + limitRange)
            {
                if (move.x < 0)
                    isInRange = 0;
            }
            else if (px > MapRangeX[1] - limitRange)
            {
                if (move.x > 0)
                    isInRange = 0;
            }

            // Y uses pos.y, with a margin of 0.8 above the lower bound. The upper test is at
            // MapRangeY[1] + 0.4, which lies beyond the bound itself.
            if (pz < MapRangeY[0] + 0.8)
            {
                if (move.y < 0)
                    isInRange = 0;
            }
            else if (pz > MapRangeY[1] + 0.4)
            {
                if (move.y > 0)
                    isInRange = 0;
            }
            return move * isInRange;
        }

        /// <summary>
        /// Reuses the single cached dust object at the role's position. Calling it again moves that
        /// same object rather than spawning a new one.
        /// </summary>
        protected void ShowDustDown()
        {
            GameObject dustDown = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.DustDown;
            dustDown.SetActive(true);
            dustDown.transform.position = roleCharacter.transform.position;
            // directionX sets the horizontal flip. For example, -1 gives a scale of (-0.4, 0.4,
            // 0).
            dustDown.transform.localScale = new Vector3(roleCharacter.directionX, 1, 0) * 0.4f;
        }
    }

    /// <summary>
    /// 角色行走状态
    /// </summary>
    public class StateWalking : StateMoving
    {
        /// <summary>
        /// Walking moves at half of GetMoveSpeed. For example, 4 becomes 2, and path and input
        /// movement both use this value.
        /// </summary>
        public StateWalking(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            moveSpeed = roleCharacter.GetMoveSpeed() * 0.5f;
        }

        /// <summary>
        /// Same direction-to-clip mapping as running, using the walking clips.
        /// </summary>
        public override void OnMotion()
        {
            EMotion motionId = EMotion.None;

            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    {
                        motionId = EMotion.斜上行走;
                        break;
                    }
                case EDirection.下左:
                case EDirection.下右:
                    {
                        motionId = EMotion.斜下行走;
                        break;
                    }
                case EDirection.向上:
                    {
                        motionId = EMotion.正上行走;
                        break;
                    }
                case EDirection.向下:
                    {
                        motionId = EMotion.正下行走;
                        break;
                    }
                case EDirection.向左:
                case EDirection.向右:
                    {
                        motionId = EMotion.左右行走;
                        break;
                    }
            }

            if (motionId != EMotion.None)
            {
                roleCharacter.PlayMotion(motionId);
            }
        }
    }

    /// <summary>
    /// 猫广场状态——耳朵抖动
    /// </summary>
    public class CatSquareStateEar : StateSequent
    {
        public CatSquareStateEar(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        /// <summary>
        /// Reads currentState as a RoleStateCatSquare value so the state name comes from that
        /// enum's member name.
        /// </summary>
        protected override string GetCustomStateName()
        {
            return ((RoleStateCatSquare)currentState).ToString();
        }

        /// <summary>
        /// Plays the same clip regardless of facing.
        /// </summary>
        public override void OnMotion()
        {
            roleCharacter.PlayMotion((EMotion)311);
        }
    }

    /// <summary>
    /// 猫广场状态——眨眼
    /// </summary>
    public class CatSquareStateEye : StateSequent
    {
        public CatSquareStateEye(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        /// <summary>
        /// Same naming scheme as CatSquareStateEar.
        /// </summary>
        protected override string GetCustomStateName()
        {
            return ((RoleStateCatSquare)currentState).ToString();
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion((EMotion)312);
        }
    }

    /// <summary>
    /// 猫地下状态——耳朵抖动
    /// </summary>
    public class CatUndergroundStateEar : StateSequent
    {
        public CatUndergroundStateEar(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        protected override string GetCustomStateName()
        {
            // Names the state from RoleStateCatUnderground instead of the square enum.
            return ((RoleStateCatUnderground)currentState).ToString();
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion((EMotion)311);
        }
    }

    /// <summary>
    /// 猫地下状态——尾巴抖动
    /// </summary>
    public class CatUndergroundStateTail : StateSequent
    {
        public CatUndergroundStateTail(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        protected override string GetCustomStateName()
        {
            // Same naming as CatUndergroundStateEar.
            return ((RoleStateCatUnderground)currentState).ToString();
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion((EMotion)312);
        }
    }

    /// <summary>
    /// 乌鸦状态——飞行
    /// </summary>
    public class CrowStateFly : StateSequent
    {
        /// <summary>
        /// Path data is built only in OnParam, so OnParam must run before the first MyUpdate.
        /// </summary>
        private Vector3 targetPos;
        private Vector3[] linePoints;
        private int pathIndex;

        // 距离：速率，倍率越大，飞行速度越快
        private float distanceRatio = 0.15f;

        public CrowStateFly(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            // Builds the flight curve from the current position to data[0]. The control point sits
            // at the midpoint raised by 0.5, so the path arcs upward.
            OnParam = (data) =>
            {
                targetPos = (Vector3)data[0];

                Vector3 startPos = roleCharacter.transform.position;
                pathIndex = 0;
                int pointCount = Mathf.RoundToInt(Vector3.Distance(startPos, targetPos) / distanceRatio);
                Vector3 controlPos = (startPos + targetPos) / 2f;
                controlPos.y += 0.5f;
                linePoints = FTGraphic.GetBeizerList(startPos, controlPos, targetPos, pointCount);

                roleCharacter.UpdateMoveDirection(targetPos);
            };
        }

        /// <summary>
        /// Playing the flying clip takes the place of a state change, so this state stays active
        /// after NextState.
        /// </summary>
        public override void NextState()
        {
            FlyMotion();
        }

        /// <summary>
        /// Only the diagonal facings have clips. Any other facing plays nothing.
        /// </summary>
        public override void OnMotion()
        {
            EMotion motionId = EMotion.None;

            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    {
                        motionId = (EMotion)111;
                        break;
                    }
                case EDirection.下左:
                case EDirection.下右:
                    {
                        motionId = (EMotion)311;
                        break;
                    }
            }

            if (motionId != EMotion.None)
            {
                roleCharacter.PlayMotion(motionId);
            }
        }

        /// <summary>
        /// Counterpart of OnMotion for the flying phase, also limited to the diagonal facings.
        /// </summary>
        private void FlyMotion()
        {
            EMotion motionId = EMotion.None;

            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    {
                        motionId = (EMotion)112;
                        break;
                    }
                case EDirection.下左:
                case EDirection.下右:
                    {
                        motionId = (EMotion)312;
                        break;
                    }
            }

            if (motionId != EMotion.None)
            {
                roleCharacter.PlayMotion(motionId);
            }
        }

        /// <summary>
        /// Moves along the precomputed curve and idles after the last point. Lerp with t = 1
        /// returns the later point, so the role jumps exactly one point per frame, and flight time
        /// depends on frame rate.
        /// </summary>
        public override void MyUpdate()
        {
            base.MyUpdate();

            if (linePoints.Length > 0 && pathIndex < linePoints.Length - 1)
            {
                roleCharacter.transform.position = Vector3.Lerp(linePoints[pathIndex], linePoints[pathIndex + 1], 1);
                pathIndex += 1;
            }
            else
            {
                Idle();
            }
        }
    }

    /// <summary>
    /// 乌鸦状态——整理
    /// </summary>
    public class CrowStateLittleMotion : StateSequent
    {
        public CrowStateLittleMotion(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        protected override string GetCustomStateName()
        {
            // Names the state from RoleStateCrow.
            return ((RoleStateCrow)currentState).ToString();
        }

        /// <summary>
        /// Diagonal facings only, as in the other crow clips.
        /// </summary>
        public override void OnMotion()
        {
            EMotion motionId = EMotion.None;

            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    {
                        motionId = (EMotion)113;
                        break;
                    }
                case EDirection.下左:
                case EDirection.下右:
                    {
                        motionId = (EMotion)313;
                        break;
                    }
            }

            if (motionId != EMotion.None)
            {
                roleCharacter.PlayMotion(motionId);
            }
        }
    }

    /// <summary>
    /// 狗广场状态——耳朵抖动
    /// </summary>
    public class DogSquareStateEar : StateSequent
    {
        public DogSquareStateEar(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        /// <summary>
        /// Names the state from RoleStateDogSquare.
        /// </summary>
        protected override string GetCustomStateName()
        {
            return ((RoleStateDogSquare)currentState).ToString();
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion((EMotion)311);
        }
    }

    /// <summary>
    /// 狗广场状态——眨眼
    /// </summary>
    public class DogSquareStateEye : StateSequent
    {
        public DogSquareStateEye(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        protected override string GetCustomStateName()
        {
            // Same naming as DogSquareStateEar.
            return ((RoleStateDogSquare)currentState).ToString();
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion((EMotion)312);
        }
    }

    /// <summary>
    /// 狐狸状态——移动
    /// </summary>
    public class FoxStateMoving : StateSequent
    {
        private Vector3 targetPos;
        private Vector3[] linePoints;
        private int pathIndex;

        // 距离：速率，倍率越大，移动速度越快
        private float distanceRatio = 0.3f;

        public FoxStateMoving(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            // The control point is lowered by 0.5, so the curve sags downward instead of arcing
            // up.
            OnParam = (data) =>
            {
                targetPos = (Vector3)data[0];

                Vector3 startPos = roleCharacter.transform.position;
                pathIndex = 0;
                int pointCount = Mathf.RoundToInt(Vector3.Distance(startPos, targetPos) / distanceRatio);
                Vector3 controlPos = (startPos + targetPos) / 2f;
                controlPos.y -= 0.5f;
                linePoints = FTGraphic.GetBeizerList(startPos, controlPos, targetPos, pointCount);

                roleCharacter.UpdateMoveDirection(targetPos);
            };
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion((EMotion)311);
        }

        /// <summary>
        /// Steps one curve point per frame, as the crow does, but destroys the whole character when
        /// the path ends.
        /// </summary>
        public override void MyUpdate()
        {
            base.MyUpdate();

            if (linePoints.Length > 0 && pathIndex < linePoints.Length - 1)
            {
                roleCharacter.transform.position = Vector3.Lerp(linePoints[pathIndex], linePoints[pathIndex + 1], 1);
                pathIndex += 1;
            }
            else
            {
                UnityEngine.Object.Destroy(roleCharacter.gameObject);
            }
        }
    }

    /// <summary>
    /// 青蛙状态——移动
    /// </summary>
    public class FrogStateMoving : StateSequent
    {
        public FrogStateMoving(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        /// <summary>
        /// Destroys the character in place of switching to a next state.
        /// </summary>
        public override void NextState()
        {
            UnityEngine.Object.Destroy(roleCharacter.gameObject);
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion((EMotion)311);
        }
    }

    /// <summary>
    /// 兔子状态——移动
    /// </summary>
    public class HareStateMoving : StateSequent
    {
        private Vector3 targetPos;
        private Vector3[] linePoints;
        private int pathIndex;

        // 距离：速率，倍率越大，跳跃速度越快
        private float distanceRatio = 0.15f;

        public HareStateMoving(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            // Same curve construction as the fox: downward sag, with a spacing of 0.15.
            OnParam = (data) =>
            {
                targetPos = (Vector3)data[0];

                Vector3 startPos = roleCharacter.transform.position;
                pathIndex = 0;
                int pointCount = Mathf.RoundToInt(Vector3.Distance(startPos, targetPos) / distanceRatio);
                Vector3 controlPos = (startPos + targetPos) / 2f;
                controlPos.y -= 0.5f;
                linePoints = FTGraphic.GetBeizerList(startPos, controlPos, targetPos, pointCount);

                roleCharacter.UpdateMoveDirection(targetPos);
            };
        }

        /// <summary>
        /// Diagonal facings only. Any other facing plays nothing.
        /// </summary>
        public override void OnMotion()
        {
            EMotion motionId = EMotion.None;

            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    {
                        motionId = (EMotion)111;
                        break;
                    }
                case EDirection.下左:
                case EDirection.下右:
                    {
                        motionId = (EMotion)311;
                        break;
                    }
            }

            if (motionId != EMotion.None)
            {
                roleCharacter.PlayMotion(motionId);
            }
        }

        /// <summary>
        /// Destroys the character at the end of the curve instead of idling.
        /// </summary>
        public override void MyUpdate()
        {
            base.MyUpdate();

            if (linePoints.Length > 0 && pathIndex < linePoints.Length - 1)
            {
                roleCharacter.transform.position = Vector3.Lerp(linePoints[pathIndex], linePoints[pathIndex + 1], 1);
                pathIndex += 1;
            }
            else
            {
                UnityEngine.Object.Destroy(roleCharacter.gameObject);
            }
        }
    }

    /// <summary>
    /// 蜂鸟状态——飞行
    /// </summary>
    public class HummingbirdStateFly : StateSequent
    {
        private Vector3 targetPos;
        private Vector3[] linePoints;
        private int pathIndex;

        // 距离：速率，倍率越大，飞行速度越快
        private float distanceRatio = 0.2f;

        public HummingbirdStateFly(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            // Upward arc, as for the crow, with a spacing of 0.2 between points.
            OnParam = (data) =>
            {
                targetPos = (Vector3)data[0];

                Vector3 startPos = roleCharacter.transform.position;
                pathIndex = 0;
                int pointCount = Mathf.RoundToInt(Vector3.Distance(startPos, targetPos) / distanceRatio);
                Vector3 controlPos = (startPos + targetPos) / 2f;
                controlPos.y += 0.5f;
                linePoints = FTGraphic.GetBeizerList(startPos, controlPos, targetPos, pointCount);

                roleCharacter.UpdateMoveDirection(targetPos);
            };
        }

        /// <summary>
        /// Reuses the diagonal running clips for flight. Other facings play nothing.
        /// </summary>
        public override void OnMotion()
        {
            EMotion motionId = EMotion.None;

            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    {
                        motionId = EMotion.斜上奔跑;
                        break;
                    }
                case EDirection.下左:
                case EDirection.下右:
                    {
                        motionId = EMotion.斜下奔跑;
                        break;
                    }
            }

            if (motionId != EMotion.None)
            {
                roleCharacter.PlayMotion(motionId);
            }
        }

        /// <summary>
        /// Returns to idle at the end of the curve rather than being destroyed.
        /// </summary>
        public override void MyUpdate()
        {
            base.MyUpdate();

            if (linePoints.Length > 0 && pathIndex < linePoints.Length - 1)
            {
                roleCharacter.transform.position = Vector3.Lerp(linePoints[pathIndex], linePoints[pathIndex + 1], 1);
                pathIndex += 1;
            }
            else
            {
                Idle();
            }
        }
    }

    /// <summary>
    /// 角色旋转状态
    /// </summary>
    public class StateRotation : StateSequent
    {
        private bool clockwise;
        /// <summary>
        /// Makes sure the other controller is told to rotate only once per entry into this state.
        /// </summary>
        private bool toriRotate = false;

        public StateRotation(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            // data[0] selects the direction. The value is passed straight to Rotate, which stores
            // it in the field.
            OnParam = (data) =>
            {
                bool clockwise = (bool)data[0];
                Rotate(clockwise);
            };
        }

        /// <summary>
        /// Resets the once-only flag and counts toward the achievement on every entry into the
        /// state.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            toriRotate = false;
            SaveService.UpdateAchievement(EAchievement.原地转圈圈);
        }

        private void Rotate(bool clockwise)
        {
            this.clockwise = clockwise;
            if (clockwise)
            {
                roleCharacter.PlayMotion(EMotion.旋转顺时针);
            }
            else
            {
                roleCharacter.PlayMotion(EMotion.旋转逆时针);
            }
        }

        /// <summary>
        /// Rotation lasts only while some input is held. Releasing the input ends it: after
        /// timeCount passes 3 the role goes to 眩晕, and before that it goes to idle. The test is for
        /// exactly zero, not the joystick threshold.
        /// </summary>
        public override void MyUpdate()
        {
            base.MyUpdate();

            float moveH = InputService.GetMoveH();
            float moveV = InputService.GetMoveV();
            if (moveH == 0 && moveV == 0)
            {
                if (timeCount > 3)
                {
                    roleCharacter.SetSequentState(ERoleState.眩晕);
                }
                else
                {
                    Idle();
                }
            }

            // After timeCount passes 2, and only for a hero, the PlayerService's ShiLing is
            // switched into 旋转 in the same direction, once per entry into this state.
            if (!toriRotate && timeCount > 2 && FTHelper.IsHero(roleCharacter.CharacterId))
            {
                toriRotate = true;
                Player toriController = Stars.SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                if (toriController)
                {
                    toriController.SetSequentState(ERoleState.旋转, clockwise);
                }
            }
        }
    }
}
