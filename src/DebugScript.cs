/*
 * Shows the debug panel object when EnableDebugMode is called.
 */
using UnityEngine;

public class DebugScript : MonoBehaviour {

    public GameObject debugPanel;

    public void EnableDebugMode() => debugPanel.SetActive(true);
}
