/// <summary>
/// Bow (rune) types, in DataManager's table order.
/// </summary>
public enum EBOWTYPE
{
    EXPLOSION,
    POISON,
    MULTIPLE,
    LIGHTNING,
    FREEZE,
    STRONGER,
    ULTIMATE
}
