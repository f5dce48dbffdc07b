/*
 * Moves a kinematic body back and forth along moveTargetPosition, starting only once the block
 * first shows on screen. CheckingInCamera checks every half second whether the block is inside the
 * camera's pixel rect, then starts FixedUpdateCoroutine. That coroutine advances angle by
 * angleSpeed degrees per second of physics time and sets the velocity to cos(angle) times
 * moveTargetPosition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// sin 파 움직임으로 변경, 멈추지 않음.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class BlockMove : MonoBehaviour
{
    [HideInInspector]
    new public Rigidbody2D rigidbody2D;

    [HideInInspector]
    public float angle = 0f;

    public float angleSpeed = 90f;

    [SerializeField]
    Vector3 moveTargetPosition;

    private void Awake()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();

        rigidbody2D.isKinematic = true;
        rigidbody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    private void OnEnable()
    {
        StartCoroutine("CheckingInCamera");
        // Resetting angle starts each enable at full speed toward moveTargetPosition.
        angle = 0;
    }

    IEnumerator CheckingInCamera()
    {
        var wait = new WaitForSeconds(0.5f);

        var mainCamera = Camera.main;

        while (true)
        {
            var myPos = transform.position;
            Vector2 screenPos = mainCamera.WorldToScreenPoint(myPos);
            if (screenPos.x > 0f && screenPos.x < Camera.main.pixelWidth
                && screenPos.y > 0f && screenPos.y < Camera.main.pixelHeight)
            {
                StartCoroutine("FixedUpdateCoroutine");

                // Once started, the movement runs until the object is disabled.
                yield break;
            }

            yield return wait;
        }
    }

    IEnumerator FixedUpdateCoroutine()
    {
        var wait = new WaitForFixedUpdate();
        while (true)
        {
            angle += angleSpeed * Time.fixedDeltaTime;

            if (angle > 360)
            {
                // Subtracting 360 keeps angle small without changing its cosine.
                angle -= 360;
            }

            // Starting from cos 0 = 1, the position follows start + moveTargetPosition *
            // sin(angle) / (angleSpeed in radians), so it swings around the enable point;
            // angleSpeed 90 gives a 4-second cycle and a swing of about 0.64 times the target each
            // way.
            rigidbody2D.velocity = Mathf.Cos(angle * Mathf.Deg2Rad) * moveTargetPosition;

            yield return wait;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        // Draws a line of length moveTargetPosition times 90/angleSpeed, centred on the current
        // position.
        Gizmos.DrawLine(transform.position - (moveTargetPosition * 0.5f) * (90 / angleSpeed), transform.position + (moveTargetPosition * 0.5f) * (90 / angleSpeed));
    }
}
