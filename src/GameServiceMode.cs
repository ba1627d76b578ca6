/// <summary>
/// Two game-service modes, singleMode (0) and challengeMode (1), in lower camel case.
/// </summary>
public enum GameServiceMode
{
    singleMode,
    challengeMode
}
