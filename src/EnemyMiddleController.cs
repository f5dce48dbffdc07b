/*
 * Drives a boss enemy that uses a random blast skill on a timer while it is on camera and alive.
 * Awake places myHeightTrans at the sprite's height. OnEnable hands that offset to Enemy, sets
 * addArrowCount to 5 and shortens the first cooldown to 6 seconds. UpdateCoroutine adds deltaTime
 * scaled by enemy.speedRatio, fires Skill when the cooldown is reached, then switches to 9
 * seconds. A disable after death destroys smashBlockObject and plays a "Boom" particle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 보스 : 일정 쿨다운 마다 스킬을 사용합니다.
/// </summary>
[RequireComponent(typeof(Enemy))]
public class EnemyMiddleController : MonoBehaviour
{
    [HideInInspector]
    new public Transform transform;
    [HideInInspector]
    new public Rigidbody2D rigidbody2D;
    [HideInInspector]
    new public SpriteRenderer spriteRenderer;

    Enemy enemy;

    public Transform myHeightTrans;

    /// <summary>
    /// Not reset on enable, so time gathered before a disable carries over.
    /// </summary>
    float skillCoolTime = 0;
    float skillCoolIntervalTime = 9;

    public GameObject smashBlockObject;

    private void Awake()
    {
        transform = GetComponent<Transform>();
        rigidbody2D = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        enemy = GetComponent<Enemy>();

        var tempPos = myHeightTrans.localPosition;
        // Bounds are in world space, so this height includes scale.
        tempPos.y = spriteRenderer.bounds.size.y;
        myHeightTrans.localPosition = tempPos;
    }

    private void OnEnable()
    {
        StartCoroutine("UpdateCoroutine");
        enemy.CheckOffset = myHeightTrans.localPosition;

        enemy.addArrowCount = 5;

        skillCoolIntervalTime = 6f;
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        if (enemy.isDie)
        {
            BreakBlock();
        }
    }

    private void BreakBlock()
    {
        if (smashBlockObject != null)
        {
            Destroy(smashBlockObject);

            // Destroy takes effect at the end of the frame, so the position can still be read
            // here.
            ParticleManager.Instance.ParticlePlay("Boom", smashBlockObject.transform.position, Quaternion.identity, Vector3.one);
        }
    }

    IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            if (enemy.isInCamera == false)
            {
                yield return null;
                continue;
            }

            if (enemy.isDie)
            {
                yield return null;
                continue;
            }

            // Example: speedRatio 0.5 makes the first 6-second cooldown take 12 seconds.
            skillCoolTime += Time.deltaTime * enemy.speedRatio;

            if (skillCoolTime >= skillCoolIntervalTime)
            {
                Skill();

                skillCoolTime = 0;

                skillCoolIntervalTime = 9;
            }

            yield return null;
        }
    }

    public void Skill()
    {
        int ranNumber = Random.Range(0, 100);
        // Random.Range excludes 100, so 0 to 49 picks a horizontal blast and 50 to 99 a vertical
        // one, each half the time.
        if (ranNumber < 50)
        {
            GameManager.Instance.SkillBlastHorizontal();
        }
        else if (ranNumber < 100)
        {
            GameManager.Instance.SkillBlastVertical();
        }
    }
}
