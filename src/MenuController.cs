/*
 * Runs the main menu scene. On start it makes sure the analytics and request objects exist. When a
 * language is stored, it sends three server requests, and their string callbacks fill in the menu.
 * The login callback does most of the work: it parses a JSON reply into stored preferences,
 * reconciles the local and server achievements and avatar, applies server settings, then refreshes
 * texts, profile and shop. Each callback treats the literal reply "error" as a failure. Update
 * polls the online count about every 15 seconds, and resuming from pause requests the time info
 * again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using LitJson;
using System;
using UnityEngine.Networking;
using System.Collections.Generic;

public class MenuController : MonoBehaviour {

    public GameObject reqManagerPrefab;
    public GameObject noConnectionPanel;
    public GameObject gav4prefab;
    /// <summary>
    /// Static, so it outlives scene reloads; Start clears it before each login request, and only a
    /// non-error login reply sets it back to true.
    /// </summary>
    public static bool connected;
    /// <summary>
    /// Static flag read in Start: when it is set, a rewarded ad is shown as the menu opens, and
    /// this class never sets it itself.
    /// </summary>
    public static bool rewardedAdd;
    public Image flagImage;
    public Image logo;

    public Image onlineCountHolder;
    public Sprite bannedSprite;

    MenuTextController textController;
    /// <summary>
    /// Static and cleared on the first Start, so the splash shows once per app run rather than on
    /// every menu load.
    /// </summary>
    public static bool firstTimeOpening = true;
    /// <summary>
    /// Seconds left until the next online-count poll; Update counts it down and resets it to 15.
    /// </summary>
    float onlineCountTimer = 15f;


    /// <summary>
    /// Runs before Start, so the language is already stored as "EN" and the pro-only buttons are
    /// already hidden when Start runs.
    /// </summary>
    void Awake() {
        Debug.unityLogger.logEnabled = true;

        PlayerPrefsManager.SetLanguage("EN");
        DisableRewardedIfPro();

    }


	// Use this for initialization
	void Start () {
        
        AdManager.HideBanner();

        // The analytics object is created only when no instance exists, so coming back to the menu
        // does not make a second one.
        if (GoogleAnalyticsScript.instance == null) {
            GameObject gav4obj = Instantiate(gav4prefab);
            gav4obj.name = "GoogleAnalytics";
        }
        

        // With no stored language, only the language screen opens, after 0.1 s, and the whole
        // login and request setup in the else branch is skipped.
        if (PlayerPrefsManager.GetLanguage() == string.Empty) {
            Movements.instance.move(PopupManager.instance.OpenLanguageScreen, 0.1f);
        }
        else {
            flagImage.sprite = LanguageScript.GetFlagImage();
            logo.sprite = Utils.GetLogo(PlayerPrefsManager.GetLanguage());
            
            if (firstTimeOpening) {
                
                firstTimeOpening = false;
                GetComponent<SplashScript>().ShowSplash(2f, 1f);
            }
            
            GetComponent<MenuSizer>().Init();

            textController = GetComponent<MenuTextController>();
            // The request object must exist before the three CreateRequest calls below, and it is
            // created only if missing.
            if (RequestManager.instance == null) {
                GameObject reqManager = Instantiate(reqManagerPrefab);
                reqManager.name = "RequestManager";
            }
            LanguageScript.LoadStringData();
            // The panel stays up until a non-error login or time-info reply hides it.
            noConnectionPanel.SetActive(true);

            connected = false;
            RequestManager.instance.CreateRequest("login.php", ParseLoginResponse);
            RequestManager.instance.CreateRequest("stat.php", ParseOnlineCount);
            RequestManager.instance.CreateRequest("timeinfo.php", ParseTimeIndicator);

            SoundManager.instance.PlayMainTheme();

            // A stored -1 freezes the counter. Otherwise each menu start adds one, and reaching 10
            // resets it to 0 and opens the rate popup 4 s later; for example, a stored 9 becomes
            // 10, triggers the popup and is saved as 0.
            if (PlayerPrefsManager.GetRateUs() != -1) {
                PlayerPrefsManager.SetRateUs(PlayerPrefsManager.GetRateUs() + 1);
            }
            if (PlayerPrefsManager.GetRateUs() >= 10) {
                PlayerPrefsManager.SetRateUs(0);
                StartCoroutine(RateUsThread());
            }
        }      
        
        

        Input.multiTouchEnabled = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (rewardedAdd)
            AdManager.ShowRewarded();

        SetBanStatus();
        DisableRewardedIfPro();

        GoogleAnalyticsScript.instance.LogEvent("Screen", "Play Menu", string.Empty, 0);
        GoogleAnalyticsScript.instance.LogFirebaseEvent("s_menu", "menu", 0f);
        
	}

    

    private void Update() {
        // Counts down by frame time. Once below zero it polls stat.php, but only if a language is
        // stored, and then restarts at 15 s.
        onlineCountTimer -= Time.deltaTime;
        if (onlineCountTimer < 0f) {
            if (PlayerPrefsManager.GetLanguage() != string.Empty) {
                RequestManager.instance.CreateRequest("stat.php", ParseOnlineCount);
            }
            onlineCountTimer = 15f;
        }
    }

    void ParseOnlineCount(string str) {
        // A non-error reply is shown unchanged as the count, while "error" leaves the previous
        // text in place.
        if (str != "error") {
            textController.SetOnlineCountText(str);
        }
    }

    /// <summary>
    /// Every field read with Parse must hold a number. A missing key or a bad value throws and ends
    /// the method partway, and preferences written before that point stay written.
    /// </summary>
    void ParseLoginResponse(string str) {
        if (str != "error") {
            noConnectionPanel.SetActive(false);
            connected = true;
            JsonData loginData = JsonMapper.ToObject(str);
            GetComponent<LeaderboardController>().ParsePrevSeasonData(loginData["PrevSeason"]);
            GetComponent<LeaderboardController>().ParseLeaderboardData(loginData["Leaderboard"]);

            PlayerPrefsManager.SetNick(loginData["User"]["nick"].ToString());

            PlayerPrefsManager.SetXP(int.Parse(loginData["User"]["XP"].ToString()));
            string userType = loginData["User"]["userType"].ToString();
            // The value "1" sets pro, "2" sets no-ads, and "9" sets both; any other value leaves
            // both flags as they were, and nothing here clears them.
            if(userType == "1") {
                PlayerPrefsManager.setPro(1);
            }
            else if(userType == "2") {
                PlayerPrefsManager.SetNoAdMode(1);
            }
            else if (userType == "9") {
                PlayerPrefsManager.SetNoAdMode(1);
                PlayerPrefsManager.setPro(1);
            }

            PlayerPrefsManager.SetRating(float.Parse(loginData["User"]["rating"].ToString()));
            PlayerPrefsManager.SetBanStatus(short.Parse(loginData["User"]["userType"].ToString()));
            PlayerPrefsManager.SetBestSeasonRating(float.Parse(loginData["User"]["bestRating"].ToString()));
            PlayerPrefsManager.SetPrevSeasonRating(float.Parse(loginData["User"]["lastRating"].ToString()));

            PlayerPrefsManager.SetInventoryString(loginData["User"]["inventory"].ToString());

            // This second write, taken from userStatus, is the ban status that SetBanStatus reads
            // further down.
            PlayerPrefsManager.SetBanStatus(short.Parse(loginData["User"]["userStatus"].ToString()));

            if (loginData["User"].Keys.Contains("debugEnabled")) {
                if (loginData["User"]["debugEnabled"].ToString() == "1")
                    GetComponent<DebugScript>().EnableDebugMode();
            }

            // An empty local achievement string is filled from the server. A different non-empty
            // one is sent to achievements.php, and ParseAchievements stores the reply. When the
            // two strings match, no request is sent.
            if(PlayerPrefsManager.GetAchievementString() == string.Empty) {
                PlayerPrefsManager.SetAchievementString(loginData["User"]["achievements"].ToString());
            }
            else if (PlayerPrefsManager.GetAchievementString() != loginData["User"]["achievements"].ToString()) {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("ach", PlayerPrefsManager.GetAchievementString());
                RequestManager.instance.CreateRequest("achievements.php", ParseAchievements, data);
            }

            // Parsed as short and then widened to int, so values outside the short range throw.
            int userAvatar = short.Parse(loginData["User"]["avatar"].ToString());
            string info = loginData["User"]["Info"].ToString();
            // New users get the change-nick flag set to 1, but only while it is still 0.
            if (info == "New User" && PlayerPrefsManager.GetChangeNick() == 0) {
                PlayerPrefsManager.SetChangeNick(1);
            }

            // A local avatar of 0 takes the server value. Any other local value that differs is
            // sent to changeavatar.php, and that reply is ignored.
            if (PlayerPrefsManager.GetAvatar() != userAvatar) {
                if (PlayerPrefsManager.GetAvatar() == 0) {
                    PlayerPrefsManager.SetAvatar(userAvatar);
                }
                else {
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    data.Add("avatar", PlayerPrefsManager.GetAvatar().ToString());
                    RequestManager.instance.CreateRequest("changeavatar.php", ParseNothing, data);
                }
            }

            // change strings
            int stringVersion = short.Parse(loginData["Settings"][0]["stringsVersion"].ToString());
            int rewardAmount = short.Parse(loginData["Settings"][0]["rewardAmount"].ToString());

            if (AdManager.RewardAmount != rewardAmount) {
                AdManager.RewardAmount = rewardAmount;
                LanguageScript.LoadStringData();
            }
            AdManager.interstitialPeriod = short.Parse(loginData["Settings"][0]["adFrequency"].ToString());

            // Only a higher server version triggers this: the version is saved, the cached
            // stringdata.dat in persistentDataPath is deleted, and the strings are reloaded.
            if (stringVersion > PlayerPrefsManager.GetStringVersion()) {
                Debug.Log("String version updated.");
                PlayerPrefsManager.SetStringVersion(stringVersion);
                File.Delete(Application.persistentDataPath + "/stringdata.dat");
                LanguageScript.LoadStringData();
            }

            SetTexts();
            GetComponent<ProfileController>().Init();

            ShopController.instance.CreateAvatars();
            ShopController.instance.DisablePurchasedItems();

            

            SetBanStatus();

            // A value of -1 means done. Past level 2 the flag is marked done without an event; at
            // exactly level 2 the event is logged once and the flag is marked done; below 2 it
            // stays pending for a later login.
            if(PlayerPrefsManager.GetLevel2Reached() != -1) {
                if(PlayerPrefsManager.GetLevel().level > 2) {
                    PlayerPrefsManager.SetLevel2Reached(-1);
                }
                else if(PlayerPrefsManager.GetLevel().level == 2) {
                    GoogleAnalyticsScript.instance.LogEvent("Level2Reached", string.Empty, string.Empty, 0);
                    GoogleAnalyticsScript.instance.LogFirebaseEvent("level2", "level2", 0f);
                    PlayerPrefsManager.SetLevel2Reached(-1);
                }
            }

            // Follows the same pattern as the level 2 check above, with 5 as the threshold.
            if(PlayerPrefsManager.GetLevel5Reached() != -1) {
                if (PlayerPrefsManager.GetLevel().level > 5) {
                    PlayerPrefsManager.SetLevel5Reached(-1);
                }
                else if (PlayerPrefsManager.GetLevel().level == 5) {
                    GoogleAnalyticsScript.instance.LogEvent("Level5Reached", string.Empty, string.Empty, 0);
                    GoogleAnalyticsScript.instance.LogFirebaseEvent("level5", "level5", 0f);

                    PlayerPrefsManager.SetLevel5Reached(-1);
                }
            }

            GoogleAnalyticsScript.instance.LogUserTypeFirebase();
        }
    }

    public void PlayButtonClicked() {

        // These are static fields on GameCycle, so they are still set after the Game scene loads.
        GameCycle.fromMenu = true;
        GameCycle.proBlockFlag = true;

        Utils.LoadScene("Game");
        SoundManager.instance.Click();
    }

    public void LanguageButtonClicked() {
    }

    public void SettingsButtonClicked() {
        SoundManager.instance.Click();
        PopupManager.instance.OpenSettingsPopup(PopupManager.PopupTransitionTime);


        GoogleAnalyticsScript.instance.LogEvent("Screen", "Settings Screen", string.Empty, 0);
        GoogleAnalyticsScript.instance.LogFirebaseEvent("s_settings", "screensettings", 0f);
    }

    public void SettingsCloseButtonClicked() {
        SoundManager.instance.Click();
        PopupManager.instance.CloseSettingsPopup(PopupManager.PopupTransitionTime);
    }

    public void InfoButtonClicked() {
        SoundManager.instance.Click();
        PopupManager.instance.OpenInfoPopup(PopupManager.PopupTransitionTime);
        GoogleAnalyticsScript.instance.LogEvent("Screen", "Help Screen", string.Empty, 0);
        GoogleAnalyticsScript.instance.LogFirebaseEvent("s_help", "screenhelp", 0f);
    }

    public void InfoCloseButtonClicked() {
        SoundManager.instance.Click();
        PopupManager.instance.CloseInfoPopup(PopupManager.PopupTransitionTime);
    }

    void ParseTimeIndicator(string str) {
        // A non-error reply hides the panel and is parsed as short, so any non-numeric text other
        // than "error" throws.
        if (str != "error") {
            noConnectionPanel.SetActive(false);
            GetComponent<TimeIndicatorScript>().Init(short.Parse(str));
        }
    }

    void SetTexts() {
        textController.SetLevelText();
    }

    public void ParseAchievements(string resp) {
        if (resp != "error") {
            PlayerPrefsManager.SetAchievementString(resp);
            GetComponent<AchievementController>().CreateAchievements();
        }
    }

    void SetBanStatus() {
        // A status above zero swaps in the banned sprite; nothing here ever swaps it back.
        if(PlayerPrefsManager.GetBanStatus() > 0) {
            onlineCountHolder.sprite = bannedSprite;
        }
    }

    void ParseNothing(string str) { }

    


    public void ShowRewardedVideo() {
        AdManager.ShowRewarded();
    }

    /// <summary>
    /// Waits 4 s, then looks up the scene object named RateusManager to open its rate popup.
    /// </summary>
    IEnumerator RateUsThread() {
        yield return new WaitForSeconds(4f);
        GameObject.Find("RateusManager").GetComponent<PopupView>().OpenRatePopup();
    }

    void OnApplicationPause(bool pauseStatus) {
        // On resume (pauseStatus false), and only once the splash has shown, the no-connection
        // panel reappears until a new time-info reply hides it.
        if(SplashScript.splashShown && !pauseStatus) {
            noConnectionPanel.SetActive(true);
            RequestManager.instance.CreateRequest("timeinfo.php", ParseTimeIndicator);
        }
    }

    public void DisableRewardedIfPro() {
        // Real-pro values 1 and 9 hide the pro counter and the rewarded button, and the ?. skips
        // any path that Find doesn't locate.
        if(PlayerPrefsManager.GetRealPro() == 1 || PlayerPrefsManager.GetRealPro() == 9) {
            GameObject.Find(@"Canvas/MenuHolder/Menu2/ProCounterHolder")?.SetActive(false);
            GameObject.Find(@"Canvas/MenuHolder/Menu2/RewardedButtonHolder")?.SetActive(false);
        }
    }
}
