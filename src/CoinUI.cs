/*
 * Finds a Text among its children at Awake if coinText was left unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinUI : MonoBehaviour {
    public Text coinText;

    void Awake() {
        if(coinText == null) {
            coinText = GetComponentInChildren<Text>();
        }
    }

    void OnEnable() {
    }

    void OnDisable() {
    }
}
