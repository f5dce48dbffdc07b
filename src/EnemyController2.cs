using System.Collections;
using UnityEngine;

/// <summary>
/// Genocide-mode enemy: falls until the floor trigger marks it grounded, then walks toward the
/// character. Both speeds are scaled by the Enemy's speedRatio, so a freeze slows it.
/// </summary>
[RequireComponent(typeof(Enemy))]
public class EnemyController2 : MonoBehaviour
{
    /// <summary>
    /// Set by GenocideFloorEnemyTrigger when the enemy reaches the floor.
    /// </summary>
    [HideInInspector]
    public bool isCheckGround = false;

    public float fallSpeed = 2f;
    public float moveSpeed = 0.5f;

    Enemy enemy;

    private void Awake()
    {
        enemy = GetComponent<Enemy>();
    }

    private void OnEnable()
    {
        // A pooled enemy falls again from where the spawner puts it.
        isCheckGround = false;
        StartCoroutine("UpdateCoroutine");
    }

    IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            Vector3 pos = transform.position;
            if (isCheckGround == false)
            {
                pos.y -= fallSpeed * enemy.speedRatio * Time.deltaTime;
            }
            else
            {
                // Only x follows the character, so it walks along the floor; it stops on the
                // character's x rather than stepping past it.
                float gap = Character.Instance.transform.position.x - pos.x;
                float step = moveSpeed * enemy.speedRatio * Time.deltaTime;
                if (Mathf.Abs(gap) > step)
                    pos.x += gap > 0f ? step : -step;
                else
                    pos.x += gap;
            }
            transform.position = pos;

            yield return null;
        }
    }
}
