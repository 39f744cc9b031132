/*
 * Provides UI helpers: an alpha setter, and coroutines that move, scale, turn about Z or fade a
 * graphic, all driven by Tween. Each tween reads its start value when the method is called, not
 * when the coroutine first runs, because only Tween is an iterator.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Utils {

    public static void ChangeAlpha(Graphic graphic, float alpha) {
        Color color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }

    public static IEnumerator Mover(Vector3 target, float time, Transform t) {
        Vector3 start = t.localPosition;
        return Tween(time, k => t.localPosition = Vector3.Lerp(start, target, k));
    }

    public static IEnumerator Scaler(Vector3 target, float time, Transform t) {
        Vector3 start = t.localScale;
        return Tween(time, k => t.localScale = Vector3.Lerp(start, target, k));
    }

    public static IEnumerator Rotator(float angle, float time, Transform t) {
        Quaternion start = t.localRotation;
        // Tweens toward the absolute Z angle given, with X and Y ending at zero.
        return Tween(time, k => t.localRotation = Quaternion.Lerp(start, Quaternion.Euler(0, 0, angle), k));
    }

    public static IEnumerator FadeImage(float alpha, float time, Image image) => Fade(alpha, time, image);

    public static IEnumerator FadeText(float alpha, float time, Text text) => Fade(alpha, time, text);

    static IEnumerator Fade(float alpha, float time, Graphic graphic) {
        float start = graphic.color.a;
        return Tween(time, k => ChangeAlpha(graphic, Mathf.Lerp(start, alpha, k)));
    }

    // A step a frame, ending on the target.
    static IEnumerator Tween(float time, Action<float> step) {
        // A time of zero or less skips the loop and jumps straight to the target. With 0.02 s
        // frames, a time of 0.3 calls steps 0, 0.067 and so on up to 0.933, then 1.
        for (float passed = 0f; passed < time; passed += Time.deltaTime) {
            step(passed / time);
            yield return null;
        }
        step(1f);
    }

    public static Sprite GetLogo(string language) => Resources.Load<Sprite>("Logos/" + language);

    public static void LoadScene(string sceneName) => SceneManager.LoadScene(sceneName);
}
