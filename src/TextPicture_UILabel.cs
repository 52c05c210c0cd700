/// <summary>
/// Label markup that shows an item's icon inside a text.
/// </summary>
public static class TextPicture_UILabel
{
    public static void ReplaceItemId(int itemId, ref string des)
    {
        des = string.Format("[sprite={0}]", ConfigItemDataMgr.Get(itemId).icon);
    }
}
