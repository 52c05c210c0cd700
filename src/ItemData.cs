/// <summary>
/// An item id and a count.
/// </summary>
public class ItemData
{
    public int id;
    public int num;

    public ItemData(int id, int num)
    {
        this.id = id;
        this.num = num;
    }
}
