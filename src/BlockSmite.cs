/*
 * Block part that a smite breaks. Awake lifts the parent block's sprite to sorting order 1.
 * OnEnable picks a smite-break controller by block name, including the _break variants. Break
 * plays the "Break" state and deactivates the object once the clip ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class BlockSmite : MonoBehaviour
{
    BlockTypeSet bts;
    Animator anim;

    private void Awake()
    {
        bts = GetComponentInParent<BlockTypeSet>();
        if (bts != null && bts.spriteRenderer != null)
        {
            bts.spriteRenderer.sortingOrder = 1;
        }
    }

    private void OnEnable()
    {
        // The Animator is added only once; a re-enabled object reuses it and just reloads its
        // controller.
        if (anim == null)
            anim = gameObject.AddComponent<Animator>();
        // Any other name leaves no controller on a first enable, so Break then hides the block at
        // once.
        if (bts.blockName == "width_middle" || bts.blockName == "width_middle_break")
        {
            if (anim != null)
            {
                anim.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("WidthMiddleSmiteBreak");
            }
        }
        else if (bts.blockName == "height_large" || bts.blockName == "height_large_break")
        {
            if (anim != null)
            {
                anim.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("HeightLargeSmiteBreak");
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

        // One frame passes before the state is read, so Play has taken effect.
        yield return null;

        while (true)
        {
            // Without an Animator or a controller the clip never plays, so the block hides at once.
            if (anim == null || anim.runtimeAnimatorController == null)
                break;
            if (anim != null)
            {
                AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);

                // Ends when the clip completes its first pass.
                if (info.normalizedTime >= 1.0f)
                {
                    break;
                }
            }

            yield return null;
        }

        // The object is deactivated rather than destroyed, so it can be enabled again and OnEnable
        // reloads its controller.
        gameObject.SetActive(false);
    }
}
