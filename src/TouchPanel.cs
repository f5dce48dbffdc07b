using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The full-screen touch surface of the play scenes: a press starts the aim, a drag pulls the
/// string (Character.touchPad), a release shoots or drops the aim.
/// </summary>
public class TouchPanel : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    bool isPress = false;

    /// <summary>
    /// A press under a popup that froze the game (pause, clear, failed, game over) does nothing:
    /// in the scene the popup covers the touch surface.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (isPress || Time.timeScale == 0f) return;

        Character character = Character.Instance;
        if (!character.isShootReady || character.isShoot || character.cantShoot || character.isDie) return;

        if (character.isStageMode && character.leftArrowCount <= 0)
        {
            UIManager.Instance.NotEnoughArrow();
            return;
        }

        isPress = true;
        character.touchPad.TouchDown(eventData.position);
        character.AimingStart();
        character.MotionShoot();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isPress) return;
        Character.Instance.touchPad.TouchDrag(eventData.position);
    }

    /// <summary>
    /// A release at or above safeValue shoots, with the touch block on until the landing lifts it;
    /// a weaker one drops the aim.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isPress) return;
        isPress = false;

        Character character = Character.Instance;
        TouchPad touchPad = character.touchPad;
        touchPad.TouchUp();
        if (touchPad.LastControlStrength >= touchPad.safeValue)
        {
            UIManager.Instance.TouchBlockOn();
            character.ShootArrow();
        }
        else
        {
            character.MotionIdle();
        }
        touchPad.Reset();
    }

    // Drops a press in progress, so that its release does not shoot.
    public void Reset()
    {
        isPress = false;
    }
}
