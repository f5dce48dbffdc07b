/*
 * Throws a single reusable BossRock from this object's position toward the character. Shoot
 * creates the rock on first use, reactivates it if hidden and resets its rotation and scale. It
 * then places the rock here and sets its moveDir to the normalized direction to the character.
 * CheckInCamera hides the rock once it leaves the screen bounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StrongerSkill : MonoBehaviour
{
    public GameObject strongerSkillSrc;
    public GameObject myRockObject;
    public Transform myRockTrans;

    private void Awake()
    {
        if (strongerSkillSrc == null)
        {
            strongerSkillSrc = Resources.Load<GameObject>("BossRock");
        }
    }

    public void Shoot()
    {
        if (myRockObject == null)
        {
            // Only one instance exists; a later Shoot reuses and re-aims it.
            myRockObject = Instantiate(strongerSkillSrc);
        }

        if (myRockObject.activeSelf == false)
        {
            myRockObject.SetActive(true);
        }

        myRockTrans = myRockObject.transform;
        myRockTrans.localRotation = Quaternion.identity;
        myRockTrans.position = transform.position;
        myRockTrans.localScale = Vector3.one;

        var rock = myRockObject.GetComponent<BossRock>();
        if (rock != null)
        {
            Vector3 dir = Character.Instance.transform.position - transform.position;
            rock.moveDir = dir.normalized;
        }

        // Each Shoot starts another check, and all of them watch the same rock.
        StartCoroutine(CheckInCamera());
    }


    IEnumerator CheckInCamera()
    {
        var mainCamera = Camera.main;

        var wait = new WaitForSeconds(0.3f);
        while (true)
        {
            Vector2 screenPos = mainCamera.WorldToScreenPoint(myRockTrans.position);
            // The margin is 100 pixels on the left, right and bottom but none at the top.
            if (screenPos.x < -100 || screenPos.x > mainCamera.pixelWidth + 100
                || screenPos.y < -100 || screenPos.y > mainCamera.pixelHeight)
            {
                myRockObject.SetActive(false);

                yield break;
            }

            yield return wait;
        }
    }
}
