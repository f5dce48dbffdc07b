/*
 * Tracks enemies inside a circular trigger under a freeze arrow and, when disabled with
 * isAttackActive set, freezes each of them with the arrow's freezeTime and slowRatio. Enabling
 * clears the list and sizes the circle from the arrow's circleRadius.
 */
using System.Collections.Generic;
using UnityEngine;

public class SplashFreeze : MonoBehaviour
{
    List<Enemy> enemyList;

    [HideInInspector] public Transform transform;
    [HideInInspector] public CircleCollider2D collider2D;
    Arrow_Freeze myParentArrow;

    public bool isAttackActive;

    private void Awake()
    {
        enemyList = new List<Enemy>();
        transform = GetComponent<Transform>();
        collider2D = GetComponent<CircleCollider2D>();
        myParentArrow = GetComponentInParent<Arrow_Freeze>();
    }

    private void OnEnable()
    {
        enemyList.Clear();
        // Without a parent arrow, the radius stays as authored on the collider.
        if(myParentArrow!=null)
            collider2D.radius = myParentArrow.circleRadius;
        this.isAttackActive = true;
    }

    private void OnDisable()
    {
        if (!isAttackActive)
            return;
        // Skips the freeze when the touch pad's last control strength is below its safeValue, for
        // example 0.3 against 0.5.
        if (Character.Instance.touchPad.LastControlStrength < Character.Instance.touchPad.safeValue)
        { 
            return;
        }
        if (myParentArrow != null)
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                if (myParentArrow != null)
                {
                    enemyList[i].FreezeAdd(myParentArrow.freezeTime, myParentArrow.slowRatio);
                }
                else
                {
                    enemyList[i].FreezeAdd(6, 0.0f);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        Enemy enemy = col.GetComponent<Enemy>();
        // Duplicates are ignored, so each enemy is frozen at most once per disable.
        if (enemy != null && !enemyList.Contains(enemy))
        {
            enemyList.Add(enemy);
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        Enemy enemy = col.GetComponent<Enemy>();
        if (enemy != null && enemyList.Contains(enemy))
        {
            enemyList.Remove(enemy);
        }
    }
}
