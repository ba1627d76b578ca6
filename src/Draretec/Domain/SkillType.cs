/*
 * Gives each skill kind a fixed number; None is zero, so it is the default value.
 */
using UnityEngine;

namespace Draretec.Domain
{
    public enum SkillType
    {
        None = 0,
        Magnet = 1,
        Shield = 2,
        TimeWarp = 3,
        CrystalEnhancement = 4,
        Flight = 5,
    }

}
