using UnityEngine;

/// <summary>
/// Data on a bow prefab that Character.LoadMyBow reads: the string's ends, the right arm's rest X
/// and the string colour.
/// </summary>
public class BowString : MonoBehaviour
{
    public Transform bowStringUp = null;
    public Transform bowStringDown = null;
    public float rightArmLocalX = 0.2f;
    public Color stringColor = Color.white;
}
