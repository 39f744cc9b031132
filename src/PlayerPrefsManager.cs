/*
 * Reads and writes the player's saved state through PlayerPrefs, one fixed key per value and
 * nothing cached, so each call sees the latest stored value. A key never written reads as
 * PlayerPrefs' default: 0 for numbers and an empty string for text. A new player therefore has
 * level 1, avatar 0 and an empty inventory.
 */
using UnityEngine;

public static class PlayerPrefsManager {

    public static string GetLanguage() => PlayerPrefs.GetString("language");
    public static void SetLanguage(string language) => PlayerPrefs.SetString("language", language);

    /// <summary>
    /// setPro and GetRealPro share the "pro" key; GoogleAnalyticsScript logs its value as the user
    /// type.
    /// </summary>
    public static void setPro(int pro) => PlayerPrefs.SetInt("pro", pro);
    public static int GetRealPro() => PlayerPrefs.GetInt("pro");
    /// <summary>
    /// This key is only written in this class, never read.
    /// </summary>
    public static void SetNoAdMode(int noAdMode) => PlayerPrefs.SetInt("noAdMode", noAdMode);

    public static int GetRateUs() => PlayerPrefs.GetInt("rateUs");
    public static void SetRateUs(int rateUs) => PlayerPrefs.SetInt("rateUs", rateUs);

    public static string GetNick() => PlayerPrefs.GetString("nick");
    public static void SetNick(string nick) => PlayerPrefs.SetString("nick", nick);

    /// <summary>
    /// GetLevel reads this key with integer division: 0 to 999 XP is level 1, and 2500 XP is level
    /// 3.
    /// </summary>
    public static void SetXP(int xp) => PlayerPrefs.SetInt("XP", xp);
    // A level takes 1000 XP.
    public static Level GetLevel() => new Level { level = 1 + PlayerPrefs.GetInt("XP") / 1000 };

    public static float GetRating() => PlayerPrefs.GetFloat("rating");
    public static void SetRating(float rating) => PlayerPrefs.SetFloat("rating", rating);
    /// <summary>
    /// Best and previous season ratings are only written here, each under its own key.
    /// </summary>
    public static void SetBestSeasonRating(float rating) => PlayerPrefs.SetFloat("bestSeasonRating", rating);
    public static void SetPrevSeasonRating(float rating) => PlayerPrefs.SetFloat("prevSeasonRating", rating);

    public static int GetBanStatus() => PlayerPrefs.GetInt("banStatus");
    public static void SetBanStatus(int banStatus) => PlayerPrefs.SetInt("banStatus", banStatus);

    /// <summary>
    /// Holds comma-separated avatar indices; ShopController disables the buttons named by them.
    /// </summary>
    public static string GetInventoryString() => PlayerPrefs.GetString("inventory");
    public static void SetInventoryString(string inventory) => PlayerPrefs.SetString("inventory", inventory);

    /// <summary>
    /// Holds a 0 or 1 per achievement, comma-separated, as AchievementController reads it.
    /// </summary>
    public static string GetAchievementString() => PlayerPrefs.GetString("achievements");
    public static void SetAchievementString(string achievements) => PlayerPrefs.SetString("achievements", achievements);

    public static int GetChangeNick() => PlayerPrefs.GetInt("changeNick");
    public static void SetChangeNick(int changeNick) => PlayerPrefs.SetInt("changeNick", changeNick);

    public static int GetAvatar() => PlayerPrefs.GetInt("avatar");
    public static void SetAvatar(int avatar) => PlayerPrefs.SetInt("avatar", avatar);

    public static int GetStringVersion() => PlayerPrefs.GetInt("stringVersion");
    public static void SetStringVersion(int stringVersion) => PlayerPrefs.SetInt("stringVersion", stringVersion);

    public static int GetLevel2Reached() => PlayerPrefs.GetInt("level2Reached");
    public static void SetLevel2Reached(int reached) => PlayerPrefs.SetInt("level2Reached", reached);
    public static int GetLevel5Reached() => PlayerPrefs.GetInt("level5Reached");
    public static void SetLevel5Reached(int reached) => PlayerPrefs.SetInt("level5Reached", reached);

    /// <summary>
    /// AdManager adds the reward amount to this value when a rewarded ad pays out, and
    /// ProfileController shows it.
    /// </summary>
    public static int GetSilverPro() => PlayerPrefs.GetInt("silverPro");
    public static void SetSilverPro(int silver) => PlayerPrefs.SetInt("silverPro", silver);
}
