/*
 * Two enums: the source of a hit, and an axis mode.
 */
using UnityEngine;

public enum HitSource
{
	Enemy,
	OutOfBounds
}


public enum AxisType
{
	BothWays,
	NoAxis
}
