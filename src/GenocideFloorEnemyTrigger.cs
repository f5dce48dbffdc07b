/*
 * Sets isCheckGround on the EnemyController2 of any Enemy-tagged collider that enters this
 * trigger.
 */
using UnityEngine;

public class GenocideFloorEnemyTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Enemy"))
        {
            var enemy = col.GetComponent<EnemyController2>();
            if (enemy != null)
            {
                enemy.isCheckGround = true;
            }
        }
    }
}
