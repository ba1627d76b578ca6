/*
 * Data source choices: ReadCacheOrNetwork (0, the default) or ReadNetworkOnly (1).
 */
namespace GooglePlayGames.BasicApi{
    public enum DataSource {
        ReadCacheOrNetwork, ReadNetworkOnly
    };
}
