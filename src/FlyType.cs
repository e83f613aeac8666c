using UnityEngine;

/// <summary>
/// Two flight modes: Fly is 0 and Glide is 1.
/// </summary>
public enum FlyType
{
	Fly = 0,
	Glide
}
