/// <summary>
/// Item types (Item.itemType); no value is in use.
/// </summary>
public enum EITEMTYPE
{
}
