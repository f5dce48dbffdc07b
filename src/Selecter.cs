/*
 * Builds one BowSlot for each BowInfo of the configured bow type under ListTrans. While enabled,
 * it runs two coroutines against the world point remembered in myPos. One selects the slot nearest
 * that point and refreshes the buttons. The other slides the list so the selected slot moves
 * toward that point, except while a touch is held. changeButton turns on one of Buy, Locked, Play,
 * Select and HaveNextWeapon and turns off the rest. SelectBow and BuyBow act on the current slot
 * through PlayerInfo and are reached from BowUpgrade's matching methods.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Selecter : MonoBehaviour {
    /// <summary>
    /// The slot currently chosen by SelectCumtomize. It stays null until a slot exists, and while
    /// it is null changeButton leaves the UI alone.
    /// </summary>
    [HideInInspector]
    public BowSlot currSlot;
    /// <summary>
    /// Holds only the slots whose Init returned true. A slot whose Init failed stays under
    /// ListTrans but is never selected.
    /// </summary>
    List<BowSlot> slots;
    /// <summary>
    /// The snap target, captured in OnEnable and shared by both coroutines.
    /// </summary>
    Vector3 myPos;

    #region UI 관련 변수들

    [Header("About UI")]
    public Transform ListTrans;

    public GameObject BuyObj;
    public GameObject PlayObj;
    public GameObject LockedObj;
    public GameObject SelectObj;
    public GameObject NoMoneyObj;
    public GameObject HaveNextWeaponObj;
    TouchCheck touchCheck;

    /// <summary>
    /// Holds the index of the layer named UI, which is what GameObject.layer expects, not a bit
    /// mask.
    /// </summary>
    int layerMask;

    [SerializeField]
    [Header("Blank")]
    Transform beginBlank;
    [SerializeField]
    Transform beginBlank2;
    [SerializeField]
    Transform behindBlank;
    [SerializeField]
    Transform behindBlank2;

    [Header("Text")]
    public Text bowNameText;
    public Text bowLevelText;
    #endregion
    [Header("ETC")]
    public EBOWTYPE bowType;  // 보유한 무기 타입
    List<BowInfo> bowInfoList;

    RuntimeAnimatorController slotAnimatorController;

    void Awake() {
        slots = new List<BowSlot>();
        layerMask = LayerMask.NameToLayer("UI");
        // If no SlotAC asset loads, slots still get an Animator but no controller, and their anim
        // field is never set.
        slotAnimatorController = Resources.Load<RuntimeAnimatorController>("SlotAC");

        switch (bowType) {
            case EBOWTYPE.EXPLOSION:
                bowInfoList = DataManager.Instance.Bow_ExplosionList;
                break;
            case EBOWTYPE.FREEZE:
                bowInfoList = DataManager.Instance.Bow_FreezeList;
                break;
            case EBOWTYPE.LIGHTNING:
                bowInfoList = DataManager.Instance.Bow_LightningList;
                break;
            case EBOWTYPE.MULTIPLE:
                bowInfoList = DataManager.Instance.Bow_MultipleList;
                break;
            case EBOWTYPE.POISON:
                bowInfoList = DataManager.Instance.Bow_PoisonList;
                break;
            case EBOWTYPE.STRONGER:
                bowInfoList = DataManager.Instance.Bow_StrongerList;
                break;
        }

        for(int i=0; i<bowInfoList.Count; i++)
        {
            BowInfo info = bowInfoList[i];
            // Each slot is a new UI object named after its bow, with a RectTransform so it can sit
            // inside ListTrans.
            GameObject slotObj = new GameObject("Slot_" + info.bowName);
            slotObj.layer = layerMask;
            slotObj.AddComponent<RectTransform>();
            Transform objTrans = slotObj.transform;

            objTrans.SetParent(ListTrans);
            objTrans.localScale = Vector3.one;
            // Scale, position and rotation are reset after parenting, so each slot starts at
            // ListTrans's origin with unit scale.
            objTrans.localPosition = Vector3.zero;
            objTrans.localRotation = Quaternion.identity;
            BowSlot slot = slotObj.AddComponent<BowSlot>();
            if (slot != null && slot.Init(info))
            {
                slots.Add(slot);
            }
            // The Animator is added even to slots that failed Init.
            Animator anim = slotObj.AddComponent<Animator>();
            if (slotAnimatorController != null)
            {
                anim.runtimeAnimatorController = slotAnimatorController;
                slot.anim = anim;
            }
        }
        // If no TouchCheck exists above this object, AutoPositionRevision never pauses for
        // touches.
        touchCheck = GetComponentInParent<TouchCheck>();

        // Runs after every slot is added. beginBlank2 ends up first, ahead of beginBlank, and
        // behindBlank2 ends up last, after behindBlank.
        if (beginBlank != null) beginBlank.SetAsFirstSibling();
        if (beginBlank2 != null) beginBlank2.SetAsFirstSibling();
        if (behindBlank != null) behindBlank.SetAsLastSibling();
        if (behindBlank2 != null) behindBlank2.SetAsLastSibling();

        // currSlot is still null here, so only the ownership checks run; the buttons update once a
        // slot is chosen.
        ReLoadSkin();
    }

    // 슬롯 리스트 돌려서 슬롯 Check
    public void ReLoadSkin() {
        // Re-checks ownership on every slot and replays FocusOn from the start on the current
        // slot, then redraws the buttons from the refreshed flags.
        for(int i=0; i<slots.Count; i++) {
            slots[i].CheckIsHave();
        }
        if(currSlot != null && currSlot.anim != null)
            currSlot.anim.Play("FocusOn", 0, 0);

        changeButton();
    }

    private void OnEnable() {
        // The snap target is this object's world position at enable time, set before the
        // coroutines take their first step; if it moves later, snapping still aims at the old
        // point.
        myPos = transform.position;
        // Both coroutines are started by name so that OnDisable can stop them with the same
        // strings.
        StartCoroutine("SelectCumtomize");
        StartCoroutine("AutoPositionRevision");

        // currSlot survives a disable, so the buttons are redrawn for the remembered slot before
        // the coroutines pick again.
        ReLoadSkin();
    }
    private void OnDisable() {
        StopCoroutine("SelectCumtomize");
        StopCoroutine("AutoPositionRevision");
    }

    IEnumerator AutoPositionRevision() {
        while(true)
        {
            // While a pointer is held, the list is left where the drag puts it.
            if (touchCheck != null && touchCheck.isTouch) { yield return null; continue; }
            if(currSlot != null)
            {
                // The offset from the current slot to the snap target. The list moves by this
                // amount, since moving the parent moves the slot with it.
                Vector3 tempPos = myPos - currSlot.transform.position;
                // Lerp(p, p+d, t) gives p+d·t, so each frame closes a fraction 8·dt of the gap. At
                // 60 fps, t≈0.133, so a 40-unit gap shrinks by about 5.3. Below 8 fps, t reaches 1
                // and Lerp clamps it, which snaps the slot onto the point. Unscaled time keeps
                // this moving even when timeScale is 0.
                ListTrans.position = Vector3.Lerp(ListTrans.position, ListTrans.position + tempPos, Time.unscaledDeltaTime * 8);
            }
            yield return null;
        }
    }
    // 슬롯을 휘리릭 돌리면 Selecter가 선택한 슬롯 표시해줌
    IEnumerator SelectCumtomize() {
        bool first = true;
        while(true)
        {
            // A squared-distance bound: a slot more than about 31623 units (√1e9) from the target
            // is never chosen.
            float distance = 1e+09f;
            BowSlot nearSlot = null;
            for(int i=0; i<slots.Count; i++)
            {
                Vector3 dir = myPos - slots[i].transform.position;
                float gap = dir.sqrMagnitude;
                // The strict comparison keeps the lower-index slot when two slots are equally
                // near.
                if(distance > gap)
                {
                    distance = gap;
                    nearSlot = slots[i];
                }
            }
            // Work happens only when the nearest slot changes. With no slots, nearSlot stays null
            // and nothing happens.
            if(nearSlot != currSlot && nearSlot != null)
            {
                if (currSlot != null)
                {
                    currSlot.UnSelect();
                }
                currSlot = nearSlot;
                currSlot.Select();
                changeButton();
                if (first) { first = false; }
            }
            yield return null;
        }
    }
    // 선택한 슬롯에 따라 버튼 모양 변경
    void changeButton() {
        // 이 슬롯이 뭔지 찾아봅시다!
        if (currSlot != null)
        {
            // Name and level texts are written only when bowNameText is assigned.
            Bow currBow = currSlot.myBow;
            if(bowNameText != null) {
                bowNameText.text = currBow.bowName;
                bowLevelText.text = string.Format("Level {0}", currBow.level.ToString());
            }
            // Five outcomes: unowned and buyable shows Buy; unowned and not buyable shows Locked;
            // owned with isNextHave shows HaveNextWeapon; owned and currently selected shows Play;
            // any other owned bow shows Select. The activeSelf checks skip redundant SetActive
            // calls.
            if (currBow.isHave == false)
            {
                if (currBow.isCanBuy == true)
                {
                    // 잠김 UI 판단
                    if (LockedObj != null && LockedObj.activeSelf == true)
                        LockedObj.SetActive(false);

                    // 플레이 UI 판단
                    if (PlayObj != null && PlayObj.activeSelf == true)
                        PlayObj.SetActive(false);

                    // 선택 UI 판단
                    if (SelectObj != null && SelectObj.activeSelf == true)
                        SelectObj.SetActive(false);

                    // 구매 UI 판단
                    if (BuyObj != null && BuyObj.activeSelf == false)
                        BuyObj.SetActive(true);
                } else {
                    // 잠김 UI 판단
                    if (LockedObj != null && LockedObj.activeSelf == false)
                        LockedObj.SetActive(true);

                    // 플레이 UI 판단
                    if (PlayObj != null && PlayObj.activeSelf == true)
                        PlayObj.SetActive(false);

                    // 선택 UI 판단
                    if (SelectObj != null && SelectObj.activeSelf == true)
                        SelectObj.SetActive(false);

                    // 구매 UI 판단
                    if (BuyObj != null && BuyObj.activeSelf == true)
                        BuyObj.SetActive(false);
                }
                // 다음 무기를 가지고 있다 UI 판단
                if (HaveNextWeaponObj != null && HaveNextWeaponObj.activeSelf == true)
                    HaveNextWeaponObj.SetActive(false);

            } else if(currBow.isHave == true) {
                // 구입완료 했을 때,
                // &&
                // 정보리스트에서 활의 세부 성능을 비교했을 때
                // 이미 플레이어가 더 높은 성능의 무기를 구매 했을 경우
                if (currBow.isNextHave == true)
                {
                    // 잠김 UI 판단
                    if (LockedObj != null && LockedObj.activeSelf == true)
                        LockedObj.SetActive(false);

                    // 플레이 UI 판단
                    if (PlayObj != null && PlayObj.activeSelf == true)
                        PlayObj.SetActive(false);

                    // 선택 UI 판단
                    if (SelectObj != null && SelectObj.activeSelf == true)
                        SelectObj.SetActive(false);

                    // 구매 UI 판단
                    if (BuyObj != null && BuyObj.activeSelf == true)
                        BuyObj.SetActive(false);
                    

                    // 이미 구매한 무기 UI 판단
                    if (HaveNextWeaponObj != null && HaveNextWeaponObj.activeSelf == false)
                        HaveNextWeaponObj.SetActive(true);
                } else {
                    // 선택된 무기가 보여지고 있는 무기가 일치할 경우 플레이 버튼으로 변경
                    if(PlayerInfo.Instance.SelectedBowName == (ObscuredString)currBow.bowName)
                    {
                        // 잠김 UI 판단
                        if (LockedObj != null && LockedObj.activeSelf == true)
                            LockedObj.SetActive(false);

                        // 플레이 UI 판단
                        if (PlayObj != null && PlayObj.activeSelf == false)
                            PlayObj.SetActive(true);

                        // 선택 UI 판단
                        if (SelectObj != null && SelectObj.activeSelf == true)
                            SelectObj.SetActive(false);
                        
                        // Buy is hidden too, so Play is the only action left showing.
                        if (BuyObj != null && BuyObj.activeSelf == true)
                            BuyObj.SetActive(false);
                        
                    } else {
                        // 잠김 UI 판단
                        if (LockedObj != null && LockedObj.activeSelf == true)
                            LockedObj.SetActive(false);

                        // 플레이 UI 판단
                        if (PlayObj != null && PlayObj.activeSelf == true)
                            PlayObj.SetActive(false);

                        // 선택 UI 판단
                        if (SelectObj != null && SelectObj.activeSelf == false)
                            SelectObj.SetActive(true);

                        // Buy is hidden too, so Select is the only action left showing.
                        if (BuyObj != null && BuyObj.activeSelf == true)
                            BuyObj.SetActive(false);
                    }
                    // 다음 무기를 가지고 있다 UI 판단
                    if (HaveNextWeaponObj != null && HaveNextWeaponObj.activeSelf == true)
                        HaveNextWeaponObj.SetActive(false);
                }

                // 돈이 없음 UI 판단
                if (NoMoneyObj != null && NoMoneyObj.activeSelf == true)
                    NoMoneyObj.SetActive(false);
            }
        }
    }

    // 무기 선택
    public void SelectBow() {
        // Does nothing until a slot is chosen.
        if (currSlot != null)
        {
            Debug.Log("Select Call!");
            // PlayerInfo records the choice, and changeButton then redraws against whatever
            // SelectedBowName now holds.
            PlayerInfo.Instance.SelectAttackBow(currSlot.myBow);
            changeButton();
        }
    }

    // 무기 구매
    public void BuyBow() {
        if (currSlot != null)
        {
            // Only a successful purchase changes anything. SelectBow redraws with the old
            // ownership flags, then ReLoadSkin re-runs CheckIsHave and redraws again, so the final
            // state reflects both the purchase and the selection.
            if(PlayerInfo.Instance.BuyAttackBow(currSlot.myBow) == true)
            {
                SelectBow();
                
                ReLoadSkin();
            }
        }
    }
}
