/*
 * Shifts the menu's headers, logo, crown, settings and info down each time X is pressed, repeating
 * the same offsets on every press.
 */
using UnityEngine;

public class MenuItemArranger : MonoBehaviour {

    public Transform[] headers;
    public Transform logo;
    public Transform crown;
    public Transform settings;
    public Transform info;

    const float yLogo = 60f;
    const float yHeaders = 15f;

    void Start() {

    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.X)) {
            Iphonex();
        }
    }

    /// <summary>
    /// Offsets apply to localPosition: headers move 15 units, logo and crown 60, settings and info
    /// 70.
    /// </summary>
    void Iphonex() {
        Vector3 headerPos;
        foreach (Transform t in headers) {
            headerPos = t.localPosition;
            headerPos.y -= yHeaders;
            t.localPosition = headerPos;
        }

        Vector3 temp = logo.localPosition;
        temp.y -= yLogo;
        logo.localPosition = temp;

        temp = crown.localPosition;
        temp.y -= yLogo;
        crown.localPosition = temp;

        temp = settings.localPosition;
        temp.y -= yLogo + 10f;
        settings.localPosition = temp;

        temp = info.localPosition;
        temp.y -= yLogo + 10f;
        info.localPosition = temp;
    }
}
