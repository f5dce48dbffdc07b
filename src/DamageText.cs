using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Damage number over a hit enemy: placed on the screen through mainCamera, it rises for a moment
/// and then removes itself.
/// </summary>
public class DamageText : MonoBehaviour
{
    [HideInInspector]
    public Camera mainCamera;

    public float riseSpeed = 0.5f;
    public float showTime = 0.8f;

    Text text;
    Vector3 worldPos;

    private void Awake()
    {
        text = GetComponentInChildren<Text>();
    }

    private void OnEnable()
    {
        StartCoroutine("RiseCoroutine");
    }

    public void SetText(int damage)
    {
        text.text = damage.ToString();
    }

    public void SetPosition(Vector3 pos)
    {
        worldPos = pos;
        Place();
    }

    /// <summary>
    /// A screen-space overlay canvas takes screen pixels as its world position.
    /// </summary>
    void Place()
    {
        transform.position = mainCamera.WorldToScreenPoint(worldPos);
    }

    IEnumerator RiseCoroutine()
    {
        // The first wait lets AddDamageText set the camera and position after the copy is made.
        // Unscaled time clears the text even while the game is paused.
        float totalTime = 0f;
        while (totalTime < showTime)
        {
            yield return null;

            totalTime += Time.unscaledDeltaTime;
            // It rises in world space, so it stays over the hit spot as the camera moves.
            worldPos.y += riseSpeed * Time.unscaledDeltaTime;
            Place();
        }

        Destroy(gameObject);
    }
}
