/*
 * Runs an action after a delay in seconds, as a coroutine on the last awakened instance held in
 * the static field.
 */
using System;
using System.Collections;
using UnityEngine;

public class Movements : MonoBehaviour {

    public static Movements instance;

    void Awake() => instance = this;

    public void move(Action action, float delay) => StartCoroutine(MoveThread(action, delay));

    IEnumerator MoveThread(Action action, float delay) {
        yield return new WaitForSeconds(delay);
        action();
    }
}
