/*
 * Distance units for measurements: Pixels (0), Inches (1) and Centimeters (2).
 */
using CytaVan.Core.Input;
using UnityEngine;

public enum DistanceUnit
{
	Pixels,
	Inches,
	Centimeters,
}
