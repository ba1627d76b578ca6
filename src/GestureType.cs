/*
 * Gesture types with power-of-two values 1 to 16, so OR-ing gives unique sums, e.g. Swipe | Tap =
 * 17.
 */
using CytaVan.Core.Input;
using UnityEngine;

public enum GestureType
{
	Swipe = 1,
	DoubleSwipe = 2,
	TrippleSwipe = 4,
	Pinch = 8,
	Tap = 16,
}
