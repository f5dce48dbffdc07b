/*
 * Cycles a UI Image's color back and forth between two colors for as long as the component is
 * enabled. Awake finds the Image once, and OnEnable starts a coroutine that lerps the color each
 * frame. Each completed fade flips direction and holds for blinkStopTime before the next fade
 * begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlinkColor : MonoBehaviour
{
    private Image mySprite;
    /// <summary>
    /// Seconds per fade. With 0.5, a fade from targetColor to originalColor takes about half a
    /// second, then comes the hold, then the reverse fade.
    /// </summary>
    public float blinkIntervalTime;
    public float blinkStopTime = 0.2f;
    private float blinkTotalTime;
    public Color originalColor = Color.white;
    public Color targetColor = Color.white;
    bool visibleOn = false;

    void Awake()
    {
        mySprite = GetComponent<Image>();
        if( mySprite == null )
        {
            mySprite = GetComponentInChildren<Image>();
        }
    }

    void OnEnable()
    {
        StartCoroutine( "BlinkCoroutine" );
    }

    IEnumerator BlinkCoroutine()
    {
        Color newColor = Color.white;
        // Built once, so changing blinkStopTime after the coroutine starts does not change the
        // hold.
        WaitForSeconds wait = new WaitForSeconds(blinkStopTime);

        if( mySprite != null )
        {
            newColor = mySprite.color;
        }

        while(true)
        {
            blinkTotalTime += Time.deltaTime;
            // Clamped so the last frame of a fade lands exactly on the end color; for example 0.52
            // / 0.5 gives 1.
            float ratio = Mathf.Clamp01( blinkTotalTime / blinkIntervalTime );
            Color toColor ;
            Color fromColor;

            // While visibleOn is false the fade runs toward originalColor. It starts false, so the
            // first fade goes from targetColor to originalColor.
            if(!visibleOn)
            {
                toColor = originalColor ;
                fromColor = targetColor;
            }
            else
            {
                toColor = targetColor ;
                fromColor = originalColor;
            } 

            newColor = Color.Lerp( fromColor, toColor, ratio );

            if( mySprite != null )
            {
                mySprite.color = newColor;
            }

            if( blinkTotalTime >= blinkIntervalTime )
            {
                // Reset to zero rather than carrying the overshoot, so each fade restarts from its
                // exact start color.
                blinkTotalTime = 0;
                visibleOn = !visibleOn;
                
                yield return wait;
            }
            yield return null;
        }
    }    
}
