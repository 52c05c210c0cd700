/// <summary>
/// A game module: one lazily created instance, as a Singleton.
/// </summary>
public class Module<T> : Singleton<T> where T : class, new()
{
}
