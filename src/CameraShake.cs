using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera: random offsets around its rest local position, then puts it back. Kept on
/// the camera under the object that TargetFollowY moves, so following and shaking do not fight.
/// </summary>
public class CameraShake : MonoBehaviour
{
    // True while it shakes; the character's off-screen death check waits meanwhile.
    [HideInInspector]
    public bool isRunning = false;

    float shakeDuration = 0f;
    float shakeAmount = 0f;
    float shakeTime = 0f;

    // A shake asked for during another restarts the time with the new values.
    public void ShakeCamera(float duration = 0.2f, float amount = 0.015f)
    {
        shakeDuration = duration;
        shakeAmount = amount;
        shakeTime = 0f;

        if (!isRunning)
        {
            StartCoroutine("ShakeCoroutine");
        }
    }

    IEnumerator ShakeCoroutine()
    {
        isRunning = true;
        Vector3 restPosition = transform.localPosition;

        while (shakeTime < shakeDuration)
        {
            transform.localPosition = restPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
            shakeTime += Time.deltaTime;
            yield return null;
        }

        transform.localPosition = restPosition;
        isRunning = false;
    }
}
