/// <summary>
/// A named constant of the game's settings; the value is kept as text.
/// </summary>
public class ConfigConstantData : ConfigBase
{
    public string key;
    public string value;
}
