/// <summary>
/// A daily quest: open 0 turns it off; at most one quest of a type is rolled a day.
/// </summary>
public class ConfigDailyQuestData : ConfigBase
{
    public int id;
    public int type;
    public int open;
    public string desc;
    public int target;

    /// <summary>
    /// The count that finishes the quest.
    /// </summary>
    public int GetMax()
    {
        return target;
    }
}
