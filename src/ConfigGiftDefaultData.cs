/// <summary>
/// A gift-bag offer: the bundle it sells and, per screen location, its popup frequency and the
/// dungeon that must be passed.
/// </summary>
public class ConfigGiftDefaultData : ConfigBase
{
    public int id;
    public int bundle_id;
    public int priority;
    public int[] location_id;
    public int[] popup_freq;
    public int[] open_lv;
    public int[] location_args;
}
