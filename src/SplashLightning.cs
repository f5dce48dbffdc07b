/*
 * Tracks enemies inside a box trigger under a lightning arrow and, when disabled, hurts each of
 * them by damage. The arrow sets that damage from its table, along with the box width. Enabling
 * clears the list and arms isAttackActive.
 */
using System.Collections.Generic;
using UnityEngine;

public class SplashLightning : MonoBehaviour
{
    List<Enemy> enemyList;

    [HideInInspector] public Transform transform;
    [HideInInspector] public BoxCollider2D collider2D;
    public int damage;
    Arrow_Lightning myParentArrow;

    public bool isAttackActive;

    private void Awake()
    {
        enemyList = new List<Enemy>();
        transform = GetComponent<Transform>();
        collider2D = GetComponent<BoxCollider2D>();
        myParentArrow = GetComponentInParent<Arrow_Lightning>();
    }
    private void OnEnable()
    {
        enemyList.Clear();
        this.isAttackActive = true;
    }
    private void OnDisable()
    {
        // The touch-strength check comes first: a last control strength below safeValue skips the
        // damage even when the splash is armed.
        if (Character.Instance.touchPad.LastControlStrength < Character.Instance.touchPad.safeValue)
        { 
            return;
        }
        if (!isAttackActive)
            return;
        for (int i = 0; i < enemyList.Count; i++)
        {
            enemyList[i].HurtDamage(damage);
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        Enemy enemy = col.GetComponent<Enemy>();
        // One entry per enemy, so each enemy takes this damage once.
        if (enemy != null && !enemyList.Contains(enemy))
        {
            Debug.Log("AddEnemyTrigger");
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
