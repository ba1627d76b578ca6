/// <summary>
/// Holds a single time-scale value with no logic of its own.
/// </summary>
public class GameModel
{
    private float _currentTimeScale;

    public float CurrentTimeScale
    {
        get
        {
            return _currentTimeScale;
        }
        set
        {
            _currentTimeScale = value;
        }
    }
}
