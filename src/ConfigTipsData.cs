/// <summary>
/// A dialog text: content may be a format and may hold a literal "\n" that callers turn into a
/// line break.
/// </summary>
public class ConfigTipsData : ConfigBase
{
    public int id;
    public string caption;
    public string content;
}
