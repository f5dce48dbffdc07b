/*
 * Plays a one-shot sprite animation and hides itself once the current Animator state is 90%
 * through, starting a fresh watch each time the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteParticle : MonoBehaviour
{
    public Animator anim;

    private SpriteRenderer spriteRenderer;

    void Awake()
    {
        anim = GetComponent<Animator>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    void OnEnable()
    {
        StartCoroutine("UpdateCoroutine");
    }

    public void SetColor(Color color)
    {
        spriteRenderer.color = color;
    }

    IEnumerator UpdateCoroutine()
    {
        // Waits one frame before reading the state, so the first read comes after the Animator has
        // updated.
        yield return null;

        while(true)
        {
            AnimatorStateInfo animInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (animInfo.normalizedTime >= 0.9f)
            {
                gameObject.SetActive(false);
                yield break;
            }
            yield return null;
        }
    }
}
