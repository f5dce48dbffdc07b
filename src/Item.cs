/*
 * Pickup of type itemType; Awake makes its collider a trigger. A coroutine started on each enable
 * checks every 0.3 seconds and deactivates the pickup once a point 0.7 units above it is below the
 * bottom of the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CircleCollider2D))]
public class Item : MonoBehaviour
{
    public EITEMTYPE itemType;

    [HideInInspector]
    new public Collider2D collider2D;

    private void Awake()
    {
        collider2D = GetComponent<Collider2D>();
        collider2D.isTrigger = true;
    }

    private void OnEnable()
    {
        StartCoroutine("Checking");
    }

    IEnumerator Checking()
    {
        var wait = new WaitForSeconds(0.3f);

        while (true)
        {
            Vector3 pos = transform.position + new Vector3(0, 0.7f, 0);
            var screenPos = Camera.main.WorldToScreenPoint(pos);
            if(screenPos.y < 0f)
            {
                gameObject.SetActive(false);
            }

            yield return wait;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
    }
}
