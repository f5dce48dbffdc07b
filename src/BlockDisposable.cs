/*
 * Breakable block part that plays a break animation and then hides its object. Awake finds the
 * BlockTypeSet on this object or above it and raises its sprite's sorting order to 1. OnEnable
 * picks a break controller from the block name. Break runs a coroutine that plays the "Break"
 * state and deactivates the object when the clip finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class BlockDisposable : MonoBehaviour
{
    BlockTypeSet bts;
    Animator anim;

    private void Awake()
    {
        // OnEnable reads bts.blockName, so a BlockTypeSet must be found here or on a parent.
        bts = GetComponentInParent<BlockTypeSet>();
        if(bts != null && bts.spriteRenderer != null)
        {
            bts.spriteRenderer.sortingOrder = 1;
        }
    }

    private void OnEnable()
    {
        // The Animator is added once; a reused object keeps it and only gets its controller again.
        if (anim == null)
            anim = gameObject.AddComponent<Animator>();
        // Any other name leaves the controller as it was, which on a first enable is none, so
        // Break then hides the block without an animation.
        if (bts.blockName == "width_middle")
        {
            if (anim != null)
            {
                anim.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("WidthMiddleBreak");
            }
        }
        else if (bts.blockName == "width_large")
        {
            if (anim != null)
            {
                anim.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("WidthLargeBreak");
            }
        }
    }

    // 부셔짐
    public void Break()
    {
        StartCoroutine(BreakCoroutine());
    }

    IEnumerator BreakCoroutine()
    {
        if (anim != null)
        {
            anim.Play("Break");
        }

        // Waiting one frame lets Play take effect before the state's normalized time is read.
        yield return null;

        while (true)
        {
            // Without an Animator or a controller the clip never plays, so the block hides at once.
            if (anim == null || anim.runtimeAnimatorController == null)
                break;
            if (anim != null)
            {
                AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);

                // normalizedTime reaches 1 at the end of the clip's first pass.
                if (info.normalizedTime >= 1.0f)
                {
                    break;
                }
            }

            yield return null;
        }

        gameObject.SetActive(false);
    }
}
