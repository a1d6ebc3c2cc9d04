/*
 * Boss whose dodge, attacks and shots are custom states and which can lock onto one player.
 * SetLock tags the locked player with the 比陶锁敌 buff and stores it in lockPlayer, which
 * GetATKTargetByDistance then returns ahead of any distance check. While dodging it lets skill
 * states interrupt, and on the 总督府关卡05 map each HP loss can push a battle-damage level to the map.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class Bito : Boss
	{
		public float lockStayTime { get; set; }

		protected override void SetParam()
		{
			base.SetParam();
			this.headPos = new Vector3(0f, 1.95f, 0f);
		}

		protected override void InitAI()
		{
			this.aiPolicy = new BitoAIPolicy(this);
		}

		protected override StateSequent CreateSequentState(ERoleState state)
		{
			switch (state)
			{
			case ERoleState.闪避:
				return new BitoStateDodge(this, state);
			case ERoleState.攻击1:
				return new BitoStateLock(this, state);
			case ERoleState.攻击2:
				return new BitoStateTrap(this, state);
			case ERoleState.技能1:
				return new BitoStateShootingSingle(this, state);
			case ERoleState.技能2:
				return new BitoStateShootingRandom(this, state);
			case ERoleState.攻击3:
				return new BitoStateShootingFixed(this, state);
			}
			return base.CreateSequentState(state);
		}

		public override bool ForbiddenStateChange(ERoleState newState)
		{
			// Returns false, meaning allowed, for any state FTHelper.IsSkill accepts while in 闪避,
			// so a dodge can flow straight into a skill.
			if (this.sequentState == ERoleState.闪避 && FTHelper.IsSkill(newState))
			{
				return false;
			}
			return base.ForbiddenStateChange(newState);
		}

		public void SetLock(Player target, float lockTime = 0f)
		{
			// A null target releases the lock, deleting the buff from the previous lockPlayer if
			// it still has it; a non-null target gets the buff before it replaces lockPlayer.
			if (target != null)
			{
				target.AddBuff(EBuff.比陶锁敌, this, 1, new object[0]);
			}
			else if (this.lockPlayer)
			{
				BuffInfo buff = this.lockPlayer.info.GetBuff(EBuff.比陶锁敌);
				if (buff != null)
				{
					this.lockPlayer.info.DeleteBuff(buff, this.lockPlayer);
				}
			}
			this.lockPlayer = target;
			this.lockStayTime = lockTime;
		}

		public override RoleCharacter GetATKTargetByDistance(bool excludeNowTarget = false)
		{
			if (this.lockPlayer != null)
			{
				return this.lockPlayer;
			}
			return base.GetATKTargetByDistance(excludeNowTarget);
		}

		protected override void ReduceHP(int harm, Character releaser)
		{
			// Runs after base.ReduceHP so the rate reflects the new HP. Example: at 40% HP the
			// level is 1 in 第一阶段 and 3 in 第二阶段; at 15% it is 2 in 第一阶段, while in 第二阶段 nothing is
			// sent.
			base.ReduceHP(harm, releaser);
			if (MapMgr.nowMapId == EGameMap.总督府关卡05)
			{
				float hpRate = this.GetHpRate();
				int num = 0;
				if (hpRate <= 0.2f)
				{
					if (this.attackPeriod == EAttackPeriod.第一阶段)
					{
						num = 2;
					}
				}
				else if (hpRate <= 0.5f)
				{
					if (this.attackPeriod == EAttackPeriod.第一阶段)
					{
						num = 1;
					}
					else if (this.attackPeriod == EAttackPeriod.第二阶段)
					{
						num = 3;
					}
				}
				if (num > 0)
				{
					GameFacade.GetMapMgr().mapComponent.SetBattleDamage(num);
				}
			}
		}

		public override void Die(int attackerId = 0)
		{
			if (this.isDead)
			{
				return;
			}
			// isDead is tested again after base.Die because Boss.Die can return without killing
			// (phase change or invincibility); the achievement is recorded only on a real death.
			base.Die(attackerId);
			if (this.isDead)
			{
				SaveService.UpdateAchievement(EAchievement.击败比陶);
			}
		}

		public Player lockPlayer;
	}
}
