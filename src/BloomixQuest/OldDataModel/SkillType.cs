/*
 * Skill types numbered 0 to 5, with None (0) meaning no skill.
 */
namespace BloomixQuest.OldDataModel
{

    public enum SkillType
    {
        None,
        Magnet,
        Shield,
        TimeWarp,
        CrystalEnhancement,
        Flight
    }
}
