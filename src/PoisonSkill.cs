/*
 * Spawns mini poison enemies at random, distinct spawn points. Awake loads the enemy prefab from
 * Resources if none is set and creates one inactive instance per spawn point. OnEnable detaches
 * the skill from its parent after one frame. Shoot activates each instance at a spawn point not
 * yet used in that call and plays a spawn burst there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoisonSkill : MonoBehaviour
{
    [HideInInspector]
    new public Transform transform;

    Transform myParent;

    public Transform[] enemySpawnPoint;

    /// <summary>
    /// Holds the spawn point indexes already taken in the current Shoot call.
    /// </summary>
    HashSet<int> overlapCheckSet;

    public GameObject spawnEnemySrc;
    List<GameObject> enemyList;

    public int enemyCount = 3;

    private void Awake()
    {
        transform = GetComponent<Transform>();
        myParent = transform.parent;

        overlapCheckSet = new HashSet<int>();

        if (spawnEnemySrc == null)
        {
            spawnEnemySrc = Resources.Load<GameObject>("Prefabs/Enemy_Poison_mini");
        }

        enemyList = new List<GameObject>();
        // One instance per spawn point, so enemyList.Count equals enemySpawnPoint.Length.
        for (int i = 0; i < enemySpawnPoint.Length; i++)
        {
            var enemyObj = Instantiate(spawnEnemySrc);
            var enemyTrans = enemyObj.transform;
            enemyTrans.localRotation = Quaternion.identity;
            enemyTrans.localScale = Vector3.one;
            enemyObj.SetActive(false);

            enemyList.Add(enemyObj);
        }
    }

    private void OnEnable()
    {
        StartCoroutine(StartCor());
    }

    IEnumerator StartCor()
    {
        // Waits a frame before unparenting; SetParent(null) keeps the world position by default.
        yield return null;
        transform.SetParent(null);
    }

    public void Shoot()
    {
        if (enemyList.Count <= 0)
        {
            return;
        }

        int count = 0;
        overlapCheckSet.Clear();
        for (int i = 0; i < enemyList.Count; i++)
        {
            // Stops once every spawn point has an enemy.
            if (count == enemySpawnPoint.Length)
            {
                break;
            }

            count++;

            // Draws random indexes until an unused one turns up; since there are no more enemies
            // than points, a free index always remains. With 3 points, the third enemy takes
            // whichever index is left.
            while (true)
            {
                int randPos = Random.Range(0, enemySpawnPoint.Length);

                if (overlapCheckSet.Contains(randPos) == false)
                {
                    overlapCheckSet.Add(randPos);

                    var spawnT = enemySpawnPoint[randPos];
                    // An enemy that is already active is simply moved, so a second Shoot relocates
                    // all of them.
                    enemyList[i].SetActive(true);
                    enemyList[i].transform.position = spawnT.position;

                    ParticleManager.Instance.ParticleBurst("EnemySpawn", 60, enemyList[i].transform.position, Quaternion.identity, Vector3.one);

                    break;
                }
            }
        }

        Debug.Log("Spawn Enemy Count: " + count);
    }
}
