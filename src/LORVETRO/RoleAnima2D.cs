/*
 * Sits alongside a character on the animation side: it swaps sprite materials, places a shadow and
 * turns animation events into calls on the role's current sequential state handler. Most event
 * methods first fetch the combat handler through GetStateCombat, which returns null while the role
 * is free or not movable. They then cast it to the skill-specific state they expect. Timed pauses
 * go through StopClip, which pauses motion, counts down while watching for a state change,
 * resumes, and runs its callback only if the role is still in the state it started in. Charge and
 * attack-motion effects fade the main sprite's alpha through AlphaColor and then restore the
 * material with RecoverShader.
 */
using System.Collections;
using UnityEngine;
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// 玩家序列帧动态处理，伴随Character
    /// </summary>
    public class RoleAnima2D : ModelAnima2D
    {
        /// <summary>
        /// 角色效果帧
        /// </summary>
        public SpriteRenderer effectRender;
        /// <summary>
        /// Set by ShowShadow. ChangeShadowDirection does nothing while it is missing.
        /// </summary>
        protected RoleShadow roleShadow;
        /// <summary>
        /// The map-specific material chosen by UpdateShader. When it is null, RecoverShader falls
        /// back to defaultMaterial.
        /// </summary>
        protected Material customMaterial;
        /// <summary>
        /// Captured in Awake from the sprite's starting material, before any SetShader call. It is
        /// the fallback for DefaultShader and RecoverShader.
        /// </summary>
        protected Material defaultMaterial;

        protected override void Awake()
        {
            // base.Awake runs before animator and mainSprite are used below. The animator then
            // starts in physics update mode.
            base.Awake();
            PhysicAnimator(true);
            defaultMaterial = mainSprite.material;
            // Looked up by the child node name "特效帧". This replaces any value the public field
            // held beforehand.
            effectRender = FTHelper.FindChildNodeComponent<SpriteRenderer>(gameObject, "特效帧");
        }
        
        public void PhysicAnimator(bool flag)
        {
            // AnimatePhysics advances the animator in step with the physics update. Normal
            // advances it with the regular frame update.
            animator.updateMode = flag ? AnimatorUpdateMode.AnimatePhysics : AnimatorUpdateMode.Normal;
        }
        /// <summary>
        /// 修改材质，使模糊
        /// </summary>
        public override void UpdateShader()
        {
            if (mainSprite != null)
            {
                // Looks up a material keyed by the current map id and this character's id. The
                // result is kept so RecoverShader can reapply it after temporary effects.
                customMaterial = GameFacade.Get().GetCharacterMaterial(MapMgr.nowMapId, character.CharacterId);
                if (customMaterial != null)
                {
                    SetShader(customMaterial);
                }
                else
                {
                    SetShader(defaultMaterial);
                }
            }
        }
        public void SetShader(Material material)
        {
            if(mainSprite != null)
            {
                mainSprite.material = material;
            }
        }
        public void DefaultShader()
        {
            SetShader(defaultMaterial);
        }
        /// <summary>
        /// Called at the end of AlphaColor to put back the material UpdateShader last chose.
        /// </summary>
        public void RecoverShader()
        {
            if (customMaterial != null)
            {
                SetShader(customMaterial);
            }
            else
            {
                DefaultShader();
            }
        }

        /// <summary>
        /// 阴影显示
        /// </summary>
        public void ShowShadow()
        {
            if (mainSprite)
            {
                // Gets a shadow object from the prefab path with this transform as parent and
                // scales it by 6 on every axis. Each call replaces the roleShadow reference.
                var go = ResourceMgr.GetGameObject("Prefabs\\Shadow\\ShadowBottom.prefab", transform, null, true);
                go.transform.localScale = Vector3.one * 6;
                roleShadow = go.GetComponent<RoleShadow>();
                // The shadow's sorting order is 10 below the character's.
                roleShadow.Init(mainSprite, character.roleSortingOrder - 10);
                // Applies the rotation and offset for the current facing right away.
                ChangeShadowDirection();
            }
        }
        public Vector3 GetAssistantPosition()
        {
            // Returns the world position of the child node named "辅助位置". The result is used
            // without a check, so that node must exist.
            return FTHelper.FindChildNode(gameObject, "辅助位置").position;
        }

        /// <summary>
        /// 镜像翻转对应修改阴影
        /// </summary>
        public void ChangeShadowDirection()
        {
            if (!roleShadow)
            {
                return;
            }
            Vector3 eulerAngles = new Vector3(0f, 0f, -10f);
            Vector3 positionAngles = new Vector3(-0.3f, -3.2f, 0f);
            // Any directionX other than -1 keeps -10 degrees and x -0.3. A value of -1 mirrors
            // both to +10 degrees and x 0.3, while y stays -3.2.
            if (character.directionX == -1)
            {
                eulerAngles = new Vector3(0f, 0f, 10f);
                positionAngles = new Vector3(0.3f, -3.2f, 0f);
            }
            roleShadow.transform.localEulerAngles = eulerAngles;
            roleShadow.transform.localPosition = positionAngles;

        }

#region 蓄力

        public void AttackCharge()
        {
            // Charging only applies to character id 1. Its combat handler must be a SidStateQiJian
            // whose attackData is a PlayerPhysics, so that chargeTime can be read.
            if (character.CharacterId == 1)
            {
                StateCombat stateCombat = GetStateCombat();
                if (stateCombat == null) { return; }
                SidStateQiJian qj = (SidStateQiJian)stateCombat;
                float timeMax = ((PlayerPhysics)qj.attackData).chargeTime;
                // A chargeTime of 0 or less skips the charge, so no coroutine starts and
                // SetChargeFinished is not called from here.
                if (timeMax > 0)
                {
                    StartCoroutine(IECharge(qj, timeMax));
                }
            }
        }
        IEnumerator IECharge(SidStateQiJian stateAttack, float maxTimeCharge)
        {
            // Motion is paused and a 蓄力中 notification sent before the glow starts. ResumeMotion
            // runs only after the fade finishes.
            PauseMotion();
            Game.Get().SendNotification("CV_GAME_MOTION", MotionNormal.蓄力中, null);

            // Reuses the colour component if one exists. Its channels are reset to 1 on each
            // charge.
            _2dxFX_ColorRGB auraEffect = mainSprite.transform.GetOrAddComponent<_2dxFX_ColorRGB>();
            auraEffect._ColorB = 1;
            auraEffect._ColorG = 1;
            auraEffect._ColorR = 1;

            // Yielding the nested coroutine waits until AlphaColor ends. SetChargeFinished
            // therefore follows either the full charge time or an early interruption.
            yield return AlphaColor(maxTimeCharge, auraEffect);

            stateAttack.SetChargeFinished();
            ResumeMotion();
        }
        IEnumerator AlphaColor(float timeMax, _2dxFX_ColorRGB _2DxFX_Color)
        {
            RoleCharacter roleCharacter = (RoleCharacter)character;
            float timeCount = 0;
            _2DxFX_Color.enabled = true;
            while (timeCount < timeMax)
            {
                // Being hit ends the fade at once: timeCount jumps to timeMax and the loop exits
                // without another yield.
                if (roleCharacter.sequentState == ERoleState.被攻击)
                {
                    timeCount = timeMax;
                }
                else
                {
                    // Alpha rises linearly from 0.3 toward 1. With timeMax 2 and 1 second elapsed
                    // it is 0.3 + 0.5 * 0.7 = 0.65.
                    mainSprite.color = new Color(1f, 1f, 1f, 0.3f + timeCount / timeMax * 0.7f);
                    yield return null;//等一帧 
                    // Time is added after the yield, so the first frame always shows alpha 0.3. A
                    // timeMax of 0 or less skips the loop entirely.
                    timeCount += Time.deltaTime;
                }
               
            }
            // The effect is disabled, alpha reset to full and the material restored whether the
            // fade completed or was cut short.
            _2DxFX_Color.enabled = false;
            mainSprite.color = new Color(1f, 1f, 1f, 1f);
            RecoverShader();
        }


#endregion


        /// <summary>
        /// 攻击动作范围动画
        /// </summary>
        public void MotionAnimation(string posStr)
        {
            // Without a combat handler the method returns early, so EnableCombat is not called at
            // all.
            StateCombat stateCombat = GetStateCombat();
            if (stateCombat == null)
            {
                return;
            }
            RoleCharacter roleCharacter = (RoleCharacter)character;
            float animationSec = stateCombat.attackData.attackAnimation;
            // A positive attackAnimation delays EnableCombat(true) until StopClip has waited that
            // many seconds. Zero or less enables combat at once at the bottom.
            if (animationSec > 0)
            {
                // Players and the listed ids fade their own sprite. Every other character gets the
                // separate AttackAnimation object placed relative to it.
                if (FTHelper.IsPlayer(roleCharacter.CharacterId) 
                    || roleCharacter.CharacterId == 1021 //妮可换皮肤有劈斩
                    || roleCharacter.CharacterId == 1001 //普通攻击有劈斩动画
                    || roleCharacter.CharacterId == 2001
                    || roleCharacter.CharacterId == 1019 //骑士
                    || roleCharacter.CharacterId == 1018 //武僧
                    || roleCharacter.CharacterId == 1017 //牧师
                    || roleCharacter.CharacterId == 2004
                    || roleCharacter.CharacterId == 1022
                    || roleCharacter.CharacterId == 1003)
                {
                    if (mainSprite != null)
                    {
                        _2dxFX_ColorRGB auraEffect = mainSprite.transform.GetOrAddComponent<_2dxFX_ColorRGB>();
                        auraEffect._ColorB = 1;
                        auraEffect._ColorG = 1;
                        auraEffect._ColorR = 1;
                        StartCoroutine(AlphaColor(animationSec, auraEffect));
                    }
                }
                else
                {
                    // The object from GoCacheService is scaled to 0.3, reinitialised and activated
                    // on each use.
                    GameObject go = GoCacheService.Instance.AttackAnimation;
                    go.transform.localScale = Vector3.one * 0.3f;
                    // posStr becomes an offset adjusted for directionX, then multiplied by
                    // modelScale.
                    Vector3 pos = FTHelper.TranslatePosString(posStr, roleCharacter.directionX) * modelScale;
                    go.transform.GetOrAddComponent<AttackAnimation>().Init(roleCharacter, pos, animationSec);
                    go.SetActive(true);
                }

                // The callback fires only if the role is still in the state captured here when the
                // wait ends. It is also skipped once the role is 死亡.
                StartCoroutine(StopClip(animationSec, stateCombat.currentState, () =>
                {
                    if (roleCharacter.sequentState == ERoleState.死亡)
                    {
                        return;
                    }
                    stateCombat.EnableCombat(true);
                }));
                // Returns so that combat is not enabled before the wait finishes.
                return;
            }
            stateCombat.EnableCombat(true);
        }


        StateCombat GetStateCombat()
        {
            RoleCharacter role = (RoleCharacter)character;
            // Free or immovable roles get null, so every caller that checks for null ignores the
            // animation event in those states.
            if (role.IsFree() || !role.IsMovable())
            {
                return null;
            }
            // IsAssignableFrom accepts StateCombat and any subclass. Skill-specific handlers
            // therefore pass, and callers cast them further.
            if (typeof(StateCombat).IsAssignableFrom(role.sequentStateHandler.GetType()))
            {
                return (StateCombat)role.sequentStateHandler;
            }
            return null;
        }
        /// <summary>
        /// 冲刺可有可无
        /// </summary>
        public void AttackDash(int frame)
        {
            StateCombat stateCombat = GetStateCombat();
            if (stateCombat == null)
            {
                return;
            }
            stateCombat.EnableDash(frame);
            // The dash pause lasts frame / FrameRate seconds. For example, 6 frames at 30 frames
            // per second gives 0.2 seconds. No callback runs afterwards.
            StartCoroutine(StopClip((float)frame / FTConfig.FrameRate, stateCombat.currentState));
        }
        //攻击命中
        public void AttackHit()
        {
            StateCombat stateCombat = GetStateCombat();
            if (stateCombat == null)
            {
                return;
            }
            // Forwards directly with no pause, unlike the motion and dash events.
            stateCombat.HandleHit();
        }

        /// <summary>
        /// 主角攻击结束
        /// </summary>
        public void AttackEnd(int frame)
        {
            RoleCharacter role = (RoleCharacter)character;
            // For character 2002 in either normal attack state, combat is disabled before the end
            // wait begins.
            if (role.CharacterId == 2002 && (role.sequentState == ERoleState.普通攻击 || role.sequentState == ERoleState.普通攻击_收手))
            {
                ((StateCombat)role.sequentStateHandler).EnableCombat(false);
            }
            // A frame count of 0 is treated as 2, so there is always a short pause, about 0.067
            // seconds at 30 frames per second.
            if (frame == 0)
            {
                frame = 2;
            }
            float frameTime = (float)frame / FTConfig.FrameRate;
            // NextState runs only if the role kept its current state through the wait and is not
            // in 被攻击.
            StartCoroutine(StopClip(frameTime, role.sequentState, () =>
            {
                if (role.sequentState == ERoleState.被攻击)
                {
                    return;
                }
                role.sequentStateHandler.NextState();
            }));
        }

        /// <summary>
        /// 圆形范围攻击
        /// </summary>
        public void AttackHold(string posStr)
        {
            RoleCharacter roleCharacter = (RoleCharacter)character;
            // The cached AttackHold object is activated first, then moved to this transform plus
            // the direction-adjusted offset scaled by modelScale.
            GameObject go = GoCacheService.Instance.AttackHold;
            go.SetActive(true);
            Vector3 offset = FTHelper.TranslatePosString(posStr, roleCharacter.directionX);
            go.transform.position = transform.position + offset * modelScale;
        }

        /// <summary>
        /// 执行结束，进入下一个行为状态
        /// </summary>
        public void MotionEnd()
        {
            ((RoleCharacter)character).sequentStateHandler.NextState();
        }

        /// <summary>
        /// 执行动作效果，子类实现
        /// </summary>
        public void MotionEffect()
        {
            ((RoleCharacter)character).sequentStateHandler.MotionEffect();
        }
        /// <summary>
        /// 执行动作移动，子类实现
        /// </summary>
        public void MotionMove()
        {
            ((RoleCharacter)character).sequentStateHandler.MotionMove();
        }
        /// <summary>
        /// 进入闲置状态
        /// </summary>
        public void MotionIdle()
        {
            ((RoleCharacter)character).SetSequentState(ERoleState.闲置);
        }

        //瞄准标记
        public void MotionAim()
        {
            RoleCharacter role = (RoleCharacter)character;
            // Ignored unless the role is in 射击. In that state the handler must be a
            // SidStateShooting.
            if (role.sequentState == ERoleState.射击)
            {
                ((SidStateShooting)role.sequentStateHandler).AimMotion(true);
            }
        }
        //射击动作做完后出子弹
        public void MotionBasicShooting()
        {
            RoleCharacter role = (RoleCharacter)character;
            // Same state check as MotionAim, but here the handler must be a SidStateNailGun.
            if (role.sequentState == ERoleState.射击)
            {
                ((SidStateNailGun)role.sequentStateHandler).DirectShooting(true);
            }
        }

        /// <summary>
        /// 角色死亡
        /// </summary>
        public void OnDead()
        {
            // OnDead and GameOver cast without a state check, so the current handler must already
            // be a StateDead or a HeroStateDead respectively.
            RoleCharacter role = (RoleCharacter)character;
            ((StateDead)role.sequentStateHandler).OnDead();
        }
        public void GameOver()
        {
            RoleCharacter role = (RoleCharacter)character;
            ((HeroStateDead)role.sequentStateHandler).GameOver();
        }

#region 个性技能

        /// <summary>
        /// 蓄力
        /// </summary>
        public void SwormanCharge()
        {
            RoleCharacter role = (RoleCharacter)character;
            // Dispatches by current state to the matching charge handler. Any other state does
            // nothing.
            switch (role.sequentState)
            {
                case ERoleState.大招_起手:
                    ((SwordmanStateChargeDaZhao)role.sequentStateHandler).HandleCharge();
                    break;
                case ERoleState.居合_蓄力:
                    ((SwordmanStateChargeJuHe)role.sequentStateHandler).HandleCharge();
                    break;
            }
        }
        public void SwordmanArrow(float offsetAngle)
        {
            // These skill events share one pattern: do nothing when GetStateCombat returns null,
            // otherwise cast to the state type that owns the skill and forward the argument.
            StateCombat stateCombat = GetStateCombat();
            if (stateCombat == null)
            {
                return;
            }
            ((SwordmanStateCombat)stateCombat).ShootArrow(offsetAngle);
        }
        public void GangsterArrow(float offsetAngle)
        {
            StateCombat stateCombat = GetStateCombat();
            if (stateCombat == null)
            {
                return;
            }
            ((GangsterArrowStateSkill1)stateCombat).Shooting(offsetAngle);
        }
        public void ThrowPipe(string posStr)
        {
            StateCombat stateCombat = GetStateCombat();
            if (stateCombat == null) { return; }
            ((SmugglePipeStateSkill3)stateCombat).DropPipe(posStr);
        }

        /// <summary>
        /// 伊特普通攻击：阿拉拉特射击
        /// </summary>
        ///<param name="posStr">相对位置</param>
        public void BitoShooting(string posStr)
        {
            // Also passes this transform's position and modelScale so the shot can be placed
            // relative to the model.
            StateCombat stateCombat = GetStateCombat();
            if (stateCombat == null) { return; }
            ((BitoStateShootingRandom)stateCombat).Shooting(posStr, transform.position, modelScale);
        }

#endregion
        /// <summary>
        /// Callback type for StopClip. It is invoked at most once, after a wait during which the
        /// role kept its state.
        /// </summary>
        public delegate void StopFinish();

        /// <summary>
        /// 物理停顿一会
        /// </summary>
        IEnumerator StopClip(float timeMax, ERoleState stateOrigin, StopFinish stopFinish = null)
        {
            // Motion stays paused for the whole wait. ResumeMotion always runs once the loop
            // exits, even when the callback is skipped.
            PauseMotion();
            RoleCharacter role = (RoleCharacter)character;
            float timeCount = 0;
            while (timeCount < timeMax)
            {
                yield return null;//等一帧 
                // While FTConfig.stopTimeFlag is set, time stops counting unless a movie is
                // running or the character passes IsTimeSoul, so the pause stretches.
                if (!FTConfig.stopTimeFlag || FTConfig.IsMovieRunning || FTHelper.IsTimeSoul(role.CharacterId))
                {
                    timeCount += Time.deltaTime;
                }
                // A state change ends the wait early only when stopTimeFlag is off. During a time
                // stop the wait continues under the rule above.
                if (role.sequentState != stateOrigin && !FTConfig.stopTimeFlag)
                {
                    timeCount = timeMax;
                }
            }
            ResumeMotion();
            // The state is rechecked after resuming, so a change during the final frame still
            // suppresses the callback.
            if (role.sequentState == stateOrigin && stopFinish != null)
            {
                stopFinish();
            }
        }
    }

}
