using UnityEngine;

/// <summary>
/// On a stage piece: its kind and rotation, saved with the last height (PlayerInfo.SetLastHeight).
/// </summary>
public class StageType : MonoBehaviour
{
    public int typeRotation = 0;
    public int stageType = 0;
}
