/// <summary>
/// Base of every config table row.
/// </summary>
public class ConfigBase
{
}
