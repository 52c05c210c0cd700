/// <summary>
/// One rolled daily quest: progress num of max.
/// </summary>
public class TaskItemData
{
    public int id;
    public int num;
    public int max;
    public int state;
}
