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

    int showCount = 0;

    public void ShowStarNonAnim(int count)
    {
        StopCoroutine("ShowStarCoroutine");
        SetStars(count);
        isOver = true;
    }

    public void ShowStar(int count)
    {
        isOver = false;
        showCount = count;
        StopCoroutine("ShowStarCoroutine");
        StartCoroutine("ShowStarCoroutine");
    }

    IEnumerator ShowStarCoroutine()
    {
        SetStars(0);
        // The popup freezes the game, so the waits are in real time.
        for (int i = 0; i < showCount && i < stars.Length; i++)
        {
            yield return new WaitForSecondsRealtime(0.3f);
            if (stars[i] != null)
                stars[i].SetActive(true);
        }
        isOver = true;
    }

    void SetStars(int count)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i] != null)
                stars[i].SetActive(i < count);
        }
    }
}
