/*
 * Declares GoCache subclasses whose constructors only set inherited fields: each one gives a
 * prefab path and a cache folder, and some also set scale, particleScale, particleSpeed or
 * usePrefab. Fields a constructor does not set keep their base-class values.
 */
using UnityEngine;

namespace LORVETRO
{
	/// <summary>
	/// 瞄准标
	/// </summary>
	public class GoCacheAimDoll : GoCache
	{
		public GoCacheAimDoll()
		{
			// The doubled backslashes are C# escapes, so each pair is a single path separator.
			path = "Animation\\UI\\准镜\\娃娃准镜.prefab";
			folder = ECacheFolder.UI夹;
		}
	}

	/// <summary>
	/// 狙击镜
	/// </summary>
	public class GoCacheAimJuJi : GoCache
	{
		public GoCacheAimJuJi()
		{
			// Sets a smaller scale than the normal aim marker, which uses 0.7.
			path = "Animation\\UI\\准镜\\狙击准镜.prefab";
			folder = ECacheFolder.UI夹;
			scale = 0.3f;
		}
	}

	/// <summary>
	/// 瞄准标
	/// </summary>
	public class GoCacheAimNormal : GoCache
	{
		public GoCacheAimNormal()
		{
			path = "Animation\\UI\\准镜\\普通准镜.prefab";
			folder = ECacheFolder.UI夹;
			scale = 0.7f;
		}
	}

	/// <summary>
	/// 回旋镖
	/// </summary>
	public class GoCacheAntelopeDart : GoCache
    {
        public GoCacheAntelopeDart()
        {
            // Shares the 回旋镖 summary with GoCacheBoomerang, but loads a character prop prefab
            // instead of an effect, with usePrefab turned off.
            path = "Prefabs\\Characters\\Prop\\羚羊回旋镖.prefab";
            folder = ECacheFolder.道具夹;
			usePrefab = false;
			scale = 0.6f;
		}
    }

	/// <summary>
	/// 攻击蓄力预备
	/// </summary>
	public class GoCacheAttackAnimation : GoCache
	{
		public GoCacheAttackAnimation()
		{
			path = "Animation\\特效\\蓄力\\蓄力.prefab";
			folder = ECacheFolder.攻击夹;
		}
	}

	/// <summary>
	/// 攻击强化
	/// </summary>
	public class GoCacheAttackEnhance : GoCache
	{
		public GoCacheAttackEnhance()
		{
			path = "Animation\\特效\\Particle\\角色攻击强化.prefab";
			folder = ECacheFolder.攻击夹;
			scale = 0.4f;
		}
	}

	/// <summary>
	/// 红莲飞鸟
	/// </summary>
	public class GoCacheAttackFeiNiao : GoCache
	{
		public GoCacheAttackFeiNiao()
		{
			// Effects for the 红莲 attacks are all filed under the 时灵夹 folder rather than the attack
			// folder.
			path = "Animation\\特效\\Particle\\红莲飞鸟.prefab";
			folder = ECacheFolder.时灵夹;
		}
	}

	/// <summary>
	/// 红莲飞鸟蓄力
	/// </summary>
	public class GoCacheAttackFeiNiaoCharge : GoCache
	{
		public GoCacheAttackFeiNiaoCharge()
		{
			path = "Animation\\特效\\Particle\\红莲飞鸟蓄力.prefab";
			folder = ECacheFolder.时灵夹;
			// This is the only class here that changes particleSpeed.
			particleSpeed = 2f;
		}
	}

	/// <summary>
	/// 招架
	/// </summary>
	public class GoCacheAttackHold : GoCache
	{
		public GoCacheAttackHold()
		{
			path = "Animation\\特效\\Particle\\招架.prefab";
			folder = ECacheFolder.攻击夹;
			scale = 2f;
		}
	}

	/// <summary>
	/// 红莲疾风（太阳剑）
	/// </summary>
	public class GoCacheAttackJiFeng : GoCache
	{
		public GoCacheAttackJiFeng()
		{
			path = "Animation\\特效\\Particle\\红莲疾风.prefab";
			folder = ECacheFolder.时灵夹;
			// Particle effects like this one set particleScale instead of scale.
			particleScale = 1.5f;
		}
	}

	/// <summary>
	/// 红莲烈火（转火焰）
	/// </summary>
	public class GoCacheAttackLieHuo : GoCache
	{
		public GoCacheAttackLieHuo()
		{
			path = "Animation\\特效\\Particle\\红莲烈火.prefab";
			folder = ECacheFolder.时灵夹;
		}
	}

	/// <summary>
	/// 巨鼠锤子砸地
	/// </summary>
	public class GoCacheAttackMouseGround : GoCache
	{
		public GoCacheAttackMouseGround()
		{
			path = "Animation\\特效\\Particle\\巨鼠砸地.prefab";
			folder = ECacheFolder.攻击夹;
		}
	}

	/// <summary>
	/// 红莲破绽
	/// </summary>
	public class GoCacheAttackPoZhan : GoCache
	{
		public GoCacheAttackPoZhan()
		{
			path = "Animation\\特效\\Particle\\红莲破绽.prefab";
			folder = ECacheFolder.时灵夹;
		}
	}

	/// <summary>
	/// 分身气剑
	/// </summary>
	public class GoCacheAttackQiJian : GoCache
	{
		public GoCacheAttackQiJian()
		{
			// Like GoCacheAntelopeDart, it loads from the character prop prefabs and turns
			// usePrefab off.
			path = "Prefabs\\Characters\\Prop\\气剑.prefab";
			folder = ECacheFolder.攻击夹;
			usePrefab = false;
			scale = 2f;
		}
	}

	/// <summary>
	/// 木盾猛击的盾牌光线
	/// </summary>
	public class GoCacheAttackShield : GoCache
	{
		public GoCacheAttackShield()
		{
			path = "Animation\\特效\\盾牌光波\\盾牌光波.prefab";
			folder = ECacheFolder.攻击夹;
			scale = 0.8f;
		}
	}

	/// <summary>
	/// 木盾猛击的闪光
	/// </summary>
	public class GoCacheAttackShieldFlash : GoCache
	{
		public GoCacheAttackShieldFlash()
		{
			path = "Animation\\特效\\盾牌闪光\\盾牌闪光.prefab";
			folder = ECacheFolder.攻击夹;
			scale = 0.4f;
		}
	}

	/// <summary>
	/// 木盾猛击在地面的盾牌光线
	/// </summary>
	public class GoCacheAttackShieldGround : GoCache
	{
		public GoCacheAttackShieldGround()
		{
			// Files this ground effect with the other shield-slam effects in the attack folder,
			// but its prefab comes from the particle effects.
			path = "Animation\\特效\\Particle\\木盾砸地.prefab";
			folder = ECacheFolder.攻击夹;
		}
	}

	/// <summary>
	/// 守护之仪防范阵
	/// </summary>
	public class GoCacheAttackShouHuZhiShi : GoCache
	{
		public GoCacheAttackShouHuZhiShi()
		{
			path = "Animation\\特效\\Particle\\守护之誓法阵.prefab";
			folder = ECacheFolder.攻击夹;
		}
	}

	/// <summary>
	/// 雷击
	/// </summary>
	public class GoCacheAttackThunder : GoCache
	{
		public GoCacheAttackThunder()
		{
			path = "Animation\\特效\\雷击\\雷击.prefab";
			folder = ECacheFolder.攻击夹;
			scale = 0.5f;
		}
	}

	/// <summary>
	/// 包裹消失
	/// </summary>
	public class GoCacheBagDisappear : GoCache
	{
		public GoCacheBagDisappear()
		{
			// The pickup effect is filed in the physics folder, the only class here that uses it.
			path = "Animation\\特效\\Particle\\掉落物捡取.prefab";
			folder = ECacheFolder.物理夹;
		}
	}

	/// <summary>
	/// 小米和秃尾兔子践踏的竹叶
	/// </summary>
	public class GoCacheBambooLeaves : GoCache
	{
		public GoCacheBambooLeaves()
		{
			path = "Animation\\特效\\Particle\\竹叶飘落.prefab";
			folder = ECacheFolder.环境夹;
		}
	}

	/// <summary>
	/// 受击-锁链
	/// </summary>
	public class GoCacheBeAttackByChain : GoCache
	{
		public GoCacheBeAttackByChain()
		{
			path = "Animation\\特效\\被攻击\\锁链.prefab";
			// Hit effects are grouped in the 受击夹 folder; those from the 被攻击 directory set scale,
			// while most particle ones leave it at its default.
			folder = ECacheFolder.受击夹;
			scale = 0.3f;
		}
	}

	/// <summary>
	/// 受击-爪击
	/// </summary>
	public class GoCacheBeAttackByClaw : GoCache
	{
		public GoCacheBeAttackByClaw()
		{
			path = "Animation\\特效\\Particle\\被爪击命中.prefab";
			folder = ECacheFolder.受击夹;
		}
	}

	/// <summary>
	/// 受击-飞鸟
	/// </summary>
	public class GoCacheBeAttackByFeiNiao : GoCache
	{
		public GoCacheBeAttackByFeiNiao()
		{
			path = "Animation\\特效\\被攻击\\飞鸟.prefab";
			folder = ECacheFolder.受击夹;
			scale = 0.5f;
		}
	}

	/// <summary>
	/// 受击-浮叶剑
	/// </summary>
	public class GoCacheBeAttackByFuYe : GoCache
	{
		public GoCacheBeAttackByFuYe()
		{
			path = "Animation\\特效\\Particle\\被浮叶命中.prefab";
			folder = ECacheFolder.受击夹;
			particleScale = 0.8f;
		}
	}

	/// <summary>
	/// 受击-疾风剑
	/// </summary>
	public class GoCacheBeAttackByJiFeng : GoCache
	{
		public GoCacheBeAttackByJiFeng()
		{
			path = "Animation\\特效\\Particle\\被疾风命中.prefab";
			folder = ECacheFolder.受击夹;
		}
	}

	/// <summary>
	/// 受击-狙击
	/// </summary>
	public class GoCacheBeAttackByJuJi : GoCache
	{
		public GoCacheBeAttackByJuJi()
		{
			// The normal and critical sniper hits use the same folder and particle scale and
			// differ only in their prefab.
			path = "Animation\\特效\\Particle\\狙击普通射击.prefab";
			folder = ECacheFolder.受击夹;
			particleScale = 0.6f;
		}
	}

	/// <summary>
	/// 受击-狙击暴击
	/// </summary>
	public class GoCacheBeAttackByJuJiCrit : GoCache
	{
		public GoCacheBeAttackByJuJiCrit()
		{
			path = "Animation\\特效\\Particle\\狙击暴击射击.prefab";
			folder = ECacheFolder.受击夹;
			particleScale = 0.6f;
		}
	}

	/// <summary>
	/// 受击-激光
	/// </summary>
	public class GoCacheBeAttackByLaser : GoCache
	{
		public GoCacheBeAttackByLaser()
		{
			path = "Animation\\特效\\Particle\\被激光命中.prefab";
			folder = ECacheFolder.受击夹;
		}
	}

	/// <summary>
	/// 受击-钉枪
	/// </summary>
	public class GoCacheBeAttackByNailGun : GoCache
	{
		public GoCacheBeAttackByNailGun()
		{
			path = "Animation\\特效\\Particle\\被钉枪命中.prefab";
			folder = ECacheFolder.受击夹;
		}
	}

	/// <summary>
	/// 受击-气动
	/// </summary>
	public class GoCacheBeAttackByQiDong : GoCache
	{
		public GoCacheBeAttackByQiDong()
		{
			path = "Animation\\特效\\Particle\\被气动命中.prefab";
			folder = ECacheFolder.受击夹;
		}
	}

	/// <summary>
	/// 受击-盾牌
	/// </summary>
	public class GoCacheBeAttackByShield : GoCache
	{
		public GoCacheBeAttackByShield()
		{
			path = "Animation\\特效\\Particle\\被盾牌命中.prefab";
			folder = ECacheFolder.受击夹;
			particleScale = 0.6f;
		}
	}

	/// <summary>
	/// 受击-飞贼
	/// </summary>
	public class GoCacheBeAttackBySnitch : GoCache
	{
		public GoCacheBeAttackBySnitch()
		{
			path = "Animation\\特效\\被攻击\\飞贼.prefab";
			folder = ECacheFolder.受击夹;
			scale = 0.3f;
		}
	}

	/// <summary>
	/// 受击-长牙
	/// </summary>
	public class GoCacheBeAttackBySword : GoCache
	{
		public GoCacheBeAttackBySword()
		{
			path = "Animation\\特效\\Particle\\被长牙命中.prefab";
			folder = ECacheFolder.受击夹;
		}
	}

	/// <summary>
	/// 受击-默认
	/// </summary>
	public class GoCacheBeAttackDefault : GoCache
	{
		public GoCacheBeAttackDefault()
		{
			// Default hit effect, sharing its 0.4 scale with the armadillo hit.
			path = "Animation\\特效\\被攻击\\默认.prefab";
			folder = ECacheFolder.受击夹;
			scale = 0.4f;
		}
	}

	/// <summary>
	/// 受击-犰狳
	/// </summary>
	public class GoCacheBeAttackOfArmadillo : GoCache
	{
		public GoCacheBeAttackOfArmadillo()
		{
			path = "Animation\\特效\\被攻击\\犰狳.prefab";
			folder = ECacheFolder.受击夹;
			scale = 0.4f;
		}
	}

	/// <summary>
	/// 手雷
	/// </summary>
	public class GoCacheBomb : GoCache
	{
		public GoCacheBomb()
		{
			path = "Animation\\特效\\手榴弹\\手榴弹.prefab";
			folder = ECacheFolder.道具夹;
		}
	}

	/// <summary>
	/// 回旋镖
	/// </summary>
	public class GoCacheBoomerang : GoCache
	{
		public GoCacheBoomerang()
		{
			// Effect-based boomerang, kept in the prop folder with the grenade.
			path = "Animation\\特效\\羚羊回旋镖\\回旋镖.prefab";
			folder = ECacheFolder.道具夹;
		}
	}
}
