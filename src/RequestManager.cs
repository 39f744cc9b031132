/*
 * Posts form fields to serverUrl with the page name appended, as a coroutine, and hands the
 * response text to a callback; a null form is sent as an empty one. The instance keeps itself
 * across scene loads and is reached through the static field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class RequestManager : MonoBehaviour {

    public static RequestManager instance;
    public string serverUrl;

    void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void CreateRequest(string page, Action<string> callback, Dictionary<string, string> data = null) => StartCoroutine(RequestThread(page, callback, data ?? new()));

    IEnumerator RequestThread(string page, Action<string> callback, Dictionary<string, string> data) {
        UnityWebRequest www = UnityWebRequest.Post(serverUrl + page, data);
        yield return www.SendWebRequest();
        // Callers get the literal "error" on a network or HTTP error.
        callback(www.error == null ? www.downloadHandler.text : "error");
    }
}
