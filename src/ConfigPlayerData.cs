/// <summary>
/// One playable character. cost is laid out by get_way (see CharacterWindow.OnClickCreate).
/// </summary>
public class ConfigPlayerData : ConfigBase
{
    public int id;
    public string name;
    public string icon;
    public string hulu;
    public int get_way;
    public int[] cost;
}
