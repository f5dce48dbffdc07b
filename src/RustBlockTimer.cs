/*
 * Countdown display: SetTime stores the current and total time and shows the remaining seconds
 * with one decimal, so nowT 0.5 of 2 shows 1.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class RustBlockTimer : MonoBehaviour
{
    public Image circleImg;
    public Text leftTimeText;

    public float nowTime;
    public float totalTime = 2f;

    private void OnEnable()
    {
        // Children are searched only when the inspector left these fields empty.
        if (circleImg == null)
        {
            circleImg = GetComponentInChildren<Image>();
        }

        if (leftTimeText == null)
        {
            leftTimeText = GetComponentInChildren<Text>();
        }
    }

    private void Start()
    {
        // Resets rotation once at start, so the timer starts upright even under a rotated parent.
        transform.rotation = Quaternion.identity;
    }

    public void SetTime(float nowT, float totalT)
    {
        nowTime = nowT;
        totalTime = totalT;

        var left = totalTime - nowTime;

        // At exactly zero left, the text keeps its last value.
        if (left != 0f)
        {
            leftTimeText.text = left.ToString("0.0");
        }
    }
}
