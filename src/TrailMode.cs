/*
 * Trail modes, AUTO (0) and MANUAL (1), in upper case.
 */
using CytaVan.Core.Input;
using UnityEngine;


public enum TrailMode
{
	AUTO,
	MANUAL
}
