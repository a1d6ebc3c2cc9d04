/*
 * Builds and runs per-character AI states. The static Init factory maps an EAIState plus the
 * character's CharacterId to a concrete behaviour subclass. A subclass constructor such as
 * AICombat's records its state, keeps the RoleCharacter and registers itself with it through
 * AddAI. The base lifecycle works like this: OnStart zeroes the timer and caches the character's
 * collider radius, MyUpdate adds frame time to that timer, Behaviour is an empty hook for
 * subclasses, and OnEnd zeroes the timer and halts movement. Switching states is handed back to
 * the character through SetAI.
 */
namespace LORVETRO
{

	/// <summary>
	/// AIBehaviour.cs
	/// AI行为的父类
	/// </summary>
	public class AIBehaviour
	{
		public EAIState behaviour;//行为状态
		protected RoleCharacter aiRole;
		/// <summary>
		/// Seconds spent in the current behaviour: MyUpdate accumulates it, and both OnStart and
		/// OnEnd reset it to 0.
		/// </summary>
		protected float timeCount;//经过的时间
		/// <summary>
		/// Collider radius cached by OnStart; it holds 0 until OnStart has run.
		/// </summary>
		protected float roleBottomRadius;

		public delegate void InitCallBack(params object[] data);

		public AIBehaviour.InitCallBack OnEnable;


		/// <summary>
		/// 初始化方法
		/// </summary>
		/// <param name="roleCharacter"></param>
		/// <param name="aibehaviour"></param>
		/// <returns></returns>
		public static AIBehaviour Init(RoleCharacter roleCharacter, EAIState aibehaviour)
		{
			// Each state branch tests the id in order and returns on the first match, so earlier
			// tests win. A character for which FTHelper.IsTimeSoul is true gets the Tori or
			// ShiLing variant in every state that checks it, before any id-specific class is
			// considered.
			int roleId = roleCharacter.CharacterId;
			switch (aibehaviour)
			{
				case EAIState.靠近:
					if (FTHelper.IsTimeSoul(roleId))
					{
						return new ToriAINear(roleCharacter);
					}
					else if (roleId == 49)
					{
						return new MiSiTeAINear(roleCharacter);
					}
					else
					{
						return new AINear(roleCharacter);
					}
				// In combat, explicit ids are matched first and FTHelper.HasEnemyAI only
				// afterwards, so a listed id keeps its own class even if HasEnemyAI would accept
				// it. Anything else falls back to plain AICombat. Example: id 2002 yields
				// SwordmanAICombat here and SwordmanAIWander in the 巡逻 branch.
				case EAIState.战斗:
					if (FTHelper.IsTimeSoul(roleId))
					{
						return new ShiLingAICombat(roleCharacter);
					}
					else if (roleId == 50 || roleId==2005)
					{
						return new SegaAICombat(roleCharacter);
					}
					else if (roleId == 49)
					{
						return new MiSiTeAICombat(roleCharacter);
					}
					else if (roleId == 1005)//水管帮帮成员
					{
						return new SmugglePipeAICombat(roleCharacter);
					}
					else if (roleId == 1009)//水管帮帮主
					{
						return new SmugglePipeAICombat(roleCharacter);
					}
					else if (roleId == 1006)//盾牌帮成员
					{
						return new SmuggleShieldAICombat(roleCharacter);
					}
					else if (roleId == 1014)//勇士帮成员
					{
						return new GangsterKnifeAICombat(roleCharacter);
					}
					else if (roleId == 1020)//勇士帮后几个人
					{
						return new GoldenSnitchAICombat(roleCharacter);
					}
					else if (roleId == 1022)//蜘蛛帮成员和帮主
					{
						return new SpiderAICombat(roleCharacter);
					}
					else if (roleId == 1024)//羚羊男孩
					{
						return new AntelopeBoyAICombat(roleCharacter);
					}
					else if (roleId == 1002)//鹅卵石怪物蚂蚁
					{
						return new AntAICombat(roleCharacter);
					}
					else if (roleId == 1003)//鹅卵石怪物螃蟹
					{
						return new CrabAICombat(roleCharacter);
					}
					else if (roleId == 2001)//老鼠boss
					{
						return new MouseBossAICombat(roleCharacter);
					}
					else if (roleId == 2002)//剑士boss
					{
						return new SwordmanAICombat(roleCharacter);
					}
					else if (roleId == 2003)//机器人boss
					{
						return new RobelAICombat(roleCharacter);
					}
					else if (roleId == 2009)//锥子boss
					{
						return new BitoAICombat(roleCharacter);
					}
					else if (roleId == 2008)//明/大锤boss
					{
						return new SoheiAICombat(roleCharacter);
					}
					else if (roleId == 2006)//凯恩boss
					{
						return new KianAICombat(roleCharacter);
					}
					else if (roleId == 2007)//哈迪玩boss
					{
						return new HardwinAICombat(roleCharacter);
					}
					else if (roleId ==2004)//盘纳oss
					{
						return new MantaBossAICombat(roleCharacter);
					}
					else if (roleId == 2010)//盘纳oss
					{
						return new MantaHumanAICombat(roleCharacter);
					}
					else if (roleId == 2011)//太守1
					{
						return new GovernorNormalAICombat(roleCharacter);
					}
					else if (roleId == 2012)//太守2
					{
						return new GovernorSpearAICombat(roleCharacter);
					}
					else if ( FTHelper.HasEnemyAI(roleId))
					{
						return new EnemyAICombat(roleCharacter);
					}
					else
					{
						return new AICombat(roleCharacter);
					}
				case EAIState.跑位:
					if (FTHelper.IsTimeSoul(roleId))
					{
						return new ToriAIPosition(roleCharacter);
					}
					else
					{
						return new AIPosition(roleCharacter);
					}
				case EAIState.躲避:
					if (FTHelper.IsTimeSoul(roleId))
					{
						return new ToriAIElud(roleCharacter);
					}
					else
					{
						return new AIElude(roleCharacter);
					}
				case EAIState.巡逻:
					if (roleId == 2002)//剑士boss
					{
						return new SwordmanAIWander(roleCharacter);
					}
					else if (roleId == 504)
					{
						return new SwordFishAIWander(roleCharacter);
					}
					else if (roleId == 507)
					{
						return new OwlAIWander(roleCharacter);
					}
					else if (roleId == 505)
					{
						return new PatchCrabAIWander(roleCharacter);
					}
					else if (roleId == 509)
					{
						return new PigeonAIWander(roleCharacter);
					}
					else if (roleId == 511)
					{
						return new SeagullAIWander(roleCharacter);
					}
					else if (roleId == 514)
					{
						return new CrowAIWander(roleCharacter);
					}
					else if (roleId == 515)
					{
						return new HummingbirdAIWander(roleCharacter);
					}
					else if (FTHelper.HasEnemyAI(roleId))
					{
						return new EnemyAIWander(roleCharacter);
					}
					else
					{
						return new AIWander(roleCharacter);
					}
				case EAIState.跟随:
					if (FTHelper.IsTimeSoul(roleId))
					{
						return new ToriAIFollow(roleCharacter);
					}
					else
					{
						return new AIFollow(roleCharacter);
					}
				case EAIState.静止:
					if (FTHelper.IsTimeSoul(roleId))
					{
						return new ToriAIStatic(roleCharacter);
					}
					else if (roleId == 501)
					{
						return new CatUndergroundAIStatic(roleCharacter);
					}
					else if (roleId == 502)
					{
						return new CatSquareAIStatic(roleCharacter);
					}
					else if (roleId == 503)
					{
						return new DogSquareAIStatic(roleCharacter);
					}
					else
					{
						return new AIStatic(roleCharacter);
					}
				// 对峙 and 探索 ignore the id; 探索 yields ToriAIExplore for every character.
				case EAIState.对峙:
					return new AIConfront(roleCharacter);
				case EAIState.探索:
					return new ToriAIExplore(roleCharacter);
				case EAIState.隐身:
					if (roleId==1016)
					{
						return new GangsterPoolAIInvisible(roleCharacter);
					}
					else
					{
						return new AIInvisible(roleCharacter);
					}
				case EAIState.防御:
					if (roleId == 2003)
					{
						return new RobelAIDefend(roleCharacter);
					}
					else
					{
						return new AIInvisible(roleCharacter);
					}
				case EAIState.虚弱:
					if (roleId == 50)
					{
						return new SegaAIWeak(roleCharacter);
					}
					else
					{
					
						return new AIWeak(roleCharacter);
					}
				case EAIState.停滞:
					if (roleId==1028)
					{
						return new ArmadilloAIHalt(roleCharacter);
					}
					else
					{
						return new AIHalt(roleCharacter);
					}
				// Any other EAIState returns null, so callers must handle a missing behaviour.
				default:
					return null;
			}
		}

		//===================================功能方法===================================
		//转变AI行为
		public virtual void SwitchBehaviour(EAIState behaviour)
		{
			// Only asks the owning character to change state; this method itself calls neither
			// OnEnd nor OnStart.
			aiRole.SetAI(behaviour);
		}

		//AI行为
		public virtual void Behaviour()
		{

		}

		//AI行为开始时代
		public virtual void OnStart()
		{
			// Resets the timer so timeCount measures time within this activation, and caches
			// GetColliderRadius(false) for the behaviour's own use.
			timeCount = 0;
			roleBottomRadius = aiRole.GetColliderRadius(false);//获取碰撞体的半径
		}

		/// <summary>
		/// AI行为结束
		/// </summary>
		public virtual void OnEnd()
		{
			// Besides resetting the timer, stops the character so movement started by this
			// behaviour does not carry into the next one.
			timeCount = 0;
			aiRole.StopMoving();
		}

		//AIUpdate
		public virtual void MyUpdate()
		{
			// Time.deltaTime follows Time.timeScale, so this timer stands still while timeScale is
			// 0.
			timeCount += UnityEngine.Time.deltaTime;
		}

	}
}
