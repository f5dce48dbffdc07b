/*
 * Each stage button numbers itself from its position among its siblings. One frame after it is
 * enabled, it reads saved flags keyed by the selected bow type. Those flags decide whether the
 * button is locked and how many stars it shows. GameStageStart stores the stage number and plays
 * one of two click sounds at random. Its coroutine shows the load block, then a frame later loads
 * the scene at build index 2.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageSelecter : MonoBehaviour {
    public int stageNum;
    Text myText;
    bool isOpen;
    int starCount;

    Button button;
    [SerializeField]
    GameObject unRockObj;
    [SerializeField]
    GameObject rockObj;

    public GameObject star01Top;
    public GameObject star01Bottom;
    public GameObject star02Top;
    public GameObject star02Bottom;
    public GameObject star03Top;
    public GameObject star03Bottom;

    private void Awake() {
        myText = GetComponentInChildren<Text>();
        // Overwrites the public value at Awake. The child at sibling index 2 becomes stage 3.
        stageNum = transform.GetSiblingIndex() + 1;
        if(myText != null) {
            myText.text = stageNum.ToString();
        }
        button = GetComponent<Button>();
    }

    private void OnEnable() {
        StartCoroutine(IsCanGoCheck());
    }

    IEnumerator IsCanGoCheck() {
        // Reading waits one frame after enable. During that frame the button keeps its previous
        // lock and star look.
        yield return null;

        if (stageNum > 1)
        {
            // A stage opens when the previous stage's flag is saved. For example, type "freeze"
            // and stage 4 read the key "freezestage3", and a missing key means locked. Stage 1 is
            // always open.
            StringBuilder sbStage = new StringBuilder();
            sbStage.Append(PlayerInfo.Instance.SelectedAttackBowType);
            sbStage.Append("stage");
            sbStage.Append((stageNum - 1).ToString());

            isOpen = ObscuredPrefs.GetBool(sbStage.ToString(), false);
        }
        else
        {
            isOpen = true;
        }
        
        // Lock visuals are applied only when rockObj is assigned. In that branch button and
        // unRockObj are used unchecked, so they must be assigned together with rockObj.
        if(rockObj != null)
        {
            if(isOpen == true)
            {
                // Re-enabling the Button component lets it take clicks again.
                button.enabled = true;
                rockObj.SetActive(false);
                unRockObj.SetActive(true);

                if (myText != null) {
                    myText.color = new Color(0.803f, 0.803f, 0.803f);
                }
            } else
            {
                // With the Button component disabled, clicks on this stage do nothing.
                button.enabled = false;
                rockObj.SetActive(true);
                unRockObj.SetActive(false);

                if(myText != null) {
                    myText.color = new Color(0.325f, 0.352f, 0.388f);
                }
            }
        }

        // Star
        StringBuilder sbStar = new StringBuilder();
        // Key is type plus "Star" plus this stage's number, such as "freezeStar4"; an unsaved
        // stage counts as 0 stars.
        sbStar.Append(PlayerInfo.Instance.SelectedAttackBowType);
        sbStar.Append("Star");
        sbStar.Append(stageNum.ToString());

        starCount = ObscuredPrefs.GetInt(sbStar.ToString(), 0);

        // A count of n shows the top image for the first n stars and the bottom image for the
        // rest. Values outside 0–3 match no case and leave the stars as they were.
        switch(starCount) {
            case 0:
                if(star01Bottom != null) star01Bottom.SetActive(true);
                if(star01Top != null) star01Top.SetActive(false);
                if(star02Bottom != null) star02Bottom.SetActive(true);
                if(star02Top != null) star02Top.SetActive(false);
                if(star03Bottom != null) star03Bottom.SetActive(true);
                if(star03Top != null) star03Top.SetActive(false);
                break;
            case 1:
                if(star01Bottom != null) star01Bottom.SetActive(false);
                if(star01Top != null) star01Top.SetActive(true);
                if(star02Bottom != null) star02Bottom.SetActive(true);
                if(star02Top != null) star02Top.SetActive(false);
                if(star03Bottom != null) star03Bottom.SetActive(true);
                if(star03Top != null) star03Top.SetActive(false);
                break;
            case 2:
                if(star01Bottom != null) star01Bottom.SetActive(false);
                if(star01Top != null) star01Top.SetActive(true);
                if(star02Bottom != null) star02Bottom.SetActive(false);
                if(star02Top != null) star02Top.SetActive(true);
                if(star03Bottom != null) star03Bottom.SetActive(true);
                if(star03Top != null) star03Top.SetActive(false);
                break;
            case 3:
                if(star01Bottom != null) star01Bottom.SetActive(false);
                if(star01Top != null) star01Top.SetActive(true);
                if(star02Bottom != null) star02Bottom.SetActive(false);
                if(star02Top != null) star02Top.SetActive(true);
                if(star03Bottom != null) star03Bottom.SetActive(false);
                if(star03Top != null) star03Top.SetActive(true);
                break;
        }
    }

    // 플레이어 인포로 넘어가는 거 띄워줌
    public void GameStageStart() {
        // Stored before the coroutine starts, so it is set by the time the scene load runs a frame
        // later.
        PlayerInfo.Instance.StageNumber = stageNum;
        StartCoroutine(StageStartCoroutine());

        // Random.Range(0, 2) returns 0 or 1, so each click sound has an even chance.
        if(Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        } else
        {
            AudioManager.PlaySFX("click_02");
        }
    }

    IEnumerator StageStartCoroutine() {
        // The load block goes up first, and the one-frame yield gives it a frame on screen before
        // the synchronous LoadScene call.
        MainUIManager.Instance.LoadBlockOn();
        yield return null;
        SceneManager.LoadScene(2);
    }
}
