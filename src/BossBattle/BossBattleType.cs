/*
 * Names five boss battles as enum values, numbered zero to four in declaration order.
 */
using BossBattle;


namespace BossBattle
{
    public enum BossBattleType
    {
        PrickleMonster,
        RedWillow,
        RookieWitch,
        FireHydra,
        BigBoiler,
    }
}
