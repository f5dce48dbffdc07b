using System.Collections;
using UnityEngine;

/// <summary>
/// The aim line: while the character aims and its arrow holder (startTrans) is shown, it draws the
/// path an arrow shot now would take, from the holder along its facing.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class ParabolaTrajectory : MonoBehaviour
{
    // The arrow holder whose shot this line shows (Character.moveArrow or attackArrow).
    [SerializeField]
    Transform startTrans = null;
    [SerializeField]
    int pointCount = 20;
    // Seconds of flight between two points of the line.
    [SerializeField]
    float timeStep = 0.05f;

    LineRenderer lineRenderer;

    void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.positionCount = pointCount;
        lineRenderer.enabled = false;
    }

    void OnEnable()
    {
        StartCoroutine("UpdateCoroutine");
    }

    public void SetColor(Color color)
    {
        lineRenderer.SetColors(color, color);
    }

    IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            // From the first frame on, once the character is awake.
            yield return null;
            Character character = Character.Instance;
            lineRenderer.enabled = character.isAiming && startTrans.gameObject.activeSelf;
            if (lineRenderer.enabled)
            {
                // The same launch as Arrow.Shoot, then gravity.
                Vector3 start = startTrans.position;
                Vector3 velocity = startTrans.right * (character.touchPad.ControlStrength * Arrow.maxSpeed * character.arrowPowerRatio);
                Vector3 gravity = Physics2D.gravity;
                for (int i = 0; i < pointCount; i++)
                {
                    float t = timeStep * i;
                    lineRenderer.SetPosition(i, start + velocity * t + gravity * (0.5f * t * t));
                }
            }
        }
    }
}
