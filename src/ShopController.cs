/*
 * Builds one avatar button per sprite under itemHolder, each named by its index, then disables the
 * buttons whose indices the saved inventory lists. CreateAvatars must run first, since items are
 * found by name; inventory "0,2" disables items 0 and 2. Entries with no such child, such as an
 * empty string, are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour {

    public static ShopController instance;
    public Transform itemHolder;
    public Sprite[] avatars;

    void Awake() => instance = this;

    public void CreateAvatars() {
        for (int i = 0; i < avatars.Length; i++) {
            GameObject item = new GameObject(i.ToString());
            item.transform.SetParent(itemHolder, false);
            item.AddComponent<Image>().sprite = avatars[i];
            item.AddComponent<Button>();
        }
    }

    // The inventory string holds the purchased avatars' indices, comma-separated.
    public void DisablePurchasedItems() {
        foreach (string index in PlayerPrefsManager.GetInventoryString().Split(',')) {
            Transform item = itemHolder.Find(index);
            if (item != null) {
                item.GetComponent<Button>().interactable = false;
            }
        }
    }
}
