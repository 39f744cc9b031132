/*
 * Writes the online count and the player level into their texts, each after its localized label; a
 * missing label key throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuTextController : MonoBehaviour {

    public Text onlineCountText;
    public Text levelText;

    public void SetOnlineCountText(string count) => onlineCountText.text = LanguageScript.strings["online"] + count;

    public void SetLevelText() => levelText.text = LanguageScript.strings["level"] + PlayerPrefsManager.GetLevel().level;
}
