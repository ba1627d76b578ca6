/*
 * Flags enum of tile bits 24 to 26 (FlipX, FlipY, Rot90) that can be combined; None is 0.
 */
using UnityEngine;
using System;

[Flags]
public enum tk2dTileFlags
{
	None = 0,
	FlipX = 1 << 24,
	FlipY = 1 << 25,
	Rot90 = 1 << 26,
}
