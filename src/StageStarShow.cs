using UnityEngine;

/// <summary>
/// The live stars of a stage run: shows as many of its three stars as the arrows used still earn.
/// </summary>
public class StageStarShow : MonoBehaviour
{
    [SerializeField]
    GameObject[] stars;

    public void SetStarCount(int count)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < count);
        }
    }
}
