/*
 * On each enable, hides both objects, then shows exactly one of them, facebook or rate, with even
 * odds.
 */
using UnityEngine;

public class FacebookAndRate : MonoBehaviour
{
    public GameObject facebook;
    public GameObject rate;

    private void OnEnable() {
        int num = Random.Range(0, 2);

        facebook.SetActive(false);
        rate.SetActive(false);

        if (num == 0) {
            facebook.SetActive(true);
        } else {
            rate.SetActive(true);
        }
    }
}
