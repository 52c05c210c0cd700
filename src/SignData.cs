/// <summary>
/// The daily sign-in record. Each change is saved.
/// </summary>
public class SignData
{
    private int _Buy_Player_Flag;

    public int Buy_Player_Flag
    {
        get { return _Buy_Player_Flag; }
        set
        {
            _Buy_Player_Flag = value;
            GameData.Save(DataKeyDef.kPlayerSignDayFlag, this);
        }
    }
}
