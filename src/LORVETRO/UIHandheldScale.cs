/*
 * Applies FTConfig.SetGoScale to this object's own transform once, in Awake.
 */
using UnityEngine;

namespace LORVETRO
{
	public class UIHandheldScale : MonoBehaviour
	{
		private void Awake()
		{
			FTConfig.SetGoScale(base.transform);
		}
	}
}
