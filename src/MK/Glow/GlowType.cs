/*
 * Enumerates two glow modes, Selective and Fullscreen, valued 0 and 1.
 */
using UnityEngine;

namespace MK.Glow
{
	public enum GlowType
	{
		Selective,
		Fullscreen
	}
}
