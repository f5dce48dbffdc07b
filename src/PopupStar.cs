using System.Collections;
using UnityEngine;

/// <summary>
/// The stars of the clear and failed popups. isOver turns true when the stars are shown, which
/// the clear popup waits for.
/// </summary>
public class PopupStar : MonoBehaviour
{
    [SerializeField]
    GameObject[] stars;

    [HideInInspector]
    public bool isOver = false;

    public void ShowStarNonAnim(int count)
    {
        SetStars(count);
        isOver = true;
    }

    public void ShowStar(int count)
    {
        isOver = false;
        StartCoroutine(ShowStarCoroutine(count));
    }

    IEnumerator ShowStarCoroutine(int count)
    {
        SetStars(0);
        // The popup freezes the game, so the waits are in real time.
        for (int i = 0; i < count; i++)
        {
            yield return new WaitForSecondsRealtime(0.3f);
            stars[i].SetActive(true);
        }
        isOver = true;
    }

    void SetStars(int count)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < count);
        }
    }
}
