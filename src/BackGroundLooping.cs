/*
 * Stacks a set of sprites vertically and scrolls them against the character's climb to make an
 * endless background. Awake lays the sprites end to end from local y 0 and sums their heights into
 * allSize. The Start coroutine moves every sprite down by each new height record, scaled by
 * moveRatio. LateUpdateCoroutine, every 0.3 real-time seconds, lifts any sprite that fell far
 * enough below the local origin by allSize, back onto the top of the stack. Both coroutines read
 * sprites and spritesSize, so Awake must fill them first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackGroundLooping : MonoBehaviour
{
    [HideInInspector]
    new public Transform transform;

    public SpriteRenderer[] sprites;

    int loopObjCount;

    float[] spritesSize;

    Vector3 prevPosition;

    float allSize;                  // 전체 사이즈

    float maxHeight = -100f;        // 지금까지 닿은 최고 높이

    public float gapLoopingLimit = 5f;

    [Range(0.0f, 1.0f)] public float moveRatio = 1f;

    private void Awake()
    {
        transform = GetComponent<Transform>();

        // Filled from child renderers only when the inspector left the array unset or empty.
        if (sprites == null || sprites.Length == 0)
        {
            sprites = GetComponentsInChildren<SpriteRenderer>();
        }

        allSize = 0;
        if (sprites != null)
        {
            loopObjCount = sprites.Length;
            spritesSize = new float[loopObjCount];

            for (int i = 0; i < sprites.Length; i++)
            {
                // Heights come from world-space bounds, so they include the scale of the sprite
                // and its parents.
                spritesSize[i] = sprites[i].bounds.size.y;
                // Example: heights 10, 10 and 10 place the sprites at local y 0, 10 and 20 and
                // give allSize 30.
                sprites[i].transform.localPosition = new Vector3(0f, allSize, 0f);
                allSize += spritesSize[i];
            }
        }
    }

    private void OnEnable()
    {
        StartCoroutine("LateUpdateCoroutine");
    }

    // 하강하면 위로 올림. 상승하면 위로 안올림.
    IEnumerator LateUpdateCoroutine()
    {
        var wait = new WaitForSecondsRealtime(0.3f);

        while (true)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                var spriteTrans = sprites[i].transform;

                // Example: height 10, gapLoopingLimit 5 and allSize 30 send a sprite at local y
                // -15.5 up to 14.5.
                if (spriteTrans.localPosition.y < -spritesSize[i] - gapLoopingLimit)
                {
                    var newPos = spriteTrans.localPosition;
                    newPos.y += allSize;
                    spriteTrans.localPosition = newPos;
                }
            }

            yield return wait;
        }
    }

    IEnumerator Start()
    {
        var charTrans = Character.Instance.transform;
        prevPosition = charTrans.position;
        // Seeding the record with the start height keeps the first frame from counting the whole
        // start height as a climb.
        maxHeight = prevPosition.y;

        yield return null;

        while (true)
        {
            var newPos = charTrans.position;
            // Falling or standing still leaves maxHeight as it is, so only new records move the
            // background.
            if(prevPosition.y != newPos.y && maxHeight < newPos.y)
            {
                // Negative: the climb above the previous best, so the sprites move down by it times
                // moveRatio.
                var gap = maxHeight - newPos.y;          // 캐릭터의 이동량
                maxHeight = newPos.y;
                if(gap < 0)
                {
                    // Example: record 4 and new height 6 give gap -2, and with moveRatio 0.5 the
                    // sprites drop by 1.
                    gap *= moveRatio;
                    for (int i = 0; i < sprites.Length; i++)
                    {
                        var spriteTrans = sprites[i].transform;
                        var newSpritePos = spriteTrans.position;
                        newSpritePos.y += gap;
                        spriteTrans.position = newSpritePos;
                    }
                }
            }

            prevPosition = charTrans.position;

            yield return null;
        }
    }
}
