/*
 * Spins an object about its Z axis while enabled, and can ease it back to a rest angle on demand.
 * OnEnable starts the spin coroutine. Reset swaps it for a coroutine that lerps toward the rest
 * rotation and sets isResetSuccese when done. ReStart resumes spinning. The coroutines are started
 * by name, so the name-based StopCoroutine only finds them under those exact strings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateLocalZ : MonoBehaviour
{
    /// <summary>
    /// Shadows the inherited transform property with a field cached in Awake.
    /// </summary>
    [HideInInspector]
    public Transform transform;
    /// <summary>
    /// Degrees per second; 30 gives a full turn in 12 seconds.
    /// </summary>
    public float rotatePerSecAngle = 30f;
    public bool isResetSuccese;
    
    void Awake()
    {
        transform = GetComponent<Transform>();
    }

    void OnEnable()
    {
        isResetSuccese = false;
        StartCoroutine( "UpdateCoroutine" );
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator UpdateCoroutine()
    {
        while(true)
        {
            transform.Rotate( 0, 0, rotatePerSecAngle * Time.deltaTime );
            
            Quaternion rot = transform.rotation;
            if ( rot.z > 360 ) 
            {
                rot.z -= 360f;
            } 
            else if ( rot.z < -360 ) 
            {
                rot.z += 360f;
            }
            transform.rotation = rot;
            yield return null;
        }
    }

    public void Reset()
    {
        StopCoroutine( "UpdateCoroutine" );
        StartCoroutine( "ResetCoroutine" );
    }
    
    IEnumerator ResetCoroutine()
    {
        while(true)
        {
            if(PlayerInfo.Instance.SelectedAttackBowType == "ultimate")
            {
                // A lerp factor of deltaTime*8 closes about 13% of the remaining gap per frame at
                // 60 fps. It approaches the target without reaching it, so the check below snaps
                // it.
                transform.localRotation = Quaternion.Lerp( transform.localRotation, Quaternion.Euler(0,0,-16), Time.deltaTime * 8f );
                // Compares the quaternion's z component, the sine of half the angle. At -16
                // degrees that is about -0.139, so the check passes for any angle within about 16
                // degrees of zero, and the rotation then snaps to -16.
                if( Mathf.Abs(transform.localRotation.z) < 0.14f )
                {
                    transform.localRotation = Quaternion.Euler(0,0,-16);
                    isResetSuccese = true;
                    yield break;
                }
            }
            else
            {
                transform.localRotation = Quaternion.Lerp( transform.localRotation, Quaternion.identity, Time.deltaTime * 8 );
                // Snaps to identity once z is below 0.0001, which is within about 0.01 degrees.
                if( Mathf.Abs(transform.localRotation.z) < 0.0001f )
                {
                    transform.localRotation = Quaternion.identity;
                    isResetSuccese = true;
                    yield break;
                }
            }
            yield return null;
        }
    }
    

    /// <summary>
    /// Also stops a Reset in progress, then spins again from the current angle. isResetSuccese
    /// keeps whatever value it last had.
    /// </summary>
    public void ReStart()
    {
        StopAllCoroutines();
        StartCoroutine( "UpdateCoroutine" );
    }
}
