/*
 * Pickup effect that lifts a coin model to local (0, 1.2, 0), holds it for 0.8 seconds and then
 * hides the coin object. Each enable resets the model to local zero and restarts the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{
    new public Transform transform;

    public Transform modelTrans;

    private void Awake()
    {
        transform = GetComponent<Transform>();
    }

    private void OnEnable()
    {
        if (modelTrans != null)
        {
            modelTrans.localPosition = Vector3.zero;
        }

        StartCoroutine("CoinCoroutine");
    }

    IEnumerator CoinCoroutine()
    {
        float totalTime = 0f;
        float intervalTime = 0.4f;

        Vector3 tempPos = Vector3.zero;
        if(modelTrans != null)
        {
            tempPos = modelTrans.localPosition;
        }

        while (true)
        {
            // With no model the timer never advances, so the loop keeps waiting and the coin stays
            // active.
            if (modelTrans != null)
            {
                totalTime += Time.deltaTime;
                var ratio = Mathf.Clamp01(totalTime / intervalTime);

                // Lerping from the current position by deltaTime * 8 each frame eases the model
                // in; after 0.4 seconds it has covered about 96% of the way.
                modelTrans.localPosition = Vector3.Lerp(modelTrans.localPosition, new Vector3(0, 1.2f, 0), Time.deltaTime * 8f);

                if (totalTime >= intervalTime)
                {
                    break;
                }
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.8f);

        gameObject.SetActive(false);
    }
}
