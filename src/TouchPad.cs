using UnityEngine;

/// <summary>
/// The aim read from a press and drag (TouchPanel feeds it): the drag direction and how far it is
/// pulled. Screen pixels.
/// </summary>
public class TouchPad : MonoBehaviour
{
    // Drag length (pixels) that gives full strength.
    [SerializeField]
    float maxDistance = 200f;

    // A release weaker than this does not shoot.
    public float safeValue = 0.2f;

    // Normalized drag from where the press began; zero when there is no press.
    public Vector3 ControlNormalizeVector { get; private set; }
    // 0 to 1: drag length over maxDistance.
    public float ControlStrength { get; private set; }
    // ControlStrength at the last release.
    public float LastControlStrength { get; private set; }

    bool isTouch = false;
    Vector2 startPosition = Vector2.zero;

    public void TouchDown(Vector2 position)
    {
        isTouch = true;
        startPosition = position;
    }

    public void TouchDrag(Vector2 position)
    {
        if (!isTouch) return;

        Vector2 drag = position - startPosition;
        ControlStrength = Mathf.Clamp01(drag.magnitude / maxDistance);
        drag.Normalize();
        ControlNormalizeVector = drag;
    }

    // Keeps the values for the shot; Reset clears them after it.
    public void TouchUp()
    {
        isTouch = false;
        LastControlStrength = ControlStrength;
    }

    // Drops a press in progress: later drags do nothing until the next press.
    public void Reset()
    {
        isTouch = false;
        ControlNormalizeVector = Vector3.zero;
        ControlStrength = 0f;
    }
}
