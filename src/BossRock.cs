using System.Collections;
using UnityEngine;

/// <summary>
/// The rock StrongerSkill throws: it flies along moveDir. It is tagged "BreakBlockEnemy", so it
/// kills the character on contact and the stronger arrow breaks it.
/// </summary>
public class BossRock : MonoBehaviour
{
    /// <summary>
    /// Set by StrongerSkill at each throw, already normalized.
    /// </summary>
    [HideInInspector]
    public Vector3 moveDir = Vector3.zero;

    public float moveSpeed = 2f;

    private void OnEnable()
    {
        StartCoroutine("MoveCoroutine");
    }

    IEnumerator MoveCoroutine()
    {
        while (true)
        {
            transform.position += moveDir * moveSpeed * Time.deltaTime;
            yield return null;
        }
    }

    public void Break()
    {
        ParticleManager.Instance.ParticlePlay("Boom", transform.position, Quaternion.identity, Vector3.one);
        // Hidden rather than destroyed, because StrongerSkill keeps this rock and throws it again.
        gameObject.SetActive(false);
    }
}
