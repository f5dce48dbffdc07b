/*
 * Kills the player on touch unless the character is already dead or invincible, first knocking it
 * up and away from the barricade's side.
 */
using UnityEngine;

public class Barricade : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (Character.Instance.isDie)
        {
            return;
        }

        if (Character.Instance.isInvincible)
        {
            return;
        }

        if (col.CompareTag("Player"))
        {
            Vector2 dir;
            if (transform.position.x > col.transform.position.x)
            {
                // 캐릭터가 왼쪽
                dir = new Vector2(-0.3f, 1);
            }
            else
            {
                dir = new Vector2(0.3f, 1);
            }
            dir.Normalize();
            // An impulse of 60 along the normalized direction, about (-0.29, 0.96) when the player
            // is on the left, is applied before Die runs.
            Character.Instance.rigidbody2D.AddForce(dir * 60f, ForceMode2D.Impulse);
            
            Character.Instance.Die();
        }
    }
}
