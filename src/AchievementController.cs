/*
 * Rebuilds the achievement row from the saved achievements string. Old children are destroyed
 * first, then one Image is added per comma-separated entry: full alpha for "1", 0.3 for anything
 * else.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementController : MonoBehaviour {

    public Transform achievementHolder;

    // The stored string is comma-separated 0/1; locked ones are faded.
    public void CreateAchievements() {
        foreach (Transform old in achievementHolder) {
            Destroy(old.gameObject);
        }
        // An empty saved string still splits into one entry, so a new player sees one faded item.
        string[] entries = PlayerPrefsManager.GetAchievementString().Split(',');
        for (int i = 0; i < entries.Length; i++) {
            GameObject item = new GameObject("Achievement" + i);
            item.transform.SetParent(achievementHolder, false);
            Utils.ChangeAlpha(item.AddComponent<Image>(), entries[i] == "1" ? 1f : 0.3f);
        }
    }
}
