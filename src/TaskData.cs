/// <summary>
/// The daily quest header; Reward_Got flags the three tier rewards claimed. Each change is saved.
/// </summary>
public class TaskData
{
    private int _Reflesh_Task_TimeStamp;
    private int _HaveAddScoringMultiple;
    private int[] _Reward_Got = new int[3];

    public int Reflesh_Task_TimeStamp
    {
        get { return _Reflesh_Task_TimeStamp; }
        set
        {
            _Reflesh_Task_TimeStamp = value;
            // Every setter saves the whole object under one key, so each assignment is a separate
            // save.
            GameData.Save(DataKeyDef.kPlayerTaskDataFlag, this);
        }
    }

    public int HaveAddScoringMultiple
    {
        get { return _HaveAddScoringMultiple; }
        set
        {
            _HaveAddScoringMultiple = value;
            GameData.Save(DataKeyDef.kPlayerTaskDataFlag, this);
        }
    }

    /// <summary>
    /// Only assigning a new array saves. Writing an element through the getter changes the data
    /// without saving it.
    /// </summary>
    public int[] Reward_Got
    {
        get { return _Reward_Got; }
        set
        {
            _Reward_Got = value;
            GameData.Save(DataKeyDef.kPlayerTaskDataFlag, this);
        }
    }
}
