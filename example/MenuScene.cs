// The host's part (Unity and the scene file in the game): builds and runs the menu scene, takes commands.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class MenuScene {

    public static string serverUrl = "http://localhost:8080/";
    const float Frame = 0.02f;

    static void Main(string[] args) {
        Application.persistentDataPath = "data";
        for (int i = 0; i + 1 < args.Length; i += 2) {
            if (args[i] == "--server") serverUrl = args[i + 1];
            if (args[i] == "--data") Application.persistentDataPath = args[i + 1];
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        Load();
        Console.WriteLine(Engine.Print());
        for (string line; (line = Console.ReadLine()) != null && line != "quit";) {
            string[] words = line.Split(' ', 2);
            string arg = words.Length > 1 ? words[1] : "";
            try {
                switch (words[0]) {
                    case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                    case "key": Engine.PressKey(Enum.Parse<KeyCode>(arg)); Wait(Frame); break;
                    case "click": GameObject.Find("Menu").SendMessage(arg); Wait(Frame); break;
                    case "pause": Engine.Pause(true); break;
                    case "resume": Engine.Pause(false); break;
                    case "load": SceneManager.LoadScene(arg); Wait(Frame); break;
                    case "show": break;
                    default: Console.WriteLine("commands: wait SECONDS, key X, click METHOD, pause, resume, load SCENE, show, quit"); continue;
                }
            }
            catch (Exception e) {
                Console.WriteLine(e.Message);
            }
            Console.WriteLine(Engine.Print());
        }
    }

    public static void Load() {
        Engine.scenes["Menu"] = Build;
        Engine.Load("Menu");
    }

    public static void Wait(float seconds) {
        for (int i = 0; i < Math.Round(seconds / Frame); i++) Engine.Tick(Frame);
    }

    static GameObject Make(string name, Transform parent, bool active = true, float y = 0f) {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(0f, y, 0f);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, float y = 0f) where T : Component, new() => Make(name, parent, true, y).AddComponent<T>();

    static Image Image(string name, Transform parent, float y = 0f) {
        Image image = Add<Image>(name, parent, y);
        image.sprite = Sprite(name);
        return image;
    }

    static Sprite Sprite(string name) => Resources.Load<Sprite>(name);

    static void Build() {
        GameObject menu = Make("Menu", null);
        // First, so that its Start sets its instance before the menu's Start may show a rewarded ad.
        MenuAnimationManager animations = menu.AddComponent<MenuAnimationManager>();
        MenuController controller = menu.AddComponent<MenuController>();
        MenuItemArranger arranger = menu.AddComponent<MenuItemArranger>();
        MenuTextController texts = menu.AddComponent<MenuTextController>();
        LeaderboardController leaderboards = menu.AddComponent<LeaderboardController>();
        ProfileController profile = menu.AddComponent<ProfileController>();
        ShopController shop = menu.AddComponent<ShopController>();
        SoundManager sound = menu.AddComponent<SoundManager>();
        PopupManager popups = menu.AddComponent<PopupManager>();

        Transform prefabs = Make("Prefabs", null, false).transform;
        RequestManager requestManager = Add<RequestManager>("RequestManager", prefabs);
        requestManager.serverUrl = serverUrl;
        controller.reqManagerPrefab = requestManager.gameObject;
        controller.gav4prefab = Make("GoogleAnalytics", prefabs);
        controller.gav4prefab.AddComponent<GoogleAnalyticsScript>();
        animations.glitterPrefab = Image("Glitter", prefabs).gameObject;
        animations.rewardedTextPrefab = Make("RewardText", prefabs);
        animations.rewardedTextPrefab.AddComponent<Text>();

        Transform canvas = Make("Canvas", null).transform;
        Transform holder = menu.AddComponent<MenuSizer>().menuHolder = Make("MenuHolder", canvas).transform;
        Transform menu2 = Make("Menu2", holder).transform;
        arranger.headers = new[] { Make("TopHeader", menu2, true, 900f).transform, Make("ProfileHeader", menu2, true, 500f).transform };
        arranger.logo = (controller.logo = Image("Logo", menu2, 700f)).transform;
        arranger.crown = Image("Crown", menu2, 800f).transform;
        controller.flagImage = Image("Flag", menu2, 800f);
        arranger.settings = Image("SettingsButton", menu2, 880f).transform;
        arranger.info = Image("InfoButton", menu2, 880f).transform;
        controller.onlineCountHolder = Image("OnlineCountHolder", menu2, 600f);
        controller.bannedSprite = Sprite("Banned");
        texts.onlineCountText = Add<Text>("OnlineCount", controller.onlineCountHolder.transform);
        texts.levelText = Add<Text>("Level", menu2);
        Image("ProCounterHolder", menu2, 300f);
        Transform rewardedHolder = animations.rewardedButtonHolder = Make("RewardedButtonHolder", menu2, true, 300f).transform;
        rewardedHolder.gameObject.AddComponent<Animator>().enabled = false;
        Transform rewardedButton = Image("RewardedButton", rewardedHolder).transform;
        rewardedButton.gameObject.AddComponent<Button>();
        Image("TVImage", rewardedButton);
        animations.rewardedButtonImages = new[] { Sprite("TV0"), Sprite("TV1") };
        animations.rewardedLightAnim = Image("RewardedLight", menu2, 450f).transform;
        animations.shopHolder = Make("ShopHolder", menu2, true, 100f).transform;
        animations.shopRightAnim = Image("ShopRight", animations.shopHolder).transform;
        animations.shopLeftAnim = Image("ShopLeft", animations.shopHolder).transform;
        animations.avatarRatingAnim = Image("AvatarRating", menu2).transform;
        profile.nickText = Add<Text>("Nick", menu2);
        profile.ratingText = Add<Text>("Rating", menu2);
        animations.rewardAmountText = profile.silverText = Add<Text>("Silver", menu2);
        profile.silverText.text = "0";
        leaderboards.leaderboardText = Add<Text>("Leaderboard", menu2);
        leaderboards.prevSeasonText = Add<Text>("PrevSeason", menu2);
        menu.AddComponent<TimeIndicatorScript>().timeText = Add<Text>("SeasonTime", menu2);
        shop.itemHolder = Make("ShopItems", menu2).transform;
        shop.avatars = new[] { Sprite("Avatars/0"), Sprite("Avatars/1"), Sprite("Avatars/2") };
        menu.AddComponent<AchievementController>().achievementHolder = Make("Achievements", menu2).transform;
        popups.settingsPopup = Make("SettingsPopup", holder, false);
        popups.infoPopup = Make("InfoPopup", holder, false);
        popups.languageScreen = Make("LanguageScreen", holder, false);
        menu.AddComponent<DebugScript>().debugPanel = Make("DebugPanel", holder, false);
        controller.noConnectionPanel = Make("NoConnectionPanel", holder, false);
        menu.AddComponent<SplashScript>().splashImage = Image("Splash", canvas);
        GameObject.Find("Canvas/Splash").SetActive(false);

        sound.musicSource = menu.AddComponent<AudioSource>();
        sound.mainTheme = Resources.Load<AudioClip>("Sounds/MainTheme");
        sound.click = Resources.Load<AudioClip>("Sounds/Click");

        menu.AddComponent<Movements>();
        GameObject rateusManager = Make("RateusManager", null);
        rateusManager.AddComponent<PopupView>().ratePopup = Make("RatePopup", rateusManager.transform, false);
    }
}
