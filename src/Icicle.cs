/*
 * Projectile that, once Fire is called, leaves its parent and flies along its own right axis at
 * moveSpeedPerSec. It destroys itself after leaving the screen and kills the character on trigger
 * contact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Icicle : MonoBehaviour
{
    [HideInInspector]
    new public Transform transform;

    public float moveSpeedPerSec = 2f;

    private void Awake()
    {
        transform = GetComponent<Transform>();
    }

    public void Fire()
    {
        // Keeping the world position starts the icicle where it hung, and it no longer follows the
        // parent.
        transform.SetParent(null, true);
        StartCoroutine(Shoot());
        StartCoroutine(CheckInCamera());
    }

    // 앞으로 이동
    IEnumerator Shoot()
    {
        while (true)
        {
            // Translate works in local space by default, so the icicle flies where its rotation
            // points.
            transform.Translate(Vector2.right * moveSpeedPerSec * Time.deltaTime);
            yield return null;
        }
    }

    IEnumerator CheckInCamera()
    {
        var mainCamera = Camera.main;

        var wait = new WaitForSeconds(0.3f);
        while (true)
        {
            Vector2 screenPos = mainCamera.WorldToScreenPoint(transform.position);
            // The margin is 100 pixels on the left, right and bottom but none at the top.
            if (screenPos.x < -100 || screenPos.x > mainCamera.pixelWidth + 100
                || screenPos.y < -100 || screenPos.y > mainCamera.pixelHeight)
            {
                Destroy(gameObject);
            }

            yield return wait;
        }
    }

    /// <summary>
    /// No tag is checked, so any collider entering the trigger causes Die.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (Character.Instance.isDie)
        {
            return;
        }

        Character.Instance.Die();
    }
}
