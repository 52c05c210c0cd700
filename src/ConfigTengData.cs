/// <summary>
/// Gourd-collection tier: row k is the bonus for owning k characters. type 1 is a life bonus for
/// every character and 2 another numeric bonus (tip formatted with effect), 3 names the character
/// whose id is effect, 4 is plain text.
/// </summary>
public class ConfigTengData : ConfigBase
{
    public int id;
    public int type;
    public int effect;
    public string tip;
}
