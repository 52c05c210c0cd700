/// <summary>
/// A dungeon's config row: its id and name.
/// </summary>
public class ConfigDungeonData : ConfigBase
{
    public int id;
    public string name;
}
