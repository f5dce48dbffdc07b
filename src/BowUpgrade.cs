using UnityEngine;

/// <summary>
/// Shows one upgrade panel per bow type and forwards buy and select requests to the Selecter inside
/// whichever panel is showing.
/// </summary>
public class BowUpgrade : MonoBehaviour {
    public GameObject explosionPanel;  // 폭파팀 업그레이드 화면
    public GameObject poisonPanel;  // 독폭탄팀 업그레이드 화면
    public GameObject multiplePanel;  // 분열팀 업그레이드 화면
    public GameObject lightningPanel;  // 번개팀 업그레이드 화면
    public GameObject freezePanel;  // 빙결팀 업그레이드 화면
    public GameObject strongerPanel;  // 강력팀 업그레이드 화면
    GameObject nowOnPanel;  // 현재 화면 저장
    Selecter selecter;

    /// <summary>
    /// All panels start hidden so only the one matching the saved bow type is visible after the
    /// switch below.
    /// </summary>
    private void Awake() {
        if (explosionPanel != null) explosionPanel.SetActive(false);
        if (poisonPanel != null) poisonPanel.SetActive(false);
        if (multiplePanel != null) multiplePanel.SetActive(false);
        if (lightningPanel != null) lightningPanel.SetActive(false);
        if (freezePanel != null) freezePanel.SetActive(false);
        if (strongerPanel != null) strongerPanel.SetActive(false);

        // A type not listed here, such as "ultimate", leaves every panel hidden and nowOnPanel
        // null.
        switch (PlayerInfo.Instance.SelectedAttackBowType) {
            case "stronger":
                OnStrongerPanel();
                break;
            case "multiple":
                OnMultiplePanel();
                break;
            case "explosion":
                OnExplosionPanel();
                break;
            case "freeze":
                OnFreezePanel();
                break;
            case "poison":
                OnPoisonPanel();
                break;
            case "lightning":
                OnLightningPanel();
                break;
        }
    }

    /// <summary>
    /// Time scale is reset to 1 here, so opening this screen resumes normal time; the panel is then
    /// re-chosen in case the selected type changed while disabled.
    /// </summary>
    private void OnEnable() {
        Time.timeScale = 1f;
        switch (PlayerInfo.Instance.SelectedAttackBowType) {
            case "stronger":
                OnStrongerPanel();
                break;
            case "multiple":
                OnMultiplePanel();
                break;
            case "explosion":
                OnExplosionPanel();
                break;
            case "freeze":
                OnFreezePanel();
                break;
            case "poison":
                OnPoisonPanel();
                break;
            case "lightning":
                OnLightningPanel();
                break;
        }
    }

    public void OnExplosionPanel() {
        // Hiding the previous panel first keeps exactly one panel active; nowOnPanel is the only
        // record of which one that is.
        if (nowOnPanel != null) nowOnPanel.SetActive(false);
        if (explosionPanel != null) explosionPanel.SetActive(true);
        nowOnPanel = explosionPanel;
    }

    // 독폭탄팀 업그레이드 화면 온
    public void OnPoisonPanel() {
        if (nowOnPanel != null) nowOnPanel.SetActive(false);
        if (poisonPanel != null) poisonPanel.SetActive(true);
        nowOnPanel = poisonPanel;
    }

    // 분열팀 업그레이드 화면 온
    public void OnMultiplePanel() {
        if (nowOnPanel != null) nowOnPanel.SetActive(false);
        if (multiplePanel != null) multiplePanel.SetActive(true);
        nowOnPanel = multiplePanel;
    }

    // 번개팀 업그레이드 화면 온
    public void OnLightningPanel() {
        if (nowOnPanel != null) nowOnPanel.SetActive(false);
        if (lightningPanel != null) lightningPanel.SetActive(true);
        nowOnPanel = lightningPanel;
    }

    // 빙결팀 업그레이드 화면 온
    public void OnFreezePanel() {
        if (nowOnPanel != null) nowOnPanel.SetActive(false);
        if (freezePanel != null) freezePanel.SetActive(true);
        nowOnPanel = freezePanel;
    }

    // 강력팀 업그레이드 화면 온
    public void OnStrongerPanel() {
        if (nowOnPanel != null) nowOnPanel.SetActive(false);
        if (strongerPanel != null) strongerPanel.SetActive(true);
        nowOnPanel = strongerPanel;
    }

    // 활 구매하기
    public void BuyBow() {
        // The Selecter is looked up afresh each time because the active panel can change between
        // calls; with no panel shown (a type without one) there is none to ask.
        selecter = nowOnPanel != null ? nowOnPanel.GetComponentInChildren<Selecter>() : null;
        if (selecter != null) selecter.BuyBow();
        selecter = null;
    }

    // 활 선택하기
    public void SelectBow() {
        selecter = nowOnPanel != null ? nowOnPanel.GetComponentInChildren<Selecter>() : null;
        if (selecter != null) selecter.SelectBow();
        selecter = null;
    }
}
