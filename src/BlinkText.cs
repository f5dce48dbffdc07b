/*
 * Fades a UI Text's alpha in and out for as long as the component is enabled. It keeps the RGB
 * read when the coroutine starts. Each fade lasts blinkIntervalTime seconds, then the direction
 * flips and the alpha holds for blinkStopTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlinkText : MonoBehaviour
{
    private Text myText;
    public float blinkIntervalTime;
    public float blinkStopTime = 0.2f;
    private float blinkTotalTime;
    bool visibleOn = false;
    [Range(0,1)]
    public float blinkMaxAlpha = 1f;

    void Awake()
    {
        myText = GetComponent<Text>();
        if( myText == null )
        {
            myText = GetComponentInChildren<Text>();
        }
    }
    
    void OnEnable()
    {
        StartCoroutine( "BlinkCoroutine" );
    }

    IEnumerator BlinkCoroutine()
    {
        Color newColor = Color.white;
        WaitForSeconds wait = new WaitForSeconds(blinkStopTime);

        if( myText != null )
        {
            // RGB comes from this snapshot, so color changes made later by other code are
            // overwritten on every frame.
            newColor = myText.color;
        }

        while(true)
        {
            blinkTotalTime += Time.deltaTime;
            // While visibleOn is false the alpha counts down; at 0.3 of the interval it is 0.7.
            // The first fade is therefore a fade-out.
            float alpha = Mathf.Clamp01( blinkTotalTime / blinkIntervalTime );
            if(!visibleOn)
            {
                alpha = 1-alpha;
            }
            // blinkMaxAlpha scales the whole range, so with 0.5 the text swings between 0 and 0.5
            // opacity.
            newColor.a = alpha * blinkMaxAlpha;

            if( myText != null )
            {
                myText.color = newColor;
            }

            if( blinkTotalTime >= blinkIntervalTime )
            {
                blinkTotalTime = 0;
                visibleOn = !visibleOn;
                
                yield return wait;
            }
            yield return null;
        }
    }    
}
