/// <summary>
/// Arrow types that MyRandom picks from for the ultimate arrow; DEFAULT is none.
/// </summary>
public enum EARROWTYPE
{
    DEFAULT,
    FREEZE,
    MULTIPLE,
    POISON,
    STRONGER,
    EXPLOSION,
    LIGHTNING
}
