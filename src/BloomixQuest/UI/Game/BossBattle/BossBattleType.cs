/*
 * Lists eight boss battle kinds, Story and Tutorial among them, valued 0 to 7.
 */
namespace BloomixQuest.UI.Game.BossBattle
{
    public enum BossBattleType
    {
        PrickleMonster,
        RedWillow,
        RookieWitch,
        FireHydra,
        BigBoiler,
        Story,
        Tutorial,
        Caterpillar
    }
}
