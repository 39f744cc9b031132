// Stand-in for UnityWebRequest: real HTTP, done when sent, so the answer is there next frame.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine.Networking;

public class UnityWebRequest {
    static readonly HttpClient client = new();
    string url;
    Dictionary<string, string> form;
    public string error;
    public DownloadHandler downloadHandler = new();

    public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields) => new UnityWebRequest { url = uri, form = formFields };

    public AsyncOperation SendWebRequest() {
        try {
            // Blocks until the response arrives; Unity's SendWebRequest returns at once and
            // completes later.
            HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(form)).Result;
            downloadHandler.text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode) error = response.StatusCode.ToString();
        }
        catch (AggregateException e) {
            error = e.InnerException.Message;
        }
        return new AsyncOperation();
    }
}

public class DownloadHandler { public string text; }
