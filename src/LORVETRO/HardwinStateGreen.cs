/*
 * Spawns rune balls when the hit lands. HandleHit places five balls: one near each corner of a
 * fixed rectangle, and one at a random point on a three-by-three grid over the same rectangle.
 * Each ball is jittered slightly and given the attack data's lifetime and HP gain. OnMotion picks
 * the skill animation from the facing direction.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LORVETRO
{
	public class HardwinStateGreen : HardwinStateCombat
	{
		/// <summary>
		/// Spawn rectangle bounds in world units, giving corners (-8,-6), (-8,1), (8,-6) and (8,1).
		/// </summary>
		float minX = -8;
		float maxX = 8;
		float minY = -6;
		float maxY = 1;

		public HardwinStateGreen(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
		}

		public override bool HandleHit()
		{
			List<Vector2> posList = new List<Vector2>();
			posList.Add(new Vector2(minX, minY));
			posList.Add(new Vector2(minX, maxY));
			posList.Add(new Vector2(maxX, minY));
			posList.Add(new Vector2(maxX, maxY));

			// Each axis offers min, max or midpoint, so the fifth ball lands on one of nine
			// points; choosing both midpoints gives (0, -2.5).
			float[] xVal = new float[] { minX, maxX, (minX + maxX) * 0.5f };
			float[] yVal = new float[] { minY, maxY, (minY + maxY) * 0.5f };

			float randomX = xVal[Random.Range(0, xVal.Length)];
			float randomY = yVal[Random.Range(0, yVal.Length)];
			posList.Add(new Vector2(randomX, randomY));

			for (int i = 0; i < posList.Count; i++)
			{
				// Each ball is nudged by up to 0.3 on each axis away from its grid point.
				float randomXOffset = Random.Range(-0.3f, 0.3f);
				float randomYOffset = Random.Range(-0.3f, 0.3f);
				GameObject go = GoCacheService.Instance.RuneBall;
				go.transform.position = new Vector3(posList[i].x + randomXOffset, posList[i].y + randomYOffset, FTConfig.mapZ);
				go.SetActive(true);
				go.transform.GetComponent<RuneBall>().Init(attackData.liveTime, attackData.hpIncrease, hardwin);
			}
			return false;
		}

		public override void OnMotion()
		{
			EMotion eStateName = EMotion.None;
			// Only the four diagonal facings map to a motion; any other direction leaves None and
			// no animation plays.
			switch (roleCharacter.currentDirection)
			{
				case EDirection.上左:
				case EDirection.上右:
					eStateName = EMotion.斜上技能2;
					break;
				case EDirection.下左:
				case EDirection.下右:
					eStateName = EMotion.斜下技能2;
					break;
			}
			if (eStateName != EMotion.None)
			{
				roleCharacter.PlayMotion(eStateName);
			}
		}
	}
}
