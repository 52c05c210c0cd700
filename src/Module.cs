/// <summary>
/// Lazily created single instance of a game module.
/// </summary>
public class Module<T> where T : class, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
