/*
 * Sets up the play and infinity buttons each time this object is enabled, based on the selected
 * attack bow type. For the ultimate type the play button is hidden and the infinity button takes
 * its ultimate pose. For any other type the play button is shown and the infinity button takes its
 * other pose. Each pose is a fixed anchored position plus a Z rotation held in fields.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayButton : MonoBehaviour
{
    public GameObject playButton;
    public GameObject infinityButton;

    Vector3 infinityButtonPrevPos = new Vector3(117.7f, 140.2f, 0.0f);
    Quaternion infinityButtonPrevRot = Quaternion.Euler(0.0f, 0.0f, 14.8f);

    Vector3 infinityButtonUltPos = new Vector3(0.73f, 123f, 0.0f);
    Quaternion infinityButtonUltRot = Quaternion.Euler(0.0f, 0.0f, -1.459f);

    private void OnEnable() {
        StartCoroutine(SelectButton());
    }

    IEnumerator SelectButton() {
        if(PlayerInfo.Instance.SelectedAttackBowType == (ObscuredString)"ultimate") {
            if(playButton != null) playButton.SetActive(false);
            if(infinityButton != null) {
                (infinityButton.transform as RectTransform).anchoredPosition3D = infinityButtonUltPos;
                infinityButton.transform.localRotation = infinityButtonUltRot;
                infinityButton.SetActive(true);
            }
        } else {
            if(playButton != null) playButton.SetActive(true);
            if(infinityButton != null) {
                (infinityButton.transform as RectTransform).anchoredPosition3D = infinityButtonPrevPos;
                infinityButton.transform.localRotation = infinityButtonPrevRot;
                infinityButton.SetActive(true);
            }
        }

        // Every change happens before this first yield, so it all takes effect inside the OnEnable
        // call itself.
        yield return null;
    }
}
