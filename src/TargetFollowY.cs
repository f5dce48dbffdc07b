using System.Collections;
using UnityEngine;

/// <summary>
/// Follows the character's height upward as it climbs, never down; the camera (with its
/// CameraShake) sits on this object or under it.
/// </summary>
public class TargetFollowY : MonoBehaviour
{
    // Height of this object above the character it follows.
    [SerializeField]
    float offsetY = 0f;

    void OnEnable()
    {
        StartCoroutine("FollowCoroutine");
    }

    IEnumerator FollowCoroutine()
    {
        while (true)
        {
            // From the first frame on, once the character is awake.
            yield return null;
            float targetY = Character.Instance.transform.position.y + offsetY;
            if (targetY > transform.position.y)
            {
                SetY(targetY);
            }
        }
    }

    // Puts it back on the character, lower too (a respawn).
    public void Reset()
    {
        SetY(Character.Instance.transform.position.y + offsetY);
    }

    void SetY(float y)
    {
        Vector3 pos = transform.position;
        pos.y = y;
        transform.position = pos;
    }
}
