/*
 * Base for bosses: owns the boss health bar UI, broadcasts HP and shield changes as notifications,
 * and turns the first lethal Die call into a move to a second attack phase. Die calls
 * NextAttackPeriod while in 第一阶段 with allowAttackPeriod2 set; that makes the boss invincible,
 * idles the boss, hero and ShiLing, then either enters the subclass's attackPeriod2State or runs
 * IENextAttackPeriod, which refills HP and shield and lifts invincibility. After the phase change,
 * or when allowAttackPeriod2 is false, Die reaches base.Die unless the boss is invincible.
 */
using Cinemachine;
using Stars;
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
	public class Boss : Enemy
	{
		public bool allowAttackPeriod2 { get; set; } = true;

		protected override void OnAwake()
		{
			// Set before base.OnAwake so the icon path and the starting phase are in place when
			// the base runs.
			this.miniMapIconPath = "Prefabs\\MapIco\\Boss.prefab";
			this.attackPeriod = EAttackPeriod.第一阶段;
			base.OnAwake();
		}

		protected override void InitAI()
		{
			this.aiPolicy = new BossAIPolicy(this);
		}

		public override void InitHpSlider()
		{
			// The UIBoss panel opens only on 副本 maps when disableHpSlider is false; otherwise
			// uiBoss stays null and the buff UI overrides below do nothing.
			if (!this.disableHpSlider && MapMgr.currentMapType == EMapType.副本)
			{
				this.uiBoss = (UIBoss)SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIBoss, new object[]
				{
					this
				});
			}
		}

		public override void CreateBuffUI(BuffInfo buffInfo, Character releaser)
		{
			if (this.uiBoss != null)
			{
				this.uiBoss.CreateBuff(buffInfo, releaser);
			}
		}

		public override void RemoveBuffUI(uint buffId, string goName)
		{
			// Only goName identifies the buff icon; buffId is not used.
			if (this.uiBoss != null)
			{
				this.uiBoss.DestroyBuff(goName);
			}
		}

		public override void ExtendBuffUI(string goName)
		{
			if (this.uiBoss != null)
			{
				this.uiBoss.ExtendBuff(goName);
			}
		}

		public override void UpdateHP()
		{
			float hpRate = this.GetHpRate();
			Game.Get().SendNotification("CV_BOSSHP_UPDATE", hpRate);
			// The delayed-bar notification is skipped while FTConfig.stopTimeFlag is set, so only
			// the immediate rate is sent then.
			if (!FTConfig.stopTimeFlag)
			{
				Game.Get().SendNotification("CV_BOSSHPDELAY_UPDATE", hpRate);
			}
		}

		public override void UpdateKe(float rate)
		{
			Game.Get().SendNotification("CV_BOSSSHIELD_UPDATE", rate);
		}

		protected override IEnumerator ReturnKe()
		{
			// Refills the shield after keReturnInterval seconds of unpaused time, reporting
			// progress at most every 0.1 s. Example: with an interval of 5, about 2.5 s in it
			// sends roughly 0.5; frames while stopTimeFlag is set do not count, so the wait
			// stretches across a pause.
			float timeCount = 0f;
			float timeMax = (float)this.info.table.keReturnInterval;
			float msgTime = 0f;
			while (timeCount <= timeMax)
			{
				yield return null;
				if (!FTConfig.stopTimeFlag)
				{
					float deltaTime = Time.deltaTime;
					timeCount += deltaTime;
					msgTime += deltaTime;
					if (msgTime >= 0.1f)
					{
						msgTime = 0f;
						Game.Get().SendNotification("CV_BOSSSHIELD_RETURN", timeCount / timeMax);
					}
				}
			}
			// A final 1 is sent because the loop reports only every 0.1 s and can end before the
			// full ratio was sent.
			Game.Get().SendNotification("CV_BOSSSHIELD_RETURN", 1f);
			this.FullKe();
			yield break;
		}

		protected override void HandleDestroy()
		{
			base.HandleDestroy();
			if (this.uiBoss != null)
			{
				this.uiBoss.Close(null);
			}
		}

		public override void Die(int attackerId = 0)
		{
			// Returns early in three cases: already dead, first phase with phase two allowed (the
			// phase change runs instead), or invincible.
			if (this.isDead)
			{
				return;
			}
			if (this.attackPeriod == EAttackPeriod.第一阶段 && this.allowAttackPeriod2)
			{
				this.NextAttackPeriod();
				return;
			}
			if (this.invincible)
			{
				return;
			}
			base.Die(attackerId);
			if (this.uiBoss != null)
			{
				this.uiBoss.Close(null);
			}
		}

		protected virtual void NextAttackPeriod()
		{
			// On the coroutine path IENextAttackPeriod clears this invincibility at its end; on
			// the attackPeriod2State path this method leaves it set.
			this.SetInvincible(true);
			this.attackPeriod = EAttackPeriod.第二阶段;
			CharacterTable characterTable = TableService.GetCharacterTable((uint)this.CharacterId);
			string text = LocalizationService.GetUIText(EUIString.X进入第二阶段, new object[]
			{
				LocalizationService.GetCharacterName(characterTable)
			});
			Game.Get().SendNotification("CV_GAME_INFO", new TextInfo(text), null);
			base.StartIdle(EDirection.None);
			SingletonMonoBehaviour<PlayerService>.Instance.Hero.StartIdle(EDirection.None);
			ShiLing shiLing = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
			if (shiLing != null)
			{
				shiLing.StartIdle(EDirection.None);
			}
			// A subclass that sets attackPeriod2State, as Kian does with 二阶段, gets its own
			// transition state instead of the default coroutine.
			if (this.attackPeriod2State != ERoleState.闲置)
			{
				this.SetSequentState(this.attackPeriod2State, new object[0]);
				return;
			}
			base.StartCoroutine(this.IENextAttackPeriod());
		}

		private IEnumerator IENextAttackPeriod()
		{
			// Over 3 seconds the sprite alpha rises linearly from 0.3 to 1 (at 1.5 s it is 0.65)
			// while the cached HPIncreaseBoss effect sits 0.4 above the center and the camera is
			// bound to the boss behind the curtain UI; afterwards each change is reverted and HP
			// and shield are refilled.
			this.woodenChild = true;
			GameFacade.GetCameraMgr().SetBind(EBindCameraState.战斗, this);
			SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UICurtain, new object[0]);
			GameObject effect = SingletonMonoBehaviour<GoCacheService>.Instance.HPIncreaseBoss;
			effect.SetActive(true);
			effect.transform.position = this.GetCenterPos() + new Vector3(0f, 0.4f, 0f);
			float timeCount = 0f;
			float timeMax = 3f;
			SpriteRenderer sprite = this.roleAnima2D.mainSprite;
			// The colour component is added if missing and set to white before it is enabled.
			_2dxFX_ColorRGB roleColor = sprite.transform.GetOrAddComponent<_2dxFX_ColorRGB>();
			roleColor._ColorB = 1f;
			roleColor._ColorG = 1f;
			roleColor._ColorR = 1f;
			roleColor.enabled = true;
			while (timeCount < timeMax)
			{
				float a = timeCount / timeMax;
				sprite.color = new Color(1f, 1f, 1f, 0.3f + a * 0.7f);
				yield return null;
				timeCount += Time.deltaTime;
			}
			roleColor.enabled = false;
			sprite.color = new Color(1f, 1f, 1f, 1f);
			this.FullHP();
			this.FullKe();
			effect.SetActive(false);
			this.woodenChild = false;
			this.SetInvincible(false);
			GameFacade.GetCameraMgr().SetUnBind();
			SingletonMonoBehaviour<UIService>.Instance.CloseUI(UIName.UICurtain);
			yield break;
		}

		public EAttackPeriod attackPeriod;

		protected ERoleState attackPeriod2State;

		public bool disableHpSlider { get; set; }

		public UIBoss uiBoss { get; set; }
	}
}
