using System.Collections;
using UnityEngine;

/// <summary>
/// Hit points and status effects of an enemy. The object is tagged "Enemy": touching it kills the
/// character, and the arrows look for this component on what they hit.
/// </summary>
public class Enemy : MonoBehaviour
{
    [SerializeField]
    int maxHp = 3;
    int hp;

    [HideInInspector]
    public bool isDie = false;

    /// <summary>
    /// 1 normally and the slow ratio while frozen; whatever moves the enemy scales its speed by it.
    /// </summary>
    [HideInInspector]
    public float speedRatio = 1f;

    /// <summary>
    /// Added to the position for the isInCamera test; the middle boss sets it to the top of its
    /// sprite.
    /// </summary>
    [HideInInspector]
    public Vector3 CheckOffset = Vector3.zero;

    /// <summary>
    /// Arrows given back to the character on death; 0 gives none.
    /// </summary>
    [HideInInspector]
    public int addArrowCount = 0;

    SpriteRenderer[] spriteRenderers;
    Color[] myColors;

    bool isFreeze = false;
    float freezeTime = 0f;
    bool isPoison = false;
    int poisonTime = 0;
    int poisonDamage = 0;

    /// <summary>
    /// Whether the position plus CheckOffset is on the main camera's screen.
    /// </summary>
    public bool isInCamera
    {
        get
        {
            Camera mainCamera = Camera.main;
            Vector3 screenPos = mainCamera.WorldToScreenPoint(transform.position + CheckOffset);
            return screenPos.x >= 0f && screenPos.x <= mainCamera.pixelWidth
                && screenPos.y >= 0f && screenPos.y <= mainCamera.pixelHeight;
        }
    }

    private void Awake()
    {
        // The own colours are kept so a tint can be taken off again.
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        myColors = new Color[spriteRenderers.Length];
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            myColors[i] = spriteRenderers[i].color;
        }
    }

    private void OnEnable()
    {
        // A pooled enemy comes back whole, at full speed and in its own colours.
        hp = maxHp;
        isDie = false;
        speedRatio = 1f;
        isFreeze = false;
        isPoison = false;
        SetColor();
    }

    public void HurtDamage(int damage)
    {
        // A dead (hidden) enemy takes no more hits, so it dies only once.
        if (!gameObject.activeSelf)
            return;

        hp -= damage;
        UIManager.Instance.AddDamageText(damage, transform.position);
        // Range(1, 6) gives 1 to 5: "monster hurt_01" to "monster hurt_05".
        AudioManager.PlaySFX("monster hurt_0" + Random.Range(1, 6));

        if (hp <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        isDie = true;

        if (Character.Instance.isGenocideMode)
        {
            GenocideManager.Instance.score++;
        }

        if (addArrowCount > 0)
        {
            Character.Instance.AddLeftArrow(addArrowCount);
        }

        // Hiding also stops the effect coroutines; OnEnable resets the enemy for its next use.
        gameObject.SetActive(false);
    }

    public void FreezeAdd(float freezeTime, float slowRatio)
    {
        if (!gameObject.activeSelf)
            return;

        this.freezeTime = freezeTime;
        speedRatio = slowRatio;
        isFreeze = true;
        Restart("FreezeCoroutine");
    }

    IEnumerator FreezeCoroutine()
    {
        yield return new WaitForSeconds(freezeTime);

        speedRatio = 1f;
        isFreeze = false;
        SetColor();
    }

    public void PoisonAdd(int poisonTime, int damage)
    {
        if (!gameObject.activeSelf)
            return;

        this.poisonTime = poisonTime;
        poisonDamage = damage;
        isPoison = true;
        Restart("PoisonCoroutine");
    }

    // A new effect restarts its time rather than adding a second one.
    void Restart(string coroutine)
    {
        SetColor();
        StopCoroutine(coroutine);
        StartCoroutine(coroutine);
    }

    IEnumerator PoisonCoroutine()
    {
        // One hit a second, poisonTime times.
        var wait = new WaitForSeconds(1f);
        for (int i = 0; i < poisonTime; i++)
        {
            yield return wait;
            HurtDamage(poisonDamage);
        }

        isPoison = false;
        SetColor();
    }

    /// <summary>
    /// The freeze tint shows over the poison tint; with neither, the own colours come back.
    /// </summary>
    void SetColor()
    {
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            if (isFreeze)
                spriteRenderers[i].color = myColor.enemyFreezeColor;
            else if (isPoison)
                spriteRenderers[i].color = myColor.enemyPoisonColor;
            else
                spriteRenderers[i].color = myColors[i];
        }
    }
}
