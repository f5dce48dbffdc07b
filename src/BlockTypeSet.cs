/*
 * Holds a block's name and reloads its sprite from BlockSpriteManager on each enable, under the
 * key "multiple/" plus that name. Start polls once a second and destroys the block once it has
 * dropped below the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockTypeSet : MonoBehaviour
{
    [HideInInspector]
    new public Transform transform;

    [HideInInspector]
    new public SpriteRenderer spriteRenderer;

    public string blockName;

    private void Awake()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        transform = GetComponent<Transform>();
    }

    private void OnEnable()
    {
        System.Text.StringBuilder stb = new System.Text.StringBuilder();
        stb.Append("multiple");
        stb.Append("/");
        stb.Append(blockName);
        // Example: blockName width_middle looks up multiple/width_middle; a null result keeps the
        // current sprite.
        var newSprite = BlockSpriteManager.Instance.GetSprite(stb.ToString());
        if (newSprite != null)
        {
            spriteRenderer.sprite = newSprite;
        }
    }

    IEnumerator Start()
    {
        var wait = new WaitForSeconds(1.0f);
        var camera = Camera.main;

        while (true)
        {
            // The check point sits 1.5 units above the pivot, so the block goes only after that
            // point passes the bottom edge.
            Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position + new Vector3(0f, 1.5f, 0f));
            if(screenPos.y < 0f)
            {
                Destroy(gameObject);
            }

            yield return wait;
        }
    }
}
