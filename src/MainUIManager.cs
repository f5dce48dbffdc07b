/*
 * Drives the main menu. It resets popups and input blockers when the object wakes, lets the player
 * pick a bow type to preview, opens and closes the bow popup around the stage panel, and loads the
 * training, infinity or genocide scene. Button handlers start coroutines that play an Animator
 * state and wait until its normalizedTime reaches 1. They then lift the onlyTouchBlock overlay and
 * place guideHand, so input is blocked for the length of each transition. The ObscuredPrefs int
 * how2playCount, read as 3 when absent, decides after these transitions whether guideHand is
 * shown. A per-frame Start coroutine toggles the quit popup on Escape.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MainUIManager : MonoBehaviour
{
    public GameObject restoreObj;
    public Animator restoreAnim;
    /// <summary>
    /// Input blocker held only while a menu animation runs: OnlyTouchBlockOn raises it, and the
    /// transition coroutines lower it once their Animator state has played through.
    /// </summary>
    public GameObject onlyTouchBlock;
    /// <summary>
    /// Second blocker, raised before a scene load or a purchase; the Start*Coroutine methods enable
    /// it and leave it on while the next scene loads.
    /// </summary>
    public GameObject touchBlock;
    public GameObject mainSceneObj;
    public GameObject bowUpgrade;
    public GameObject selectedBowPopup;
    public GameObject backGroundGroup;
    public GameObject selectMessage;
    public Animator mainAnim;
    /// <summary>
    /// Rotator that LoadBowInfoCoroutine resets and then waits on through isResetSuccese, and that
    /// LoadBowInfoOff restarts.
    /// </summary>
    public RotateLocalZ mainRotateZ;

    [Header("BowInfoPopup")]
    public Text bowInfoLevelText;
    public Text bowInfoTypeText;
    public Text bowInfoCommentText;
    public Text bowInfoDamageText;
    public Animator bowPopupAnim;
    public Animator shadowAnim;
    public GameObject ultimatePeicePopup;
    public GameObject dustParticle;
    /// <summary>
    /// Places guideHand is moved to: mainTarget while no bow is selected, selectTarget while the
    /// bow popup is shown, and stageTargetTrans once the stage panel is open.
    /// </summary>
    public Transform mainTarget;
    public Transform selectTarget;
    public Transform stageTargetTrans;
    public GameObject guideHand;
    /// <summary>
    /// Static, so it keeps its value across scene loads: it is false only for the first OnEnable in
    /// the process, which makes the first menu visit skip the late popup check.
    /// </summary>
    static bool isFirst;

    /// <summary>
    /// Bow and arrow models currently shown in the preview; LoadBowInfo destroys them before
    /// spawning the next pair.
    /// </summary>
    private GameObject spawnBow;
    private GameObject spawnArrow;
    /// <summary>
    /// Layer index of "UI", looked up once in Awake and assigned to each spawned model and its
    /// first sprite and particle children.
    /// </summary>
    private int UILayer;

    public Transform bowModelTrans;
    public Transform arrowModelTrans;

    public GameObject noADS;
    public GameObject latePopup;
    public GameObject quitPopup;


    [Header("InfinityModePopup")]
    public GameObject infinitySelectPopup;

    /// <summary>
    /// The first MainUIManager to wake becomes the instance and later ones leave it untouched; the
    /// empty setter means assigning Instance changes nothing.
    /// </summary>
    static MainUIManager sInstance = null;
    public static MainUIManager Instance
    {
        get
        {
            return sInstance;
        }
        private set
        {

        }
    }

    /// <summary>
    /// Puts each assigned panel, popup and blocker into its closed state, so the menu starts with
    /// only the main screen open.
    /// </summary>
    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
        }

        AudioManager.PlayBGM("Cave");

        if (restoreObj != null)
        {
            restoreObj.SetActive(false);
        }

        if (infinitySelectPopup != null)
        {
            infinitySelectPopup.SetActive(false);
        }

        if (restoreAnim != null)
        {
            // Normalized time 1 jumps straight to the last frame of the restore clip, so it rests
            // on its end pose until RestoreAnim replays it from 0.
            restoreAnim.Play("restore", 0, 1);
        }

        if (quitPopup != null)
        {
            if (quitPopup.activeSelf)
            {
                quitPopup.SetActive(false);
            }
        }

        if (touchBlock != null)
        {
            touchBlock.SetActive(false);
        }

        if (bowUpgrade != null)
        {
            bowUpgrade.SetActive(false);
        }

        if (onlyTouchBlock != null)
        {
            onlyTouchBlock.SetActive(false);
        }

        if (selectedBowPopup != null)
        {
            if (selectedBowPopup.activeSelf)
            {
                selectedBowPopup.SetActive(false);
            }
        }

        if (ultimatePeicePopup != null)
        {
            if (ultimatePeicePopup.activeSelf)
            {
                ultimatePeicePopup.SetActive(false);
            }
        }

        UILayer = LayerMask.NameToLayer("UI");

        // Restores normal time speed, so scaled-time animations and the Animator waits below
        // advance in the menu.
        Time.timeScale = 1.0f;

        if (PlayerInfo.Instance.RemoveADS)
        {
            InActiveNoADSButton();
        }

        string how2playCountSTR = "how2playCount";
        // A missing key reads as 3, so a fresh install shows the guide hand; only a stored value
        // of 0 or less hides it. The same read and branch recur after each transition below.
        int how2playCount = ObscuredPrefs.GetInt(how2playCountSTR, 3);
        if (how2playCount > 0)
        {
            if (guideHand != null)
            {
                guideHand.transform.position = mainTarget.position;
                guideHand.SetActive(true);
            }
        }
        else
        {
            if (guideHand != null)
            {
                guideHand.SetActive(false);
            }
        }



    }

    /// <summary>
    /// Hides the line banner. On every enable after the first in this process, it shows the late
    /// popup and calls LateShow when LateWatched is false and lateCount is 0 or below. It hides the
    /// popup when LateWatched is true.
    /// </summary>
    void OnEnable()
    {
        ADSManager.Instance.LineBannerOff();
        if (isFirst)
        {
            if (!PlayerInfo.Instance.LateWatched)
            {
                if (PlayerInfo.Instance.lateCount <= 0)
                {
                    if (latePopup != null)
                    {
                        latePopup.SetActive(true);
                        PlayerInfo.Instance.LateShow();
                    }
                }
            }
            else
            {
                if (latePopup != null)
                {
                    latePopup.SetActive(false);
                }
            }
        }
        isFirst = true;
    }

    /// <summary>
    /// Both pairs of block toggles check activeSelf first, so repeated calls, or calls in either
    /// order, leave the blocker in the requested state.
    /// </summary>
    public void OnlyTouchBlockOn()
    {
        if (onlyTouchBlock != null)
        {
            if (!onlyTouchBlock.activeSelf)
            {
                onlyTouchBlock.SetActive(true);
            }
        }
    }

    public void OnlyTouchBlockOff()
    {
        if (onlyTouchBlock != null)
        {
            if (onlyTouchBlock.activeSelf)
            {
                onlyTouchBlock.SetActive(false);
            }
        }
    }

    public void LoadBlockOn()
    {
        if (touchBlock != null)
        {
            if (!touchBlock.activeSelf)
            {
                touchBlock.SetActive(true);
            }
        }
    }

    public void LoadBlockOff()
    {
        if (touchBlock != null)
        {
            if (touchBlock.activeSelf)
            {
                touchBlock.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unlike the other two StartGame handlers, the training handler plays no click here; its
    /// coroutine plays it.
    /// </summary>
    public void StartGameTraining()
    {
        StartCoroutine(StartGameTrainingCoroutine());
    }

    public void StartGameInfinity()
    {
        // Random.Range with int arguments excludes the upper bound, so this picks 0 or 1 with
        // equal odds; the same two-way click choice recurs in most handlers.
        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }
        StartCoroutine(StartGameInfinityCoroutine());
    }

    public void StartGameGenocide()
    {

        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }

        StartCoroutine(StartGameGenocideCoroutine());
    }

    /// <summary>
    /// Raises touchBlock, resets the time scale and plays a click, then waits one frame so these
    /// take effect before SceneManager.LoadScene replaces the menu with the scene at build index 2.
    /// </summary>
    IEnumerator StartGameTrainingCoroutine()
    {
        if (touchBlock != null)
        {
            touchBlock.SetActive(true);
        }

        if (Time.timeScale != 1.0f)
        {
            Time.timeScale = 1.0f;
        }

        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }

        yield return null;

        SceneManager.LoadScene(2);
    }

    /// <summary>
    /// Same sequence as the training coroutine, but it loads build index 1.
    /// </summary>
    IEnumerator StartGameInfinityCoroutine()
    {
        if (touchBlock != null)
        {
            touchBlock.SetActive(true);
        }

        if (Time.timeScale != 1.0f)
        {
            Time.timeScale = 1.0f;
        }
        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }

        yield return null;

        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Same sequence as the training coroutine, but it loads build index 3.
    /// </summary>
    IEnumerator StartGameGenocideCoroutine()
    {
        if (touchBlock != null)
        {
            touchBlock.SetActive(true);
        }

        if (Time.timeScale != 1.0f)
        {
            Time.timeScale = 1.0f;
        }

        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }

        yield return null;

        SceneManager.LoadScene(3);
    }


    /// <summary>
    /// Swaps the main screen for the bow upgrade panel; UpgradeSceneOff reverses it, and neither
    /// touches the preview models or the popups.
    /// </summary>
    public void UpgradeSceneOn()
    {
        if (mainSceneObj != null)
        {
            mainSceneObj.SetActive(false);
        }

        if (bowUpgrade != null)
        {
            bowUpgrade.SetActive(true);
        }
    }

    public void UpgradeSceneOff()
    {
        if (mainSceneObj != null)
        {
            mainSceneObj.SetActive(true);
        }

        if (bowUpgrade != null)
        {
            bowUpgrade.SetActive(false);
        }

    }

    /// <summary>
    /// Delegates to PlayerInfo.Reset; the menu's texts, models and popups are not refreshed by this
    /// call.
    /// </summary>
    public void DataReset()
    {
        PlayerInfo.Instance.Reset();
    }
    /// <summary>
    /// Reverses a bow selection. It closes the bow popup, shows the select prompt, restarts the
    /// rotator and plays the unselect rune and shadow-on states. It then blocks input until the
    /// coroutine sees the unselect state finish. The spawned bow and arrow models are left in
    /// place.
    /// </summary>
    public void LoadBowInfoOff()
    {
        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }

        if (selectedBowPopup != null)
        {

            if (selectedBowPopup.activeSelf)
            {
                selectedBowPopup.SetActive(false);
            }
        }

        if (selectMessage != null)
        {
            if (!selectMessage.activeSelf)
            {
                selectMessage.SetActive(true);
            }
        }

        if (mainRotateZ != null)
        {
            mainRotateZ.ReStart();
        }

        if (mainAnim != null)
        {
            mainAnim.Play("MainRuneUnSelect");
        }

        AudioManager.PlaySFX("mainUnSelectRune");

        if (shadowAnim != null)
        {
            shadowAnim.Play("Shadowon");
        }
        OnlyTouchBlockOn();
        StartCoroutine(LoadBowInfoOffCoroutine());
    }

    IEnumerator LoadBowInfoOffCoroutine()
    {
        // Waiting one frame lets the Animator enter MainRuneUnSelect; state info read in the same
        // frame as Play still describes the previous state, which may already be past 1.
        yield return null;
        if (guideHand != null) {
            if (guideHand.activeSelf) {
                guideHand.SetActive(false);
            }
        }
        while (true)
        {
            AnimatorStateInfo stateInfo = mainAnim.GetCurrentAnimatorStateInfo(0);

            // normalizedTime counts whole plays of the state, so 1.0 means it has played once
            // through; a looping state would also pass 1 after its first loop.
            if (stateInfo.normalizedTime >= 1.0f)
            {
                OnlyTouchBlockOff();
                string how2playCountSTR = "how2playCount";
                int how2playCount = ObscuredPrefs.GetInt(how2playCountSTR, 3);

                if (how2playCount > 0)
                {
                    if (guideHand != null)
                    {
                        // Back on the main screen, the hand points at mainTarget.
                        guideHand.transform.position = mainTarget.position;
                        guideHand.SetActive(true);
                    }
                }
                else
                {
                    if (guideHand != null)
                    {
                        guideHand.SetActive(false);
                    }

                }
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Runs the select transition. It waits for the rotator to report its reset, plays
    /// MainRuneSelect and the shadow-off state, and waits for the select state to play through.
    /// Then it shows the bow popup on the last frame of BowPopupOff and lifts the input block.
    /// LoadBowInfo fills the popup's texts and models in the same frame that it starts this
    /// coroutine.
    /// </summary>
    IEnumerator LoadBowInfoCoroutine()
    {
        if (mainRotateZ != null)
        {
            mainRotateZ.Reset();
            // Polls once per frame until isResetSuccese is true; while it stays false the
            // coroutine waits here and the touch block stays on.
            yield return new WaitUntil(() => { bool b = true; return mainRotateZ.isResetSuccese == b; });
        }

        if (mainAnim != null)
        {
            mainAnim.Play("MainRuneSelect");
        }

        AudioManager.PlaySFX("mainSelectRune");


        if (shadowAnim != null)
        {
            shadowAnim.Play("Shadowoff");
        }

        // Gives the Animator one frame to enter MainRuneSelect before its normalizedTime is
        // checked.
        yield return null;

        while (true)
        {
            if (mainAnim != null)
            {


                AnimatorStateInfo stateInfo = mainAnim.GetCurrentAnimatorStateInfo(0);
                if (stateInfo.normalizedTime >= 1.0f)
                {
                    break;
                }
                yield return null;
            }
            else
            {
                // With no Animator there is nothing to wait for, so the popup opens at once.
                break;
            }
        }

        if (selectedBowPopup != null)
        {
            if (!selectedBowPopup.activeSelf)
            {
                selectedBowPopup.SetActive(true);
            }

            if (bowPopupAnim != null)
            {
                // Layer 0 at normalized time 1 shows the popup on the last frame of BowPopupOff,
                // ready for OnStageButton to play BowPopupOn.
                bowPopupAnim.Play("BowPopupOff", 0, 1.0f);
            }
        }

        string how2playCountSTR = "how2playCount";
        int how2playCount = ObscuredPrefs.GetInt(how2playCountSTR, 3);

        if (how2playCount > 0)
        {
            if (guideHand != null)
            {
                // With the popup up, the hand moves to selectTarget.
                guideHand.transform.position = selectTarget.position;
                guideHand.SetActive(true);
            }
        }
        else
        {
            if (guideHand != null)
            {
                guideHand.SetActive(false);
            }

        }

        OnlyTouchBlockOff();
    }

    /// <summary>
    /// Selects a bow type for preview. It blocks input, hides the hand, clears the previous models
    /// and refuses the ultimate type unless all six piece flags are stored true. It then starts the
    /// select transition. In the same call it spawns the new bow and arrow, fills the popup texts
    /// and passes the BowInfo to PlayerInfo.SelectAttackBow.
    /// </summary>
    public void LoadBowInfo(string bowType)
    {        
        OnlyTouchBlockOn();
        if (guideHand != null) {
            if (guideHand.activeSelf) {
                guideHand.SetActive(false);
            }
        }
        

        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }

        if (spawnBow != null)
        {
            // Destroy takes effect at the end of the frame, so old and new models briefly coexist
            // under the model transforms within this frame.
            Destroy(spawnBow);
        }
        if (spawnArrow != null)
        {
            Destroy(spawnArrow);
        }

        if (selectMessage != null) {
            if (selectMessage.activeSelf) {
                selectMessage.SetActive(false);
            }
        }

        // The ultimate bow needs every piece: each UltimatePeice* bool reads false when missing.
        // If any of the six is false, ultimatePeicePopup is shown and the method returns before
        // any model or text is loaded.
        if (bowType == "ultimate")
        {
            bool ultimatePeice = true;
            bool peiceFreeze = ObscuredPrefs.GetBool("UltimatePeicefreeze");
            bool peiceStronger = ObscuredPrefs.GetBool("UltimatePeicestronger");
            bool peiceMultiple = ObscuredPrefs.GetBool("UltimatePeicemultiple");
            bool peicePoison = ObscuredPrefs.GetBool("UltimatePeicepoison");
            bool peiceLightning = ObscuredPrefs.GetBool("UltimatePeicelightning");
            bool peiceExplosion = ObscuredPrefs.GetBool("UltimatePeiceexplosion");

            if (peiceFreeze == false)
            {
                ultimatePeice = false;
            }
            if (peiceStronger == false)
            {
                ultimatePeice = false;
            }
            if (peiceMultiple == false)
            {
                ultimatePeice = false;
            }
            if (peicePoison == false)
            {
                ultimatePeice = false;
            }
            if (peiceLightning == false)
            {
                ultimatePeice = false;
            }
            if (peiceExplosion == false)
            {
                ultimatePeice = false;
            }

            if (ultimatePeice == false)
            {
                if (ultimatePeicePopup != null)
                {
                    if (!ultimatePeicePopup.activeSelf)
                    {
                        ultimatePeicePopup.SetActive(true);
                        OnlyTouchBlockOff();
                    }
                }
                return;
            }
        }

        // The coroutine runs up to its first wait now, but it opens the popup only after the
        // select animation ends, by which time the texts below have been set.
        StartCoroutine(LoadBowInfoCoroutine());

        List<BowInfo> bowInfoList;
        // Stays empty for an unrecognised bowType, which falls back to the stronger list with a
        // blank type label.
        string bowTypeKorString = string.Empty;
        switch (bowType)
        {
            case "explosion":
                bowInfoList = DataManager.Instance.Bow_ExplosionList;
                bowTypeKorString = "火焰";
                break;
            case "multiple":
                bowInfoList = DataManager.Instance.Bow_MultipleList;
                bowTypeKorString = "烈风";
                break;
            case "poison":
                bowInfoList = DataManager.Instance.Bow_PoisonList;
                bowTypeKorString = "毒素";
                break;
            case "lightning":
                bowInfoList = DataManager.Instance.Bow_LightningList;
                bowTypeKorString = "闪电";
                break;
            case "stronger":
                bowInfoList = DataManager.Instance.Bow_StrongerList;
                bowTypeKorString = "力量";
                break;
            case "freeze":
                bowInfoList = DataManager.Instance.Bow_FreezeList;
                bowTypeKorString = "寒霜";
                break;
            case "ultimate":
                bowInfoList = DataManager.Instance.Bow_UltimateList;
                bowTypeKorString = "极限";
                break;
            default:
                bowInfoList = DataManager.Instance.Bow_StrongerList;
                break;
        }



        // level is the int stored under the bowType key, 1 when absent, and indexes the list from
        // one: a stored 3 for poison picks Bow_PoisonList[2] and shows "Lv. 3". It must lie
        // between 1 and the list count or the indexing throws. The ultimate bow always uses entry
        // 0, whatever level is stored.
        int level;
        BowInfo info;
        if (bowType == "ultimate")
        {
            level = ObscuredPrefs.GetInt(bowType, 1);
            info = bowInfoList[0];
        }
        else
        {
            level = ObscuredPrefs.GetInt(bowType, 1);
            info = bowInfoList[level - 1];
        }



        // Bow and arrow prefabs share info.resourceName and differ only by folder. A missing arrow
        // prefab only skips the arrow; a missing bow prefab also skips every text update and
        // SelectAttackBow.
        GameObject bowObj = Resources.Load<GameObject>("Bow/" + info.resourceName);
        GameObject arrowObj = Resources.Load<GameObject>("Arrow/" + info.resourceName);

        if (arrowObj)
        {
            spawnArrow = Instantiate(arrowObj, arrowModelTrans) as GameObject;
            // Only the root and the first SpriteRenderer found, which may be on the root itself,
            // get the UI layer; other children keep the prefab's layers.
            spawnArrow.layer = UILayer;
            Transform t = spawnArrow.transform;
            // Zeroes any local offset, rotation and scale the prefab carries, so the model sits
            // exactly on arrowModelTrans.
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            SpriteRenderer arrowSpriteRenderer = spawnArrow.GetComponentInChildren<SpriteRenderer>();
            if (arrowSpriteRenderer != null)
            {
                arrowSpriteRenderer.gameObject.layer = UILayer;
            }
        }

        if (bowObj)
        {
            spawnBow = Instantiate(bowObj, bowModelTrans) as GameObject;
            spawnBow.layer = UILayer;
            Transform t = spawnBow.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            SpriteRenderer bowSpriteRenderer = spawnBow.GetComponentInChildren<SpriteRenderer>();
            if (bowSpriteRenderer != null)
            {
                bowSpriteRenderer.gameObject.layer = UILayer;
            }

            ParticleSystem particle = spawnBow.GetComponentInChildren<ParticleSystem>();
            if (particle != null)
            {
                particle.gameObject.layer = UILayer;
            }

            if (bowInfoTypeText != null)
            {
                bowInfoTypeText.text = bowTypeKorString;
            }
            if (bowInfoCommentText != null)
            {
                bowInfoCommentText.text = info.comment;
            }

            // The ultimate bow shows a fixed label in place of a level.
            if (bowType == "ultimate")
            {
                if (bowInfoLevelText != null)
                {
                    bowInfoLevelText.text = "111%";
                }
            }
            else
            {
                if (bowInfoLevelText != null)
                {
                    bowInfoLevelText.text = "Lv. " + level.ToString();
                }
            }
            
            if (bowInfoDamageText != null)
            {
                bowInfoDamageText.text = "伤害" + info.damage;
            }

            // Reached only when the bow prefab loaded; otherwise this call leaves PlayerInfo's
            // selected bow unchanged.
            PlayerInfo.Instance.SelectAttackBow(info);


        }

            
        
    }


    /// <summary>
    /// Opens the stage panel from the bow popup. It moves backGroundGroup and dustParticle under
    /// selectedBowPopup so they animate with it, then plays BowPopupOn. OffStageButtonCoroutine
    /// moves both back to the popup's parent.
    /// </summary>
    public void OnStageButton()
    {
        OnlyTouchBlockOn();
        if (guideHand != null)
        {
            if (guideHand.activeSelf)
            {
                guideHand.SetActive(false);
            }
        }

        if (backGroundGroup != null)
        {
            // worldPositionStays true keeps them where they were on screen. Sibling index 1 puts
            // the background just after the popup's first child, and SetAsLastSibling puts the
            // dust after every other child, so it draws on top in UI order.
            backGroundGroup.transform.SetParent(selectedBowPopup.transform, true);
            backGroundGroup.transform.SetSiblingIndex(1);
        }

        if (dustParticle != null)
        {
            dustParticle.transform.SetParent(selectedBowPopup.transform, true);
            dustParticle.transform.SetAsLastSibling();
        }

        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }

        StartCoroutine(OnStageButtonCoroutine());
    }

    IEnumerator OnStageButtonCoroutine()
    {
        if (bowPopupAnim != null)
        {
            bowPopupAnim.Play("BowPopupOn");
        }

        AudioManager.PlaySFX("mainSelectRune");
        // One frame for BowPopupOn to become the current state before its progress is polled.
        yield return null;

        while (true)
        {
            if (bowPopupAnim != null)
            {
                AnimatorStateInfo animInfo = bowPopupAnim.GetCurrentAnimatorStateInfo(0);

                if (animInfo.normalizedTime >= 1.0f)
                {
                    OnlyTouchBlockOff();
                    string how2playCountSTR = "how2playCount";
                    int how2playCount = ObscuredPrefs.GetInt(how2playCountSTR, 3);

                    if (how2playCount > 0)
                    {
                        if (guideHand != null)
                        {
                            // With the stage panel open, the hand points at stageTargetTrans.
                            guideHand.transform.position = stageTargetTrans.position;
                            guideHand.SetActive(true);
                        }
                    }
                    else
                    {
                        if (guideHand != null)
                        {
                            guideHand.SetActive(false);
                        }

                    }
                    yield break;
                }
            }
            else
            {
                yield break;
            }
            yield return null;
        }

    }

    /// <summary>
    /// Closes the stage panel; the hand stays hidden and input stays blocked until BowPopupOff has
    /// played through.
    /// </summary>
    public void OffStageButton()
    {

        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }

        if (guideHand != null)
        {
            if (guideHand.activeSelf)
            {
                guideHand.SetActive(false);
            }
        }

        OnlyTouchBlockOn();

        StartCoroutine(OffStageButtonCoroutine());
    }

    IEnumerator OffStageButtonCoroutine()
    {
        if (bowPopupAnim != null)
        {
            bowPopupAnim.Play("BowPopupOff");
        }

        AudioManager.PlaySFX("mainSelectRune");
        yield return null;

        while (true)
        {
            if (bowPopupAnim != null)
            {
                AnimatorStateInfo animInfo = bowPopupAnim.GetCurrentAnimatorStateInfo(0);
                if (animInfo.normalizedTime >= 1.0f)
                {
                    OnlyTouchBlockOff();

                    if (backGroundGroup != null)
                    {
                        // Returns both objects under the popup's parent, at the same sibling
                        // positions used in OnStageButton and with their world placement kept.
                        backGroundGroup.transform.SetParent(selectedBowPopup.transform.parent, true);
                        backGroundGroup.transform.SetSiblingIndex(1);

                    }

                    if (dustParticle != null)
                    {
                        dustParticle.transform.SetParent(selectedBowPopup.transform.parent, true);
                        dustParticle.transform.SetAsLastSibling();
                    }

                    string how2playCountSTR = "how2playCount";
                    int how2playCount = ObscuredPrefs.GetInt(how2playCountSTR, 3);

                    if (how2playCount > 0)
                    {
                        if (guideHand != null)
                        {
                            // Back on the bow popup, so the hand returns to selectTarget.
                            guideHand.transform.position = selectTarget.position;
                            guideHand.SetActive(true);
                        }
                    }
                    else
                    {
                        if (guideHand != null)
                        {
                            guideHand.SetActive(false);
                        }

                    }
                    yield break;
                }
            }
            else
            {
                yield break;
            }
            yield return null;
        }

    }

    /// <summary>
    /// Replays the restore clip from its first frame; Awake left it resting on the last one.
    /// </summary>
    public void RestoreAnim()
    {
        if (restoreAnim != null)
        {
            restoreAnim.Play("restore", 0, 0);
        }
    }

    /// <summary>
    /// Opens the store listing through a market URI, then plays a click.
    /// </summary>
    public void OpenRate()
    {
        Application.OpenURL("market://details?id=com.example.archerygame");
        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }
    }

    /// <summary>
    /// Opens an external web page, then plays a click.
    /// </summary>
    public void OpenFacebook()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio/");
        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }
    }

    /// <summary>
    /// Called from Awake when PlayerInfo reports RemoveADS; being public, other code can call it
    /// after a purchase.
    /// </summary>
    public void InActiveNoADSButton()
    {
        if (noADS != null)
        {
            noADS.SetActive(false);
        }
    }

    /// <summary>
    /// Raises touchBlock through the singleton before the purchase starts; in this class only
    /// LoadBlockOff, or a fresh Awake, lowers it again.
    /// </summary>
    public void NoADSBuy()
    {
        Instance.LoadBlockOn();
        IapManager.Instance.BuyNoAds();

        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }
    }

    public void LateNo()
    {
        if (latePopup != null)
        {
            latePopup.SetActive(false);
        }
        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }
    }
    /// <summary>
    /// No click is played here because OpenRate plays one.
    /// </summary>
    public void LateYes()
    {
        if (latePopup != null)
        {
            latePopup.SetActive(false);
        }
        OpenRate();
    }

    public void QuitNo()
    {
        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }

        if (quitPopup != null)
        {
            quitPopup.SetActive(false);
        }
    }
    /// <summary>
    /// Application.Quit has no effect when running in the editor.
    /// </summary>
    public void QuitYes()
    {
        Application.Quit();
    }

    /// <summary>
    /// Opens the infinity mode selection popup if it is not already open; OffInfintiySelect closes
    /// it.
    /// </summary>
    public void OnInfinitySelect()
    {
        if (infinitySelectPopup != null)
        {
            if (!infinitySelectPopup.activeSelf)
            {
                infinitySelectPopup.SetActive(true);
            }
        }

        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }

    }

    public void OffInfintiySelect()
    {
        if (infinitySelectPopup != null)
        {
            if (infinitySelectPopup.activeSelf)
            {
                infinitySelectPopup.SetActive(false);
            }
        }

        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so this loop polls Escape once per frame
    /// until the GameObject is deactivated or destroyed. Escape toggles quitPopup and plays a
    /// click, and does nothing when quitPopup is unassigned.
    /// </summary>
    IEnumerator Start()
    {
        while (true)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (quitPopup != null)
                {
                    if (!quitPopup.activeSelf)
                    {
                        quitPopup.SetActive(true);
                    }
                    else
                    {
                        quitPopup.SetActive(false);
                    }

                    if (Random.Range(0, 2) == 0)
                    {
                        AudioManager.PlaySFX("click_01");
                    }
                    else
                    {
                        AudioManager.PlaySFX("click_02");
                    }
                }
            }

            yield return null;
        }
    }



}
