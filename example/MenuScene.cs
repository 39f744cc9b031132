// The host's part (Unity and the scene file in the game): builds and runs the menu scene, takes commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class MenuScene {

    public static string serverUrl = "http://localhost:8080/";
    /// <summary>
    /// Seconds per simulated frame; every Tick advances time by this much.
    /// </summary>
    const float Frame = 0.02f;

    static void Main(string[] args) {
        Application.persistentDataPath = "data";
        // Arguments are read in aligned pairs, so a flag at an odd index is missed; "x --server u"
        // keeps the default URL.
        for (int i = 0; i + 1 < args.Length; i += 2) {
            if (args[i] == "--server") serverUrl = args[i + 1];
            if (args[i] == "--data") Application.persistentDataPath = args[i + 1];
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        Load();
        // Printed after Build and Awake but before any tick, so no Start or Update has run yet.
        Console.WriteLine(Engine.Print());
        for (string line; (line = Console.ReadLine()) != null && line != "quit";) {
            string[] words = line.Split(' ', 2);
            string arg = words.Length > 1 ? words[1] : "";
            try {
                switch (words[0]) {
                    case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                    // One tick lets Update see the key, since each tick clears pressed keys at its
                    // end.
                    case "key": Engine.PressKey(Enum.Parse<KeyCode>(arg)); Wait(Frame); break;
                    // Sends the method to every script on Menu; an inactive or missing Menu makes
                    // Find give null, and the resulting exception is printed.
                    case "click": GameObject.Find("Menu").SendMessage(arg); Wait(Frame); break;
                    case "pause": Engine.Pause(true); break;
                    case "resume": Engine.Pause(false); break;
                    case "load": SceneManager.LoadScene(arg); Wait(Frame); break;
                    case "show": break;
                    // Skips the screen print that the other commands end with.
                    default: Console.WriteLine("commands: wait SECONDS, key X, click METHOD, pause, resume, load SCENE, show, quit"); continue;
                }
            }
            catch (Exception e) {
                Console.WriteLine(e.Message);
            }
            Console.WriteLine(Engine.Print());
        }
    }

    /// <summary>
    /// Engine.Load runs the builder registered under the scene name, so Build must be registered
    /// first.
    /// </summary>
    public static void Load() {
        Engine.scenes["Menu"] = Build;
        Engine.Load("Menu");
    }

    public static void Wait(float seconds) {
        // Runs round(seconds / Frame) ticks: 0.3 gives 15, and 0.01 gives 0, because Math.Round
        // takes a half to even.
        for (int i = 0; i < Math.Round(seconds / Frame); i++) Engine.Tick(Frame);
    }

    // The menu scene as its file holds it: an object a line under its parent, with its components, its
    // y position, and "off" when inactive. Each public field of its scripts points at the object of its name.
    const string Scene = @"Menu MenuAnimationManager MenuController MenuItemArranger MenuTextController SplashScript MenuSizer LeaderboardController ProfileController AchievementController DebugScript TimeIndicatorScript ShopController SoundManager PopupManager Movements
 MusicSource AudioSource
Prefabs off
 ReqManagerPrefab RequestManager
 Gav4prefab GoogleAnalyticsScript
 GlitterPrefab Image
 RewardedTextPrefab Text
Canvas
 MenuHolder
  Menu2
   TopHeader 900
   ProfileHeader 500
   Logo Image 700
   Crown Image 800
   FlagImage Image 800
   Settings Image 880
   Info Image 880
   OnlineCountHolder Image 600
    OnlineCountText Text
   LevelText Text
   ProCounterHolder Image 300
   RewardedButtonHolder Animator 300
    RewardedButton Image Button
     TVImage Image
   RewardedLightAnim Image 450
   ShopHolder 100
    ShopRightAnim Image
    ShopLeftAnim Image
   AvatarRatingAnim Image
   NickText Text
   RatingText Text
   SilverText Text
   LeaderboardText Text
   PrevSeasonText Text
   TimeText Text
   ItemHolder
   AchievementHolder
  SettingsPopup off
  InfoPopup off
  LanguageScreen off
  DebugPanel off
  NoConnectionPanel off
 SplashImage Image off
RateusManager PopupView
 RatePopup off";

    static Sprite Sprite(string name) => Resources.Load<Sprite>(name);

    static void Build() {
        List<GameObject> objects = new List<GameObject>();
        Transform[] parents = new Transform[8];
        foreach (string line in Scene.Split('\n')) {
            string[] words = line.TrimStart().Split(' ');
            // Depth is the count of leading spaces; OnlineCountText has 4, so its parent is
            // parents[3], OnlineCountHolder.
            int depth = line.Length - line.TrimStart().Length;
            GameObject go = new GameObject(words[0]);
            go.transform.SetParent(depth == 0 ? null : parents[depth - 1], false);
            // The newest object at each depth becomes the parent of deeper lines. At most 8 levels
            // fit, and skipping a level would reuse a stale parent from an earlier branch.
            parents[depth] = go.transform;
            // The remaining words work as follows. "off" deactivates the object, and a number sets
            // its local y. Anything else adds a component: the type "Name, Menu" if it exists,
            // else the type of that name in Image's assembly. An Image takes the sprite named like
            // the object, so "Logo Image 700" gives sprite "Logo" at y 700.
            foreach (string word in words.Skip(1)) {
                if (word == "off") go.SetActive(false);
                else if (float.TryParse(word, out float y)) go.transform.localPosition = new Vector3(0f, y, 0f);
                else if (go.AddComponent(Type.GetType(word + ", Menu") ?? typeof(Image).Assembly.GetTypes().First(t => t.Name == word)) is Image image) image.sprite = Sprite(words[0]);
            }
            objects.Add(go);
        }
        GameObject Named(string name) => objects.Find(o => o.name.Equals(name, StringComparison.OrdinalIgnoreCase));
        // Sets each public instance field of every script from the object whose name matches the
        // field's, ignoring case. A GameObject field takes the object itself; any other field
        // takes its first component of the field's type, so MenuSizer.menuHolder gets MenuHolder's
        // transform. Without a match the field keeps its value, which is why some fields are set
        // by hand below.
        foreach (MonoBehaviour script in objects.SelectMany(o => o.GetComponents<MonoBehaviour>())) {
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                GameObject target = Named(field.Name);
                object value = field.FieldType == typeof(GameObject) ? target : target?.GetComponent(field.FieldType);
                if (value != null) field.SetValue(script, value);
            }
        }
        GameObject menu = objects[0];
        MenuAnimationManager animations = menu.GetComponent<MenuAnimationManager>();
        animations.rewardedButtonImages = new[] { Sprite("TV0"), Sprite("TV1") };
        // No object is named rewardAmountText; this field shares SilverText's Text with
        // ProfileController.silverText.
        animations.rewardAmountText = Named("SilverText").GetComponent<Text>();
        animations.rewardAmountText.text = "0";
        menu.GetComponent<MenuItemArranger>().headers = new[] { Named("TopHeader").transform, Named("ProfileHeader").transform };
        menu.GetComponent<ShopController>().avatars = new[] { Sprite("Avatars/0"), Sprite("Avatars/1"), Sprite("Avatars/2") };
        menu.GetComponent<MenuController>().bannedSprite = Sprite("Banned");
        SoundManager sound = menu.GetComponent<SoundManager>();
        sound.mainTheme = Resources.Load<AudioClip>("Sounds/MainTheme");
        sound.click = Resources.Load<AudioClip>("Sounds/Click");
        // Set on the prefab so that copies made by Instantiate carry it, since they copy component
        // fields.
        Named("ReqManagerPrefab").GetComponent<RequestManager>().serverUrl = serverUrl;
    }
}
