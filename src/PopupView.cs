/*
 * Shows the rate popup when OpenRatePopup is called.
 */
using UnityEngine;

public class PopupView : MonoBehaviour {

    public GameObject ratePopup;

    public void OpenRatePopup() => ratePopup.SetActive(true);
}
