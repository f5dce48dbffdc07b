/*
 * Floating text that rises to local (-0.22, 1.7), stays 0.8 seconds, returns to where it started
 * and hides itself. The coroutine restarts on each enable, and Awake replaces any assigned
 * textMesh with one found among the children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetArrowText : MonoBehaviour
{
    public TextMesh textMesh;
    public Transform modelTrans;

    private void Awake()
    {
        textMesh = GetComponentInChildren<TextMesh>();
    }

    private void OnEnable()
    {
        StartCoroutine("MyCoroutine");
    }

    IEnumerator MyCoroutine()
    {
        float totalTime = 0f;
        float intervalTime = 0.4f;

        Vector3 tempPos = Vector3.zero;
        if (modelTrans != null)
        {
            // Captured before moving, so the final step can put the model back.
            tempPos = modelTrans.localPosition;
        }

        while (true)
        {
            if (modelTrans != null)
            {
                totalTime += Time.deltaTime;
                var ratio = Mathf.Clamp01(totalTime / intervalTime);

                // Easing by deltaTime * 8 per frame for 0.4 seconds covers about 96% of the way.
                modelTrans.localPosition = Vector3.Lerp(modelTrans.localPosition, new Vector3(-0.22f, 1.7f, 0f), Time.deltaTime * 8f);

                if (totalTime >= intervalTime)
                {
                    break;
                }
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.8f);

        // Back to the start, so the next enable rises again.
        modelTrans.localPosition = tempPos;
        gameObject.SetActive(false);
    }
}
