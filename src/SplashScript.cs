/*
 * Shows the splash image, waits showTime seconds, fades it to transparent over fadeTime, then
 * hides it and sets splashShown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SplashScript : MonoBehaviour {

    public static bool splashShown;
    public Image splashImage;

    public void ShowSplash(float showTime, float fadeTime) {
        splashImage.gameObject.SetActive(true);
        StartCoroutine(SplashThread(showTime, fadeTime));
    }

    IEnumerator SplashThread(float showTime, float fadeTime) {
        yield return new WaitForSeconds(showTime);
        StartCoroutine(Utils.FadeImage(0, fadeTime, splashImage));
        yield return new WaitForSeconds(fadeTime);
        splashImage.gameObject.SetActive(false);
        // The flag is static, so it stays set across scene loads.
        splashShown = true;
    }
}
