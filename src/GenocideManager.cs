using System.Collections;
using UnityEngine;

/// <summary>
/// Genocide mode: sends enemies from ObjectPoolManager's "Enemy" pool in from above the screen at
/// intervals, and counts the kills, which are the mode's score.
/// </summary>
public class GenocideManager : MonoBehaviour
{
    private static GenocideManager sInstance;

    public static GenocideManager Instance
    {
        get { return sInstance; }
        private set { }
    }

    /// <summary>
    /// Kills this run; each dying Enemy adds one.
    /// </summary>
    [HideInInspector]
    public int score = 0;

    public float spawnIntervalTime = 2f;

    void Awake()
    {
        if (sInstance == null) sInstance = this;
    }

    private void OnEnable()
    {
        StartCoroutine("SpawnCoroutine");
    }

    IEnumerator SpawnCoroutine()
    {
        // Scaled time, so no enemies come while the game is paused.
        var wait = new WaitForSeconds(spawnIntervalTime);
        while (true)
        {
            yield return wait;
            Spawn();
        }
    }

    void Spawn()
    {
        // Every copy in use means no new enemy this time.
        GameObject enemyObj = ObjectPoolManager.Instance.GetPool("Enemy").GetObject();
        if (enemyObj == null)
            return;

        // A random x across the screen, 100 pixels above its top edge.
        Camera mainCamera = Camera.main;
        Vector3 pos = mainCamera.ScreenToWorldPoint(new Vector3(Random.Range(0f, mainCamera.pixelWidth), mainCamera.pixelHeight + 100f, 0f));
        pos.z = 0f;
        enemyObj.transform.position = pos;
        enemyObj.SetActive(true);
    }
}
