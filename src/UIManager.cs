/*
 * Drives the in-game UI for the stage, infinity and genocide modes, including pause, game-over,
 * score, clear and failed screens, and the bow-upgrade reward. GameOver picks a coroutine by the
 * mode flags on Character.Instance. Most of these flows wait in real time, switch a touch-blocking
 * overlay on, freeze Time.timeScale, and unblock input when their animation or prompt ends.
 * Persistent progress (tutorial views, stage clears, star counts) is read from and written to
 * ObscuredPrefs under keys built from the selected bow type and the stage number. Sound, ads,
 * leaderboards and scene reloads are handed to the AudioManager, ADSManager, SocialPlatformManager
 * and GameManager singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// 인스턴스 변수, 반드시 유일해야함
    /// </summary>
    private static UIManager sInstance;

    [Header("Foremost")]
    public GameObject how2playObj;
    [SerializeField]
    private GameObject touchBlockObj;
    [SerializeField]
    private GameObject loadingObj;

    [Header("InGame")]
    [SerializeField]
    private GameObject inGameObj;
    [SerializeField]
    private GameObject oneMoreYesText;
    [SerializeField]
    private GameObject oneMoreYesImg;
    [SerializeField]
    private GameObject gameOverObj;
    [SerializeField]
    private TripleSelecter tripleSelecter;
    [SerializeField]
    private GameObject attackModeOnButton;
    [SerializeField]
    private GameObject attackModeOffButton;
    [SerializeField]
    private GameObject notEnoughArrow;
    [SerializeField]
    private Camera mainCamera;

    [Header("InGame")]
    public Transform damageTextGroup;
    public GameObject damageTextSrcObj;

    [Header("InGame/Pause")]
    [SerializeField]
    private GameObject pauseObj;

    [Header("InGame/ScoreScene")]
    [SerializeField]
    private GameObject scoreScene;
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text bestScoreText;
    [SerializeField]
    private Text totalScoreText;
    public Animator infinityAnim;

    [Header("InGame/ScoreSceneTraining")]
    public RectTransform barBottom;
    public RectTransform myPercentagePos;
    public AnimationCurve animPercentageCurve;
    public Text animLevelText;
    public Text nextUpgradeText;
    public Animator trainingAnim;

    public Text stageText;

    /// <summary>
    /// Counts CallTripleSelecter calls since the selecter was last shown.
    /// </summary>
    private int tripleSelecterCallCount = 0;

    [Header("InGame/Stage")]
    public GameObject popupClear;
    public GameObject popupFailed;

    public int limitArrowCount;
    public int threeStarCount;
    /// <summary>
    /// Thresholds on arrows used in OnPopupClearCoroutine: fewer than twoStarCount earns three
    /// stars, fewer than oneStarCount earns two, anything higher earns one.
    /// </summary>
    public int twoStarCount;
    public int oneStarCount;
    public PopupStar popStar;
    public PopupStar popStarFail;
    public Animator clearPopupAnim;
    public Button clearNextButton;
    public GameObject bowUpgradePopup;
    public Transform bowModelTrans;
    public Transform arrowModelTrans;
    public Text bowUpgradeInfoLv;
    public Animator bowUpgradeAnim;
    /// <summary>
    /// Set by BowUpgradeConfirm; the clear coroutine waits on it before it goes on from the
    /// bow-upgrade popup.
    /// </summary>
    public bool bowUpgradeConfirm = false;
    public Button failedNextButton;

    public static UIManager Instance
    {
        get { return sInstance; }
        private set { }
    }

    /// <summary>
    /// Puts every panel in its starting state and decides whether to show the how-to-play screen;
    /// ends by calling PlayerInfo.Instance.LateCountDown.
    /// </summary>
    void Awake()
    {
        /// <summary>
        /// 인스턴스 설정
        /// </summary>
        if (sInstance == null) sInstance = this;

        if (bowUpgradePopup != null)
            if (bowUpgradePopup.activeSelf) bowUpgradePopup.SetActive(false);
        if (touchBlockObj != null)
            if (touchBlockObj.activeSelf) touchBlockObj.SetActive(false);
        if (loadingObj != null) loadingObj.SetActive(false);
        if (gameOverObj != null) gameOverObj.SetActive(false);
        if (pauseObj != null) pauseObj.SetActive(false);
        if (scoreScene != null) scoreScene.SetActive(false);
        if (notEnoughArrow != null) notEnoughArrow.SetActive(false);
        if (attackModeOffButton != null) attackModeOffButton.SetActive(true);
        if (attackModeOnButton != null) attackModeOnButton.SetActive(false);
        // Runs after the two lines above and reverses them, so after Awake the on button is
        // visible and the off button is hidden.
        SwitchAttackArrowOff();
        if (popupClear != null) popupClear.SetActive(false);
        if (popupFailed != null) popupFailed.SetActive(false);

        string key = "how2playCount";
        // Defaults to 3, so the tutorial shows on the first three Awakes; each showing decrements
        // and saves the count (3→2→1→0), and from then on it stays hidden.
        int count = ObscuredPrefs.GetInt(key, 3);
        if (count > 0)
        {
            ObscuredPrefs.SetInt(key, --count);
            ObscuredPrefs.Save();
            if (how2playObj != null) how2playObj.SetActive(true);
        }
        else
        {
            if (how2playObj != null)  how2playObj.SetActive(false);
        }

        PlayerInfo.Instance.LateCountDown();
    }

    /// <summary>
    /// Shows the overlay that blocks touches while a sequence runs; calling it again while it is
    /// already active does nothing.
    /// </summary>
    public void TouchBlockOn()
    {
        if (touchBlockObj != null)
        {
            if (!touchBlockObj.activeSelf)
                touchBlockObj.SetActive(true);
        }
    }

    public void TouchBlockOff()
    {
        if (touchBlockObj != null)
        {
            if (touchBlockObj.activeSelf)
                touchBlockObj.SetActive(false);
        }
    }

    public void LoadingScreenOn()
    {
        if (loadingObj != null)
        {
            if (!loadingObj.activeSelf)
                loadingObj.SetActive(true);
        }
    }

    public void LoadingScreenOff()
    {
        if (loadingObj != null)
        {
            if (loadingObj.activeSelf)
                loadingObj.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the warning for one second. While it is visible, a repeat call returns early, so only
    /// one hide coroutine runs at a time.
    /// </summary>
    public void NotEnoughArrow()
    {
        if (notEnoughArrow != null)
        {
            if (notEnoughArrow.activeSelf)
                return;
            else
                notEnoughArrow.SetActive(true);
        }
        StartCoroutine("NotEnoughArrowCoroutine");
    }

    IEnumerator NotEnoughArrowCoroutine()
    {
        // Real time is used so the warning still hides while the game is frozen at timeScale 0.
        yield return new WaitForSecondsRealtime(1.0f);
        if (notEnoughArrow != null)
        {
            notEnoughArrow.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the in-game HUD for the pause panel and plays one of two click sounds at random
    /// (Random.Range with int bounds excludes 2).
    /// </summary>
    public void GamePauseOn()
    {
        if (pauseObj != null)
        {
            pauseObj.SetActive(true);
        }
        if (inGameObj != null)
        {
            inGameObj.SetActive(false);
        }
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }
    }

    public void GamePauseOff()
    {
        if (pauseObj != null)
        {
            pauseObj.SetActive(false);
        }
        if (inGameObj != null)
        {
            inGameObj.SetActive(true);
        }
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }
    }

    /// <summary>
    /// Blocks touches, then runs the end sequence for the current mode: stage mode is checked
    /// first, then genocide, then infinity.
    /// </summary>
    public void GameOver()
    {
        TouchBlockOn();
        if (Character.Instance.isStageMode)
        {
            StartCoroutine(GameOverStage());
        }
        else if (Character.Instance.isGenocideMode)
        {
            StartCoroutine(GameOverGenocideCoroutine());
        }
        else
        {
            StartCoroutine(GameOverCoroutine());
        }
    }

    IEnumerator GameOverStage()
    {
        // The 1.6 s real-time delay lets the death play out; if the stage was cleared in that
        // window, the failed popup is skipped.
        yield return new WaitForSecondsRealtime(1.6f);
        if (StageGameManager.Instance.stageClear)
        {
            yield break;
        }
        ADSManager.Instance.ShowInterstitial();
        OnPopupFailed();
        TouchBlockOff();
    }

    /// <summary>
    /// The first game over of a run offers a continue; the second goes straight to the score screen
    /// via GameManager.GameScoreOn.
    /// </summary>
    IEnumerator GameOverCoroutine()
    {
        yield return new WaitForSecondsRealtime(1.6f);
        TouchBlockOff();
        // Freezes gameplay while the continue panel or the score screen is up; GameOverClose
        // restores 1.0.
        Time.timeScale = 0.0f;
        if (!GameManager.Instance.isOnemore)
        {
            // Marks the continue as used, so the next game over takes the else branch.
            GameManager.Instance.isOnemore = true;
            if (gameOverObj != null)
            {
                gameOverObj.SetActive(true);
            }
            // Shows the image version of the yes button when RemoveADS is false and the text
            // version when it is true.
            if ((bool)PlayerInfo.Instance.RemoveADS == false)
            {
                if (oneMoreYesText != null)
                {
                    oneMoreYesText.SetActive(false);
                }
                if (oneMoreYesImg != null)
                {
                    oneMoreYesImg.SetActive(true);
                }
            }
            else
            {
                if (oneMoreYesText != null)
                {
                    oneMoreYesText.SetActive(true);
                }
                if (oneMoreYesImg != null)
                {
                    oneMoreYesImg.SetActive(false);
                }
            }
        }
        else
        {
            GameManager.Instance.GameScoreOn();
        }
        AudioManager.PlaySFX("gameOver");
    }

    IEnumerator GameOverGenocideCoroutine()
    {
        // Runs the 1.6 s delay in half-speed slow motion. WaitForSecondsRealtime is not affected
        // by the scale, so the wait is still 1.6 s.
        Time.timeScale = 0.5f;
        yield return new WaitForSecondsRealtime(1.6f);
        TouchBlockOff();
        Time.timeScale = 0.0f;
        if (!GameManager.Instance.isOnemore)
        {
            GameManager.Instance.isOnemore = true;
            if (gameOverObj != null)
            {
                gameOverObj.SetActive(true);
            }
            if ((bool)PlayerInfo.Instance.RemoveADS == false)
            {
                if (oneMoreYesText != null)
                {
                    oneMoreYesText.SetActive(false);
                }
                if (oneMoreYesImg != null)
                {
                    oneMoreYesImg.SetActive(true);
                }
            }
            else
            {
                if (oneMoreYesText != null)
                {
                    oneMoreYesText.SetActive(true);
                }
                if (oneMoreYesImg != null)
                {
                    oneMoreYesImg.SetActive(false);
                }
            }
        }
        else
        {
            GameManager.Instance.GameScoreOn();
        }
        AudioManager.PlaySFX("gameOver");
    }

    /// <summary>
    /// Unfreezes time and hides the continue panel; the panel is not hidden by the game-over
    /// coroutines themselves.
    /// </summary>
    public void GameOverClose()
    {
        Time.timeScale = 1.0f;
        if (gameOverObj != null)
        {
            gameOverObj.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the HUD, resets the three score texts to zero, reports the run's score to the infinity
    /// leaderboard, and starts the count-up animation with touches blocked.
    /// </summary>
    public void GameScoreSceneOn()
    {
        if (inGameObj != null)
        {
            if (inGameObj.activeSelf)
                inGameObj.SetActive(false);
        }
        if (scoreScene != null)
        {
            scoreScene.SetActive(true);
        }
        // Texts start at zero; the coroutine counts up the best and the run's score, then shows
        // the total.
        if (totalScoreText != null)
        {
            totalScoreText.text = string.Format("总计{0:F1}M", 0);
        }
        if (bestScoreText != null)
        {
            bestScoreText.text = string.Format("{0:F1}M", 0);
        }
        if (scoreText != null)
        {
            scoreText.text = string.Format("{0:F1}M", 0);
        }
        TouchBlockOn();
        SocialPlatformManager.Instance.LeaderBoardReportInfinity((float)PlayerInfo.Instance.Score, 1);
        StartCoroutine(ScoreInfinitySceneCoroutine());
    }

    /// <summary>
    /// Waits for the score panel animation, then counts the best score and the run's score up one
    /// after the other, then shows the total.
    /// </summary>
    IEnumerator ScoreInfinitySceneCoroutine()
    {
        // Skips one frame so the animator has entered its state before normalizedTime is read.
        yield return null;
        if (infinityAnim != null)
        {
            for (; ; )
            {
                AnimatorStateInfo info = infinityAnim.GetCurrentAnimatorStateInfo(0);
                // normalizedTime reaches 1.0 when one pass of layer 0's current state has played.
                if (info.normalizedTime >= 1.0f)
                {
                    break;
                }
                yield return null;
            }
        }

        yield return new WaitForSecondsRealtime(0.2f);
        float intervalTime = 0.6f;
        float totalTime = 0.0f;
        float increaseScore = 0.0f;
        float targetScore = (float)PlayerInfo.Instance.HighScore;
        for (; ; )
        {
            // Unscaled time keeps the count-up running even when timeScale is 0.
            totalTime += Time.unscaledDeltaTime;
            float ratio = Mathf.Clamp01(totalTime / intervalTime);
            // The value moves linearly from 0 to the target over 0.6 s; with HighScore 120, after
            // 0.3 s the ratio is 0.5 and the text shows 60.0M.
            increaseScore = Mathf.Lerp(0.0f, targetScore, ratio);
            if (bestScoreText != null)
            {
                bestScoreText.text = string.Format("{0:F1}M", increaseScore);
            }
            // The final frame shows the exact target, because the ratio is clamped to 1 before it
            // is tested.
            if (ratio >= 1.0f) break;
            yield return null;
        }
        totalTime = 0.0f;
        increaseScore = 0.0f;
        targetScore = (float)PlayerInfo.Instance.Score;
        for (; ; )
        {
            totalTime += Time.unscaledDeltaTime;
            float ratio = Mathf.Clamp01(totalTime / intervalTime);
            increaseScore = Mathf.Lerp(0.0f, targetScore, ratio);
            if (scoreText != null)
            {
                scoreText.text = string.Format("{0:F1}M", increaseScore);
            }
            if (ratio >= 1.0f) break;
            yield return null;
        }
        if (totalScoreText != null)
        {
            totalScoreText.text = string.Format("总计{0:F1}M", (float)PlayerInfo.Instance.TotalScore);
        }
        // The interstitial is requested only after both counts finish, and then input is released.
        ADSManager.Instance.ShowInterstitial();
        TouchBlockOff();
    }

    /// <summary>
    /// Genocide version of the score screen: reports the kill score to its leaderboard, then counts
    /// the kill figures up.
    /// </summary>
    public void GameScoreGenocideSceneOn()
    {
        if (inGameObj != null)
        {
            if (inGameObj.activeSelf)
                inGameObj.SetActive(false);
        }
        if (scoreScene != null)
        {
            scoreScene.SetActive(true);
        }
        if (bestScoreText != null)
        {
            bestScoreText.text = string.Format("{0}Kill", 0);
        }
        if (scoreText != null)
        {
            scoreText.text = string.Format("{0}Kill", 0);
        }
        TouchBlockOn();
        SocialPlatformManager.Instance.LeaderBoardReportGenocide((int)PlayerInfo.Instance.KillScore);
        StartCoroutine(ScoreInfinityGenocideSceneCoroutine());
    }

    IEnumerator ScoreInfinityGenocideSceneCoroutine()
    {
        yield return null;
        if (infinityAnim != null)
        {
            for (; ; )
            {
                AnimatorStateInfo info = infinityAnim.GetCurrentAnimatorStateInfo(0);
                if (info.normalizedTime >= 1.0f)
                {
                    break;
                }
                yield return null;
            }
        }

        yield return new WaitForSecondsRealtime(0.2f);
        // Each kill counter takes 0.5 s, a little faster than the 0.6 s used for distance scores.
        float intervalTime = 0.5f;
        float totalTime = 0.0f;
        float increaseScore = 0.0f;
        // Kill counts are whole numbers; they are converted to float for Lerp and shown with F0,
        // so fractions are rounded off during the count.
        float targetScore = (int)PlayerInfo.Instance.HighKillScore;
        for (; ; )
        {
            totalTime += Time.unscaledDeltaTime;
            float ratio = Mathf.Clamp01(totalTime / intervalTime);
            increaseScore = Mathf.Lerp(0.0f, targetScore, ratio);
            if (bestScoreText != null)
            {
                bestScoreText.text = string.Format("{0:F0}杀", increaseScore);
            }
            if (ratio >= 1.0f) break;
            yield return null;
        }
        totalTime = 0.0f;
        increaseScore = 0.0f;
        targetScore = (int)PlayerInfo.Instance.KillScore;
        for (; ; )
        {
            totalTime += Time.unscaledDeltaTime;
            float ratio = Mathf.Clamp01(totalTime / intervalTime);
            increaseScore = Mathf.Lerp(0.0f, targetScore, ratio);
            if (scoreText != null)
            {
                scoreText.text = string.Format("{0:F0}杀", increaseScore);
            }
            if (ratio >= 1.0f) break;
            yield return null;
        }
        ADSManager.Instance.ShowInterstitial();
        TouchBlockOff();
    }

    /// <summary>
    /// Shows the off button and hides the on button; SwitchAttackArrowOff does the reverse.
    /// </summary>
    public void SwitchAttackArrowOn()
    {
        if (attackModeOffButton != null)
        {
            attackModeOffButton.SetActive(true);
        }
        if (attackModeOnButton != null)
        {
            attackModeOnButton.SetActive(false);
        }
    }

    public void SwitchAttackArrowOff()
    {
        if (attackModeOffButton != null)
        {
            attackModeOffButton.SetActive(false);
        }
        if (attackModeOnButton != null)
        {
            attackModeOnButton.SetActive(true);
        }
    }

    public void CallTripleSelecter()
    {
        ++tripleSelecterCallCount;
        // Every third call freezes the game and shows the selecter. The counter resets only when
        // tripleSelecter is assigned.
        if (tripleSelecterCallCount >= 3)
        {
            Time.timeScale = 0.0f;
            if (tripleSelecter != null)
            {
                tripleSelecter.gameObject.SetActive(true);
                tripleSelecterCallCount = 0;
            }
        }
    }

    /// <summary>
    /// Spawns a damage number under damageTextGroup, resetting its local transform so it starts at
    /// the group's origin, then gives the DamageText the scene camera, the amount and the position
    /// pos.
    /// </summary>
    public void AddDamageText(int damage, Vector3 pos)
    {
        GameObject obj = Instantiate(damageTextSrcObj, damageTextGroup) as GameObject;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        DamageText dt = obj.GetComponent<DamageText>();
        dt.mainCamera = mainCamera;
        dt.SetText(damage);
        dt.SetPosition(pos);
    }

    /// <summary>
    /// Records the clear under a key made of bow type, "stage" and stage number (for example
    /// "poison" and 7 give "poisonstage7"), then starts the clear sequence. It runs only while the
    /// clear popup is still hidden.
    /// </summary>
    public void OnPopupClear()
    {
        if (popupClear != null && !popupClear.activeSelf)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(PlayerInfo.Instance.SelectedAttackBowType);
            sb.Append("stage");
            sb.Append(PlayerInfo.Instance.StageNumber);
            ObscuredPrefs.SetBool(sb.ToString(), true);
            ObscuredPrefs.Save();
            StartCoroutine(OnPopupClearCoroutine());
        }
    }

    /// <summary>
    /// Hooked to the upgrade popup's confirm button; releases the wait in OnPopupClearCoroutine.
    /// </summary>
    public void BowUpgradeConfirm()
    {
        bowUpgradeConfirm = true;
    }

    /// <summary>
    /// Works out and saves the star rating, shows the bow-upgrade reward on milestone stages, then
    /// shows the clear popup and its stars. Touches stay blocked except while the player must
    /// confirm the upgrade.
    /// </summary>
    IEnumerator OnPopupClearCoroutine()
    {
        TouchBlockOn();
        bool isShowGetNew = false;
        // The milestone checks use StageGameManager's stage number, while the prefs keys use
        // PlayerInfo.StageNumber.
        int stageNum = StageGameManager.Instance.stageNum;
        StringBuilder sb = new StringBuilder();
        sb.Append(PlayerInfo.Instance.SelectedAttackBowType);
        sb.Append("stage");
        sb.Append(PlayerInfo.Instance.StageNumber);
        StringBuilder sbStar = new StringBuilder();
        sbStar.Append(PlayerInfo.Instance.SelectedAttackBowType);
        sbStar.Append("Star");
        sbStar.Append(PlayerInfo.Instance.StageNumber);
        int starCount = ObscuredPrefs.GetInt(sbStar.ToString(), 0);
        int newStarCount = 0;
        // Arrows used = maximum minus remaining. With twoStarCount 5 and oneStarCount 8, using 4
        // gives three stars, 6 gives two and 9 gives one.
        int useArrowCount = Character.Instance.leftArrowMaxCount
            - Character.Instance.leftArrowCount;
        if (useArrowCount < twoStarCount)
            newStarCount = 3;
        else if (useArrowCount >= twoStarCount
            && useArrowCount < oneStarCount)
            newStarCount = 2;
        else if (useArrowCount >= oneStarCount)
            newStarCount = 1;
        bool newStar = false;
        // The saved rating only ever goes up: a worse result writes the old count back, and
        // newStar stays false.
        if (newStarCount > starCount)
        {
            newStar = true;
            ObscuredPrefs.SetInt(sbStar.ToString(), newStarCount);
        }
        else
        {
            ObscuredPrefs.SetInt(sbStar.ToString(), starCount);
        }
        ObscuredPrefs.Save();

        // Milestone stages are 5, 10 and 15. Stage 20 is left out.
        if (stageNum % 5 == 0 && stageNum != 20)
        {
            string bowType = PlayerInfo.Instance.SelectedAttackBowType;
            // The reward shows only if the stored level for this bow type is below the level this
            // milestone grants: stage 5 grants level 2, 10 grants 3, 15 grants 4.
            if (ObscuredPrefs.GetInt(bowType, 0) < (stageNum / 5 + 1))
            {
                isShowGetNew = true;
                // The 2.5 s real-time wait also stands in for the plain wait further down, which
                // isShowGetNew then skips.
                yield return new WaitForSecondsRealtime(2.5f);
                if (bowUpgradePopup != null)
                {
                    if (!bowUpgradePopup.activeSelf)
                        bowUpgradePopup.SetActive(true);
                }
                AudioManager.PlaySFX("tada");
                int UILayer = LayerMask.NameToLayer("UI");
                List<BowInfo> bowLists;
                // Picks the upgrade table for the bow type; any unrecognized type falls back to
                // the stronger list.
                switch (bowType)
                {
                    case "explosion": bowLists = DataManager.Instance.Bow_ExplosionList; break;
                    case "multiple": bowLists = DataManager.Instance.Bow_MultipleList; break;
                    case "poison": bowLists = DataManager.Instance.Bow_PoisonList; break;
                    case "lightning": bowLists = DataManager.Instance.Bow_LightningList; break;
                    case "stronger": bowLists = DataManager.Instance.Bow_StrongerList; break;
                    case "freeze": bowLists = DataManager.Instance.Bow_FreezeList; break;
                    default: bowLists = DataManager.Instance.Bow_StrongerList; break;
                }
                int bowLevel = stageNum / 5 + 1;
                // The list is zero-based, so stage 10 gives bowLevel 3 and reads bowLists[2].
                BowInfo bow = bowLists[bowLevel - 1];
                GameObject srcObj = Resources.Load<GameObject>("Bow/"+bow.resourceName);
                GameObject arrowSrcObj = Resources.Load<GameObject>("Arrow/"+bow.resourceName);
                if (arrowSrcObj)
                {
                    GameObject spawnArrow = Instantiate(arrowSrcObj, arrowModelTrans) as GameObject;
                    // The root and the first SpriteRenderer/ParticleSystem child are moved to the
                    // UI layer so the popup camera draws the preview models.
                    spawnArrow.layer = UILayer;
                    Transform bowTrans = spawnArrow.transform;
                    bowTrans.localPosition = Vector3.zero;
                    bowTrans.localRotation = Quaternion.identity;
                    bowTrans.localScale = Vector3.one;
                    SpriteRenderer sr = spawnArrow.GetComponentInChildren<SpriteRenderer>();
                    if(sr != null)
                    {
                        sr.gameObject.layer = UILayer;
                    }
                }
                if (srcObj)
                {
                    GameObject spawnBow = Instantiate(srcObj, bowModelTrans) as GameObject;
                    spawnBow.layer = UILayer;
                    Transform bowTrans = spawnBow.transform;
                    bowTrans.localPosition = Vector3.zero;
                    bowTrans.localRotation = Quaternion.identity;
                    bowTrans.localScale = Vector3.one;
                    SpriteRenderer sr = spawnBow.GetComponentInChildren<SpriteRenderer>();
                    if (sr != null)
                    {
                        sr.gameObject.layer = UILayer;
                    }
                    ParticleSystem ps = spawnBow.GetComponentInChildren<ParticleSystem>();
                    if (ps != null)
                    {
                        ps.gameObject.layer = UILayer;
                    }
                    if (bowUpgradeInfoLv != null)
                    {
                        bowUpgradeInfoLv.text = "Lv." + bowLevel.ToString();
                    }
                }
                if (stageNum % 5 == 0)
                {
                    int level = stageNum / 5;
                    if (stageNum != 20)
                    {
                        // level + 1 equals bowLevel, so the level saved for the bow matches the
                        // one shown in the popup.
                        PlayerInfo.Instance.SelectedBowLevelUp(level + 1);
                    }
                }

                yield return null;
                // bowUpgradeAnim is read without a null check, unlike the other animators here.
                for (; ; )
                {
                    AnimatorStateInfo info = bowUpgradeAnim.GetCurrentAnimatorStateInfo(0);
                    if (info.normalizedTime >= 1.0f)
                    {
                        break;
                    }
                    yield return null;
                }
                // Input is released only while waiting for the confirm press, then blocked again
                // for the rest of the sequence.
                TouchBlockOff();
                yield return new WaitUntil(() => { bool a = true; return bowUpgradeConfirm == a; });
                TouchBlockOn();
            }
        }
        if (bowUpgradePopup != null)
        {
            if (bowUpgradePopup.activeSelf)
                bowUpgradePopup.SetActive(false);
        }
        if (!isShowGetNew)
            yield return new WaitForSecondsRealtime(2.5f);
        AudioManager.PlaySFX("gameClear");
        // The clear popup appears with gameplay frozen.
        Time.timeScale = 0.0f;
        popupClear.SetActive(true);
        // On stage 20 the next button is greyed to 0.33 grey and its Button component disabled,
        // since StageModeNext does not go past 20.
        if (StageGameManager.Instance.stageNum == 20)
        {
            if (clearNextButton != null)
            {
                clearNextButton.targetGraphic.color = new Color(0.33f, 0.33f, 0.33f);
                clearNextButton.enabled = false;
            }
        }
        // 별 달기
        if (popStar != null)
            if (!newStar) popStar.ShowStarNonAnim(starCount);
        // Waits for the popup's entry animation to finish, so the new stars animate after it
        // rather than during it.
        if (clearPopupAnim != null)
        {
            yield return null;
            for (; ; )
            {
                AnimatorStateInfo info = clearPopupAnim.GetCurrentAnimatorStateInfo(0);
                if (info.normalizedTime >= 1.0f)
                {
                    break;
                }
                yield return null;
            }
        }
        // 별 애니메이션
        if (popStar != null)
            if (newStar) popStar.ShowStar(newStarCount);

        // Holds input until the star display reports it is finished, then requests an interstitial
        // and releases touches.
        yield return new WaitUntil(() => { bool a = true; return popStar.isOver == a; });
        ADSManager.Instance.ShowInterstitial();
        TouchBlockOff();
    }

    /// <summary>
    /// Shows the failed popup with the best stars saved for this stage, unless the clear popup is
    /// already up. It runs once, while the failed popup is hidden.
    /// </summary>
    public void OnPopupFailed()
    {
        if (popupClear != null)
            if (popupClear.activeSelf) return;

        if (popupFailed != null && !popupFailed.activeSelf)
        {
            Time.timeScale = 0.0f;
            AudioManager.PlaySFX("gameOver");
            popupFailed.SetActive(true);
            int starCount;
            StringBuilder sb = new StringBuilder();
            sb.Append(PlayerInfo.Instance.SelectedAttackBowType);
            sb.Append("Star");
            sb.Append(PlayerInfo.Instance.StageNumber);
            starCount = ObscuredPrefs.GetInt(sb.ToString(), 0);
            popStarFail.ShowStarNonAnim(starCount);
            // Next is enabled only if the stage has been cleared before (at least one saved star)
            // and it is not stage 20. With zero stars it is disabled and greyed.
            if (starCount != 0)
            {
                if(StageGameManager.Instance.stageNum != 20 && failedNextButton != null)
                {
                    failedNextButton.enabled = true;
                    failedNextButton.targetGraphic.color = Color.white;
                }
            }
            else
            {
                if (failedNextButton != null)
                {
                    failedNextButton.enabled = false;
                    failedNextButton.targetGraphic.color = new Color(0.33f, 0.33f, 0.33f);
                }
            }
        }
    }

    /// <summary>
    /// Reloads the stage scene through GameManager after a random click sound; StageModeNext also
    /// ends by calling this.
    /// </summary>
    public void StageModeRetry()
    {
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }
        GameManager.Instance.SceneStageReload();
    }

    public void InfinityModeRetry()
    {
        GameManager.Instance.SceneInfinityReload();
        
    }

    public void GenocideModeRetry()
    {
        GameManager.Instance.SceneGenocideReload();
    }

    /// <summary>
    /// Advances the stored stage number, capped at 20 (19 becomes 20, while 20 stays 20 and the
    /// same stage reloads), then reloads the stage scene.
    /// </summary>
    public void StageModeNext()
    {
        int stageNum = (int)PlayerInfo.Instance.StageNumber;
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }
        if (stageNum <= 19)
        {
            int nextStage = stageNum + 1;
            PlayerInfo.Instance.StageNumber = nextStage;
        }
        StageModeRetry();
        
    }

    /// <summary>
    /// Refreshes the stage label each time the manager is enabled, only in stage mode.
    /// </summary>
    void OnEnable()
    {
        if (Character.Instance.isStageMode)
        {
            if (stageText != null)
                stageText.text = "STAGE " + PlayerInfo.Instance.StageNumber.ToString();
        }
    }

    public void BGMOff()
    {
        AudioManager.Instance.BGMStop();
    }

    public void BGMOn()
    {
        AudioManager.Instance.BGMStart();
    }

    public void SFXOff()
    {
        AudioManager.Instance.SFXStop();
    }

    /// <summary>
    /// Turns effects back on before the click sound plays, so that click can be heard.
    /// </summary>
    public void SFXOn()
    {
        AudioManager.Instance.SFXStart();
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }
    }

    public void ClickSound()
    {
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }
    }

    public void ShowLeaderBoard()
    {
        SocialPlatformManager.Instance.ShowLeaderBoard();
    }

    public void ShowAchievement()
    {
        SocialPlatformManager.Instance.ShowAchivements();
    }

}
