using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Unity's part of the bow carousel (a horizontal layout group inside a scroll view): lays the
/// children out in a row and moves the row with a horizontal drag, one screen pixel a unit.
/// </summary>
public class ScrollList : MonoBehaviour, IDragHandler
{
    public float spacing = 200f;

    void OnEnable()
    {
        StartCoroutine(Layout());
    }

    IEnumerator Layout()
    {
        while (true)
        {
            int i = 0;
            foreach (Transform child in GetComponentsInChildren<Transform>())
                if (child.parent == transform) child.localPosition = new Vector3(spacing * i++, 0, 0);
            yield return null;
        }
    }

    public void OnDrag(PointerEventData e)
    {
        transform.position += new Vector3(e.delta.x, 0, 0);
    }
}
