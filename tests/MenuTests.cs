/*
 * Runs the menu scene in a simulated engine against a local HTTP game server and checks the
 * printed screen text, the prefs and the analytics events. A static constructor starts one shared
 * server on port 18080 from data.json. Each test instance then resets the per-test state: a fresh
 * prefs folder, no surviving RequestManager, the default serverUrl and width, and empty analytics.
 * Tests that need other server data call Server, which serves an edited copy on the next port.
 * Load starts the menu and Run advances simulated time, each returning Engine.Print for
 * assertions. Because all of this is static, parallel runs are disabled.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MenuScene;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests {
    static readonly string data = Path.Combine(AppContext.BaseDirectory, "data.json");
    /// <summary>
    /// Server increments this before each start, so every edited server gets its own port; the
    /// first call listens on 18081.
    /// </summary>
    static int port = 18080;

    /// <summary>
    /// Runs once before any test, so tests that never call Server talk to the unedited fixture.
    /// </summary>
    static MenuTests() => GameServer.Start(port, data);

    public MenuTests() {
        // A new empty folder makes PlayerPrefs and cached files such as stringdata.dat start
        // empty, since the prefs stub reloads whenever this path changes.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // RequestManager outlives scene loads (the splash test checks it is the same object), so
        // it is destroyed to keep one test's requests from leaking into the next.
        if (RequestManager.instance != null) UnityEngine.Object.Destroy(RequestManager.instance.gameObject);
        // Server moves serverUrl to a later port, so it is pointed back at the shared server here.
        serverUrl = "http://localhost:18080/";
        Screen.width = 1080;
        Analytics.events.Clear();
    }

    /// <summary>
    /// The returned listener lets a test stop its server to simulate an outage.
    /// </summary>
    static HttpListener Server(Action<JsonNode> edit) {
        JsonNode node = JsonNode.Parse(File.ReadAllText(data));
        edit(node);
        string file = Path.GetTempFileName();
        File.WriteAllText(file, node.ToJsonString());
        serverUrl = $"http://localhost:{++port}/";
        return GameServer.Start(port, file);
    }

    static string Run(float seconds) {
        Wait(seconds);
        return Engine.Print();
    }

    static string Load(float seconds) {
        MenuScene.Load();
        return Run(seconds);
    }

    static Transform Find(string name) => GameObject.Find("Canvas/MenuHolder/Menu2/" + name).transform;
    static void Click(string method) => GameObject.Find("Menu").SendMessage(method);

    [Fact]
    public void StartShowsTheSplashOnceAndKeepsItsServices() {
        MenuController.firstTimeOpening = true;
        Screen.width = 1440;
        // The expected scale 0.75 matches 1080 / 1440, the default width over the one set here;
        // the splash shows only because firstTimeOpening is true.
        Assert.Matches("(?s)MainTheme \\(loop\\).*MenuHolder scale 0.75.*Logos/EN.*Flags/EN.*Splash", Load(1f));
        Assert.DoesNotContain("Splash", Run(2.1f));
        RequestManager requests = RequestManager.instance;
        // A second load skips the splash and reuses the RequestManager, and each of the two loads
        // counts one rate-us visit and one play-menu event.
        Assert.DoesNotContain("Splash", Load(0.1f));
        Assert.Same(requests, RequestManager.instance);
        Assert.Equal((2, 2), (PlayerPrefsManager.GetRateUs(), Analytics.events.Count(e => e == "Screen Play Menu  0")));
    }

    [Fact]
    public void LoginFillsTheMenu() {
        // At 0.02 s the login reply has not arrived, so the panel is up; by 0.1 s later the
        // fixture's level, name and both leaderboards are filled in.
        Assert.Contains("NoConnectionPanel", Load(0.02f));
        Assert.Matches("(?s)Level 2.*Player.*1. Comet 1500 / 2. Player 1200.*1. Ace 1900.*0 image Avatars/0 button \\(off\\)\n.*1 button\n", Run(0.1f));
        Assert.DoesNotContain("NoConnectionPanel", Engine.Print());
        Load(0.1f);
        // Two loads still log the level event only once.
        Assert.Single(Analytics.events, "level2 level2 0");
    }

    /// <summary>
    /// userType 1 grants pro only, 2 no ads only, 9 both, 0 neither.
    /// </summary>
    [Theory]
    [InlineData("0", 0, 0)]
    [InlineData("1", 1, 0)]
    [InlineData("2", 0, 1)]
    [InlineData("9", 1, 1)]
    public void UserTypeGrantsProAndNoAds(string userType, int pro, int noAds) {
        Server(d => d["User"]["userType"] = userType);
        Load(0.1f);
        Assert.Equal((pro, noAds), (PlayerPrefsManager.GetRealPro(), PlayerPrefs.GetInt("noAdMode")));
    }

    [Fact]
    public void LocalAchievementsAndAvatarGoToTheServerAndBackOnANewDevice() {
        // An unedited copy on its own port, so the uploaded achievements and avatar never change
        // the shared fixture.
        Server(d => { });
        PlayerPrefsManager.SetAchievementString("1,1,0");
        PlayerPrefsManager.SetAvatar(2);
        Load(0.1f);
        // Earned achievements show at full alpha and the unearned one at 0.3.
        Assert.Equal(new[] { 1f, 1f, 0.3f }, Find("AchievementHolder").Cast<Transform>().Select(t => t.GetComponent<Image>().color.a));
        // An empty prefs folder acts as a new device, so the values read back come from the
        // server.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Load(0.1f);
        Assert.Equal(("1,1,0", 2), (PlayerPrefsManager.GetAchievementString(), PlayerPrefsManager.GetAvatar()));
    }

    [Fact]
    public void NewerStringsReplaceTheCache() {
        // The cached "Old " strings must give way to the server's, so the online label reads
        // "Online: ".
        File.WriteAllText(Application.persistentDataPath + "/stringdata.dat", "{\"online\":\"Old \",\"level\":\"Old \"}");
        Assert.Contains("\"Online: ", Load(16f));
    }

    [Fact]
    public void OnlineCountRefreshesEveryFifteenSecondsAndKeepsItOnError() {
        HttpListener server = Server(d => { });
        Assert.Contains("\"Online: 1\"", Load(0.1f));
        // After one more login.php request, the refresh 15 s later shows 2.
        RequestManager.instance.CreateRequest("login.php", _ => { });
        Assert.Contains("\"Online: 2\"", Run(15f));
        // With the server stopped the next refresh fails and the last count stays on screen.
        server.Stop();
        Assert.Contains("\"Online: 2\"", Run(15f));
    }

    [Fact]
    public void SeasonTimeCountsDownAndIsFetchedAgainOnResume() {
        MenuController.firstTimeOpening = true;
        Load(3.1f);
        string time = Find("TimeText").GetComponent<Text>().text;
        // The text has the form "3d 4h 5m", and a minute later it must have changed.
        Assert.Matches(@"^\d+d \d+h \d+m$", time);
        Assert.DoesNotContain(time, Run(60f));
        // Resuming fetches the time again, so the panel is up until the reply lands within 0.04 s.
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Contains("NoConnectionPanel", Engine.Print());
        Assert.DoesNotContain("NoConnectionPanel", Run(0.04f));
    }

    [Fact]
    public void UnreachableServerLeavesTheNoConnectionPanelUp() {
        // Nothing listens on port 1, so every request fails and the panel is still up after 16 s.
        serverUrl = "http://localhost:1/";
        Assert.Contains("NoConnectionPanel", Load(16f));
    }

    [Fact]
    public void BanAndDebugFlagsFromTheServerShow() {
        Server(d => { d["User"]["userStatus"] = "1"; d["User"]["debugEnabled"] = "1"; });
        Assert.Matches("(?s)image Banned.*DebugPanel", Load(0.1f));
    }

    [Theory]
    [InlineData(9, true, 0)]
    [InlineData(-1, false, -1)]
    public void RateUsOpensOnEveryTenthVisit(int visits, bool opens, int after) {
        // With 9 stored visits, this load makes the tenth: the popup opens between 3.9 and 4.1 s
        // and the counter resets to 0. With -1 the popup never opens and the counter stays -1.
        PlayerPrefsManager.SetRateUs(visits);
        Assert.DoesNotContain("RatePopup", Load(3.9f));
        Assert.Equal((opens, after), (Run(0.2f).Contains("RatePopup"), PlayerPrefsManager.GetRateUs()));
    }

    [Fact]
    public void ProHidesTheRewardedButtonAndStopsItsAnimations() {
        PlayerPrefsManager.setPro(1);
        // Passes only if none of the three patterns appears at all.
        Assert.DoesNotMatch("ProCounterHolder|RewardedButtonHolder|RewardedLightAnim.*alpha", Load(1f));
    }

    [Fact]
    public void IconsPulseWithTheirAlpha() {
        Load(0.02f);
        for (int i = 0; i < 50; i++) {
            Wait(0.1f);
            foreach (Transform t in new[] { Find("ShopHolder/ShopRightAnim"), Find("ShopHolder/ShopLeftAnim"), Find("AvatarRatingAnim") }) {
                Assert.InRange(t.localScale.x, 0.7f, 1.3f);
                Assert.InRange(t.localRotation.eulerAngles.z, 0f, 10f);
                // (scale - 0.7) / 0.6 maps scales 0.7 to 1.3 onto 0 to 1, and alpha must sit 0.15
                // to 0.25 above it. For example, scale 1.0 gives 0.5, so alpha must be 0.65 to
                // 0.75.
                Assert.InRange(t.GetComponent<Image>().color.a - (t.localScale.x - 0.7f) / 0.6f, 0.15f, 0.25f);
            }
        }
    }

    [Fact]
    public void SparklesRiseAndAreReused() {
        Load(0.02f);
        Transform sparkle = Find("ShopHolder/GlitterPrefab(Clone)");
        float y = sparkle.localPosition.y;
        Wait(0.1f);
        Assert.True(sparkle.localPosition.y > y);
        Wait(30f);
        // After 30 s the number of children stays between 4 and 30, so sparkles are recycled
        // rather than piling up.
        Assert.InRange(Find("ShopHolder").Cast<Transform>().Count(), 4, 30);
    }

    [Fact]
    public void RewardedVideoPaysOutAndTheButtonWaitsForTheNextAd() {
        // The ad stub is ready again 10 s after a shown ad, so this wait makes an ad available
        // whatever an earlier test did.
        Wait(10f);
        string screen = Load(0.1f);
        Assert.Matches("animator TVButton\n.*button\n.*TV0", screen);
        Assert.Matches("RewardedLightAnim.*alpha 0", screen);
        Click("ShowRewardedVideo");
        Wait(1.1f);
        Transform flying = Find("RewardedLightAnim/RewardedTextPrefab(Clone)");
        Assert.Equal("50", flying.GetComponent<Text>().text);
        Assert.InRange(flying.localPosition.y, -149f, -1f);
        // While the reward counts up the button is off and TV1 shows, with silver at 10 to 12
        // after 2 s and 50 after another 5 s.
        Assert.Matches("(?s)button \\(off\\)\n.*TV1.*SilverText text \"1[0-2]\"", Run(2f));
        Assert.Contains("SilverText text \"50\"", Run(5f));
        Assert.DoesNotContain("RewardedTextPrefab", Engine.Print());
    }

    [Fact]
    public void PlayLoadsTheGameScene() {
        Load(0.1f);
        Click("PlayButtonClicked");
        // The first 10 characters of the print hold the pending scene line.
        Assert.Equal("scene Game", Run(0.02f)[..10]);
        Assert.True(GameCycle.fromMenu && GameCycle.proBlockFlag);
    }

    [Theory]
    [InlineData("Settings", "Settings Screen")]
    [InlineData("Info", "Help Screen")]
    public void PopupsScaleInAndOut(string popup, string screen) {
        Load(0.02f);
        Click(popup + "ButtonClicked");
        // At 0.16 s the popup is mid-animation with a fractional scale; 0.2 s later it prints with
        // no scale at all.
        Assert.Contains(popup + "Popup scale 0.", Run(0.16f));
        Assert.Contains(popup + "Popup\n", Run(0.2f));
        Click(popup + "CloseButtonClicked");
        Assert.Contains(popup + "Popup scale 0.", Run(0.16f));
        Assert.DoesNotContain(popup + "Popup", Run(0.2f));
        Assert.Contains("Screen " + screen + "  0", Analytics.events);
        // Opening and closing each play one click sound.
        Assert.Contains("Sounds/Click, Sounds/Click", Engine.Print());
    }

    [Fact]
    public void XKeyShiftsTheLayoutOnEveryPress() {
        Load(0.02f);
        // Two presses with a frame between them; each press shifts the layout.
        Engine.PressKey(KeyCode.X);
        Wait(0.02f);
        Engine.PressKey(KeyCode.X);
        Assert.Matches("(?s)TopHeader pos \\(0, 870.*ProfileHeader pos \\(0, 470.*Logo pos \\(0, 580.*Crown pos \\(0, 680.*Settings pos \\(0, 740.*Info pos \\(0, 740", Run(0.02f));
    }
}
