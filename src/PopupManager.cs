/*
 * Opens and closes the settings and info popups with a scale tween, and shows the language screen.
 * Opening activates a popup, sets its scale to zero and grows it to one over the given time.
 * Closing shrinks it to zero and deactivates it once that time has passed.
 */
using System.Collections;
using UnityEngine;

public class PopupManager : MonoBehaviour {

    public static PopupManager instance;
    public static float PopupTransitionTime = 0.3f;
    public GameObject settingsPopup;
    public GameObject infoPopup;
    public GameObject languageScreen;

    void Awake() => instance = this;

    public void OpenSettingsPopup(float time) => Open(settingsPopup, time);

    public void CloseSettingsPopup(float time) => StartCoroutine(CloseThread(settingsPopup, time));

    public void OpenInfoPopup(float time) => Open(infoPopup, time);

    public void CloseInfoPopup(float time) => StartCoroutine(CloseThread(infoPopup, time));

    public void OpenLanguageScreen() => languageScreen.SetActive(true);

    void Open(GameObject popup, float time) {
        popup.SetActive(true);
        popup.transform.localScale = Vector3.zero;
        StartCoroutine(Utils.Scaler(Vector3.one, time, popup.transform));
    }

    IEnumerator CloseThread(GameObject popup, float time) {
        StartCoroutine(Utils.Scaler(Vector3.zero, time, popup.transform));
        // Deactivation waits as long as the tween, so the shrink is seen before the popup
        // vanishes.
        yield return new WaitForSeconds(time);
        popup.SetActive(false);
    }
}
