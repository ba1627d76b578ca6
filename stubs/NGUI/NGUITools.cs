// Stand-in for NGUI: NGUITools helpers.
public static class NGUITools
{
    // Both bounds included.
    public static int RandomRange(int min, int max)
    {
        if (min == max)
            return min;
        return UnityEngine.Random.Range(min, max + 1);
    }
}
