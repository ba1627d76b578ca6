// Stand-in for the Google Play Games plug-in (namespace GooglePlayGames.Native.PInvoke): PlatformConfiguration,
// named only as a return type by src/GooglePlayGames/IClientImpl.cs. There is no native platform behind it.
namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}
