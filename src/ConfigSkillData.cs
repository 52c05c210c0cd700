/// <summary>
/// The skill of a character (job) from a level on.
/// </summary>
public class ConfigSkillData : ConfigBase
{
    public int id;
    public int job;
    public int level;
    public string icon;
    public string desc;
}
