/*
 * Tracks enemies inside a circular trigger under an explosion arrow and, when disabled with
 * isAttackActive set, hurts those enemies by that arrow's splashDamage. Entering and leaving the
 * trigger keep the list current. Enabling clears the list and copies the arrow's circleRadius.
 */
using System.Collections.Generic;
using UnityEngine;

public class SplashDamage : MonoBehaviour
{
    List<Enemy> setEnemy;
    Arrow_Explosion myArrow;
    [HideInInspector]
    public CircleCollider2D collider2D;

    public bool isAttackActive;

    private void Awake()
    {
        setEnemy = new List<Enemy>();
        myArrow = GetComponentInParent<Arrow_Explosion>();
        collider2D = GetComponent<CircleCollider2D>();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        Enemy enemy = col.GetComponent<Enemy>();

        // The Contains check keeps one entry per enemy even when it has several colliders, so no
        // enemy is hit twice.
        if (enemy != null && !setEnemy.Contains(enemy))
        {
            setEnemy.Add(enemy);
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        Enemy enemy = col.GetComponent<Enemy>();
        if (enemy != null && setEnemy.Contains(enemy))
        { 
            setEnemy.Remove(enemy);
        }
    }

    private void OnEnable()
    {
        setEnemy.Clear();

        if (collider2D != null && myArrow != null)
            collider2D.radius = myArrow.circleRadius;
        // Arms the damage. Shown code only ever sets this to true, so clearing it elsewhere before
        // disable suppresses the splash.
        this.isAttackActive = true;
    }

    private void OnDisable()
    {
        if (!isAttackActive)
            return;
        // Each enemy still inside takes the arrow's splash damage.
        for (int i = 0; i < setEnemy.Count; i++)
        {
            setEnemy[i].HurtDamage(myArrow.splashDamage);
        }
    }
}
