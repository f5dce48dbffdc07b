/*
 * Each time this object is enabled, sets myImage to the rune sprite for the selected attack bow
 * type string. Seven strings are matched, and any other value leaves the current sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class RuneSpriteSelecter : MonoBehaviour
{
    public Sprite smite;  // 강력
    public Sprite thunder;  // 번개
    public Sprite frost;  // 빙결
    public Sprite explosion;  // 폭파
    public Sprite poison;  // 독침
    public Sprite multiple;  // 분열
    public Sprite ultimate;  // 무한

    
    public Image myImage;

    private void OnEnable() {
        // Some strings map to differently named fields: lightning uses thunder, freeze uses frost,
        // and stronger uses smite.
        switch(PlayerInfo.Instance.SelectedAttackBowType) {
            case "explosion":
                myImage.sprite = explosion;
                break;
            case "lightning":
                myImage.sprite = thunder;
                break;
            case "poison":
                myImage.sprite = poison;
                break;
            case "freeze":
                myImage.sprite = frost;
                break;
            case "stronger":
                myImage.sprite = smite;
                break;
            case "multiple":
                myImage.sprite = multiple;
                break;
            case "ultimate":
                myImage.sprite = ultimate;
                break;
        }
    }
}
