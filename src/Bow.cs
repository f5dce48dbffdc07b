/// <summary>
/// One bow tier as the upgrade screen shows it: what it is and whether the player owns it.
/// </summary>
public class Bow
{
    public EBOWTYPE bowType;
    public int level;
    public string bowName;
    /// <summary>
    /// The name of its prefab under Resources "Bow/" and "Arrow/".
    /// </summary>
    public string bowSourceName;

    public bool isHave;
    public bool isCanBuy;
    /// <summary>
    /// The player already owns a higher tier of this type.
    /// </summary>
    public bool isNextHave;
}
