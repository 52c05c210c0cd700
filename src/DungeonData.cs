/// <summary>
/// The dungeon header. Each change is saved.
/// </summary>
public class DungeonData
{
    private int _Cur_StarReward_Lv;

    public int Cur_StarReward_Lv
    {
        get { return _Cur_StarReward_Lv; }
        set
        {
            _Cur_StarReward_Lv = value;
            GameData.Save(DataKeyDef.kPlayerDungeonDataFlag, this);
        }
    }
}
