// Stand-in for the Android Native Plugin (Stan's Assets): the two singleton bases the game reaches its managers
// through, SA_Singleton<T>.Instance and SA.Common.Pattern.Singleton<T>.Instance. Both create one plain instance on
// first use (no native side, no scene object).
public abstract class SA_Singleton<T> where T : class, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
                _instance = new T();
            return _instance;
        }
    }
}

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new T();
                return _instance;
            }
        }
    }
}
