using UnityEngine;

/// <summary>
/// Marks UIManager's triple selecter object; UIManager only checks that it is assigned.
/// </summary>
public class TripleSelecter : MonoBehaviour
{
}
