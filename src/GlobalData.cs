/// <summary>
/// The player's main record. Each change is saved.
/// </summary>
public class GlobalData
{
    /// <summary>
    /// The values live in private fields, which System.Text.Json skips; the public properties below
    /// are what it reads and writes.
    /// </summary>
    private int _curPlayerId;
    private int _allPlayerAddLife;
    private int _doublegold_infinite;
    private int _tili_infinite;
    private int _speed_gold;
    private int _speed_diamond;

    public int curPlayerId
    {
        get { return _curPlayerId; }
        set
        {
            _curPlayerId = value;
            // Saves the whole record under the main key; GameData ignores this call while it is
            // deserializing, so loading does not rewrite the save.
            GameData.Save(DataKeyDef.kPlayerMainDataFlag, this);
        }
    }

    public int allPlayerAddLife
    {
        get { return _allPlayerAddLife; }
        set
        {
            _allPlayerAddLife = value;
            GameData.Save(DataKeyDef.kPlayerMainDataFlag, this);
        }
    }

    public int doublegold_infinite
    {
        get { return _doublegold_infinite; }
        set
        {
            _doublegold_infinite = value;
            GameData.Save(DataKeyDef.kPlayerMainDataFlag, this);
        }
    }

    public int tili_infinite
    {
        get { return _tili_infinite; }
        set
        {
            _tili_infinite = value;
            GameData.Save(DataKeyDef.kPlayerMainDataFlag, this);
        }
    }

    public int speed_gold
    {
        get { return _speed_gold; }
        set
        {
            _speed_gold = value;
            // GameData.AddSpeedGold and AddSpeedDiamond change these with +=, which runs this
            // setter and saves.
            GameData.Save(DataKeyDef.kPlayerMainDataFlag, this);
        }
    }

    public int speed_diamond
    {
        get { return _speed_diamond; }
        set
        {
            _speed_diamond = value;
            GameData.Save(DataKeyDef.kPlayerMainDataFlag, this);
        }
    }
}
