/*
 * Timed explosion hazard that kills the character if it is inside the circle when the blast goes
 * off. Awake collects the warning sprites and makes them transparent. Each enable turns the
 * collider off and starts Warning, which fades the sprites in and out warningBlinkCount times and
 * waits afterWarningTime. It then plays a particle and a sound, turns the collider on for one
 * physics step and deactivates the object. The trigger callbacks record overlap in isTriggerCheck,
 * and OnDisable turns that into Die.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacle_Explosion : MonoBehaviour
{
    [HideInInspector]
    public SpriteRenderer[] warningRenderer;
    [SerializeField]
    Transform warningTrans;
    CircleCollider2D collider2D;

    bool isTriggerCheck = false;

    #region INFO

    [Header("깜박거리는 총시간 float")]
    public float warningBlinkIntervalTime = 2f;
    [Header("깜박거리는 횟수 (왕복) int")]
    public int warningBlinkCount = 3;
    [Header("경고 후 멈춰있는 시간")]
    public float afterWarningTime = 1.5f;

    #endregion

    private void Awake()
    {
        warningRenderer = warningTrans.GetComponentsInChildren<SpriteRenderer>();
        warningTrans.gameObject.SetActive(true);
        collider2D = GetComponent<CircleCollider2D>();
        collider2D.enabled = false;

        for (int i = 0; i < warningRenderer.Length; i++)
        {
            var tempColor = warningRenderer[i].color;
            tempColor.a = 0;
            warningRenderer[i].color = tempColor;
        }
    }

    private void OnEnable()
    {
        StartCoroutine("Warning");
        // The collider stays off during the warning, so only the blast step can touch the
        // character.
        collider2D.enabled = false;

        isTriggerCheck = false;
    }

    private void OnDisable()
    {
        if (isTriggerCheck)
        {
            // isTriggerCheck can only become true while the collider is on, which Warning allows
            // just before deactivating.
            Character.Instance.Die();
        }
    }

    public void SetRandomPos()
    {
        // Picks a screen point at least 100 pixels from the left, right and top and 200 from the
        // bottom, then converts it to the world with z set to 0.
        var randomPos = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(100f, Camera.main.pixelWidth - 100f), Random.Range(200f, Camera.main.pixelHeight - 100f), 0));
        randomPos.z = 0;
        transform.position = randomPos;
    }

    IEnumerator Warning()
    {
        int count = 0;
        bool colorOn = true;

        float totalTime = 0;
        // Each blink is a fade in plus a fade out, so one half takes total / count / 2; the
        // defaults 2 and 3 give about 0.33 seconds per half.
        float intervalTime = warningBlinkIntervalTime / warningBlinkCount * 0.5f;

        while (true)
        {
            if (colorOn)
            {
                totalTime += Time.deltaTime;

                for (int i = 0; i < warningRenderer.Length; i++)
                {
                    var newColor = warningRenderer[i].color;
                    newColor.a = Mathf.Clamp01(totalTime / intervalTime);
                    warningRenderer[i].color = newColor;
                }
                
                if(totalTime >= intervalTime)
                {
                    totalTime = 0;
                    colorOn = !colorOn;
                }
            }
            else
            {
                totalTime += Time.deltaTime;
                for (int i = 0; i < warningRenderer.Length; i++)
                {
                    var newColor = warningRenderer[i].color;
                    
                    newColor.a = Mathf.Clamp01(1 - totalTime / intervalTime);
                    warningRenderer[i].color = newColor;
                }

                if (totalTime >= intervalTime)
                {
                    totalTime = 0;
                    colorOn = !colorOn;
                    // count rises only after a fade-out, so only whole blinks are counted.
                    count++;
                }
            }
            
            if(count >= warningBlinkCount)
            {
                yield return new WaitForSeconds(afterWarningTime);
                ParticleManager.Instance.ParticleBurst("ExplosionTier4Effect2", 1, transform.position, Quaternion.identity, Vector3.one, Color.red);
                collider2D.enabled = true;
                AudioManager.PlaySFX("arrow_explosion");
                // Waiting one physics step lets the enabled collider report an overlap before
                // SetActive(false) runs OnDisable.
                yield return new WaitForFixedUpdate();
                gameObject.SetActive(false);
                yield break;
            }

            yield return null;
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        // No tag is checked, so any collider in the circle sets the flag.
        isTriggerCheck = true;
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        // Leaving the circle before the check clears the flag.
        isTriggerCheck = false;
    }
}
