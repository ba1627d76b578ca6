/*
 * Ducking options from DoNotDuck = 0 up to DuckAll = 3.
 */
using UnityEngine;

public enum SoundDuckingSetting
{
    DoNotDuck = 0,
    OnlyDuckSFX,
    OnlyDuckMusic,
    DuckAll
};
