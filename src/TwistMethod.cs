/// <summary>
/// Twist methods: Standard (0) and Pivot (1).
/// </summary>
public enum TwistMethod
{
    Standard,
    Pivot
}
