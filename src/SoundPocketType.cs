/// <summary>
/// Two sound pocket types: Additive (0) and Subtractive (1).
/// </summary>
public enum SoundPocketType
{
    Additive,
    Subtractive
};
