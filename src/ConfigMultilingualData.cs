/// <summary>
/// A shown text, sometimes a format.
/// </summary>
public class ConfigMultilingualData : ConfigBase
{
    public int id;
    public string value;
}
