/// <summary>
/// Item kinds, compared as ints with ConfigItemData.type and sub_type.
/// </summary>
public static class ItemDef
{
    public enum Types
    {
    }

    public enum SubTypes
    {
    }
}
