using UnityEngine;

public class MenuSizer : MonoBehaviour {

    public Transform menuHolder;

    // The menu is laid out for 9:16; a wider screen scales it down to fit.
    public void Init() {
        float ratio = (float)Screen.width / Screen.height;
        menuHolder.localScale = ratio > 9f / 16f ? Vector3.one * (9f / 16f / ratio) : Vector3.one;
    }
}
