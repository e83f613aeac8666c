/*
 * TorchFire and PortalLight take 0 and 1, so NULL_END at 2 equals their count.
 */
using UnityEngine;

public enum ParticleType
{
    NULL_START = -1,
	TorchFire,
	PortalLight,
    NULL_END
}
