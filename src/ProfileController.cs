/*
 * Init copies the saved nick, rating and silver into their texts; the rating is written with float
 * ToString in the current culture.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileController : MonoBehaviour {

    public Text nickText;
    public Text ratingText;
    public Text silverText;

    public void Init() {
        nickText.text = PlayerPrefsManager.GetNick();
        ratingText.text = PlayerPrefsManager.GetRating().ToString();
        silverText.text = PlayerPrefsManager.GetSilverPro().ToString();
    }
}
