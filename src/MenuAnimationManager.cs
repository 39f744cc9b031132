/*
 * Runs the main menu's idle effects, all driven by coroutines that restart themselves: the shop
 * and avatar icons pulse in scale and tilt, and glitter particles rise from a pool. Update reads
 * each icon's current scale and sets its alpha from it, so scale and alpha stay in step. A second
 * group of coroutines drives the rewarded-ad button: it polls whether an ad is ready, plays an
 * idle wiggle and makes the crown light shine. RewardAnimation is the public entry point, and it
 * plays the reward popup and counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuAnimationManager : MonoBehaviour
{
    //singleton
    public static MenuAnimationManager instance;

    //get resources
    public Transform shopRightAnim;
    public Transform shopLeftAnim;
    public Transform shopHolder;
    public Transform avatarRatingAnim;
    public Transform rewardedLightAnim;
    public Transform rewardedButtonHolder;

    public Sprite[] rewardedButtonImages;

    public GameObject glitterPrefab;
    public GameObject rewardedTextPrefab;

    /// <summary>
    /// Counts down to the next glitter spawn. It starts at 0, so the first particle appears on the
    /// first frame.
    /// </summary>
    private float timer = 0;

    /// <summary>
    /// Pool of glitter objects. An inactive entry counts as free for reuse.
    /// </summary>
    public List<GameObject> reuseList;

    public Text rewardAmountText;

    /// <summary>
    /// ScaleThread picks its scale targets between these limits, and Update maps the same range
    /// onto alpha, so changing either limit affects both.
    /// </summary>
    private float upperLimitScale = 1.3f;
    private float lowerLimitScale = 0.7f;

    private void Start()
    {
        // The singleton is set in Start, so it is null until this component's Start has run.
        instance = this;
        reuseList = new List<GameObject>();

        StartCoroutine(ScaleThread(0.5f, shopRightAnim));
        StartCoroutine(RotateThread(0.5f, shopRightAnim));
        StartCoroutine(ScaleThread(0.5f, shopLeftAnim));
        StartCoroutine(RotateThread(0.5f, shopLeftAnim));
        StartCoroutine(ScaleThread(0.5f, avatarRatingAnim));
        StartCoroutine(RotateThread(0.5f, avatarRatingAnim));
        StartCoroutine(RotateThread(0.5f, rewardedLightAnim));
        StartCoroutine(RewardedIdleAnimation());
        StartCoroutine(CrownShineAnim());
        StartCoroutine(CheckRewardedAvailable());
    }

    private void Update()
    {
        // After each spawn the timer resets to a random 0.3–0.5 s, which gives about two or three
        // particles per second.
        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            CreateParticle(Random.Range(-300f, 300f), Random.Range(-100f, 100f), Random.Range(0.1f, 1f), Random.Range(2f, 4f));
            timer = Random.Range(0.3f, 0.5f);
        }

        // Maps scale 0.7–1.3 onto 0–1, and Mathf.Lerp clamps the result. For example, scale 1.0
        // gives 0.5, and with the 0.2 offset the alpha is 0.7. Scale 1.3 gives 1.2 before it is
        // passed on.
        float alpha = Mathf.Lerp(0, 1, (shopRightAnim.localScale.x - lowerLimitScale) / (upperLimitScale - lowerLimitScale));
        alpha += 0.2f;
        Utils.ChangeAlpha(shopRightAnim.GetComponent<Image>(), alpha);


        alpha = Mathf.Lerp(0, 1, (shopLeftAnim.localScale.x - lowerLimitScale) / (upperLimitScale - lowerLimitScale));
        alpha += 0.2f;
        Utils.ChangeAlpha(shopLeftAnim.GetComponent<Image>(), alpha);

        alpha = Mathf.Lerp(0, 1, (avatarRatingAnim.localScale.x - lowerLimitScale) / (upperLimitScale - lowerLimitScale));
        alpha += 0.2f;
        Utils.ChangeAlpha(avatarRatingAnim.GetComponent<Image>(), alpha);
    }

    private void CreateParticle(float x, float y, float appeartime, float disappeartime)
    {
        StartCoroutine(CreateParticleThread(x, y, appeartime, disappeartime));
    }

    private IEnumerator CreateParticleThread(float x, float y, float appeartime, float disappeartime)
    {
        Transform go = GetGlitter().transform;
        go.localScale = Vector3.one;
        go.localPosition = new Vector3(x, y, 0);
        float size = Random.Range(20f, 30f);
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);

        Vector3 pos = go.localPosition;
        // The particle drifts upward by 6.5 times its size over its whole life, so a size of 20
        // rises 130 units.
        pos.y += size * 6.5f;
        go.gameObject.SetActive(true);
        StartCoroutine(Utils.Mover(pos, appeartime + disappeartime, go));

        // Alpha starts at 0 so the particle fades in instead of popping in.
        Utils.ChangeAlpha(go.GetComponent<Image>(), 0);
        StartCoroutine(Utils.FadeImage(1, appeartime, go.GetComponent<Image>()));

        yield return new WaitForSeconds(appeartime);

        StartCoroutine(Utils.FadeImage(0, disappeartime, go.GetComponent<Image>()));

        // The extra 0.5 s lets the fade-out finish before deactivation. Deactivating the particle
        // returns it to the pool that GetGlitter reads.
        yield return new WaitForSeconds(disappeartime + 0.5f);

        go.gameObject.SetActive(false);
    }

    private IEnumerator ScaleThread(float time, Transform go)
    {

        // Each step picks a new random target, and then the coroutine starts another copy of
        // itself with a 0.5–1.5 s duration, so the pulse never ends.
        StartCoroutine(Utils.Scaler(Vector3.one * Random.Range(lowerLimitScale, upperLimitScale), time, go));

        yield return new WaitForSeconds(time);

        StartCoroutine(ScaleThread(Random.Range(0.5f, 1.5f), go));
    }

    private IEnumerator RotateThread(float time, Transform go)
    {
        StartCoroutine(Utils.Rotator(Random.Range(0f, 10f), time, go));

        yield return new WaitForSeconds(time);

        StartCoroutine(RotateThread(Random.Range(0.5f, 1.5f), go));
    }

    private GameObject GetGlitter()
    {
        // Returns the first inactive pooled object. It grows the pool only when every entry is in
        // use. The caller activates the object without yielding in between, so two particles
        // cannot claim the same one.
        foreach (GameObject go in reuseList)
        {
            if (!go.activeSelf)
                return go;
        }

        GameObject newglitter = Instantiate(glitterPrefab, shopHolder);
        reuseList.Add(newglitter);
        return newglitter;
    }

    public void RewardAnimation()
    {
        StartCoroutine(RewardAnimThread());
    }

    private IEnumerator RewardAnimThread()
    {
        yield return new WaitForSeconds(1f);

        Transform t = Instantiate(rewardedTextPrefab, rewardedButtonHolder).transform;
        t.GetComponent<Text>().text = AdManager.RewardAmount.ToString();
        // The text starts at 5 times its size under the button holder and shrinks to normal over
        // 0.7 s. It is then reparented to the light object while it moves and fades.
        t.localScale = Vector3.one * 5;
        StartCoroutine(Utils.Scaler(Vector3.one, 0.7f, t));
        t.localPosition = Vector3.zero;
        t.SetParent(rewardedLightAnim);
        StartCoroutine(Utils.Mover(Vector3.zero, 0.7f, t));
        StartCoroutine(Utils.FadeText(0, 0.7f, t.GetComponent<Text>()));
        // Destruction at 0.8 s falls just after the 0.7 s tweens end.
        Destroy(t.gameObject, 0.8f);

        StartCoroutine(IncreaseCounter(true));
    }

    private IEnumerator IncreaseCounter(bool wait)
    {
        if (wait)
            yield return new WaitForSeconds(1f);

        // rewardAmountText must hold an integer, or int.Parse throws. The counter climbs by 1
        // every 0.1 s until it reaches GetSilverPro. For example, 5 shown and 8 stored displays 6,
        // 7 and 8 over about 0.3 s.
        int rewardAmount = int.Parse(rewardAmountText.text);
        if (rewardAmount < PlayerPrefsManager.GetSilverPro())
        {
            rewardAmountText.text = (rewardAmount + 1).ToString();
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(IncreaseCounter(false));
        }
    }

    private IEnumerator CheckRewardedAvailable()
    {
        // When GetRealPro returns 1 or 9, this poll stops for good and the button keeps its last
        // state.
        if (PlayerPrefsManager.GetRealPro() == 1 || PlayerPrefsManager.GetRealPro() == 9)
            yield break;

        if (AdManager.IsRewardedAvailable())
        {
            rewardedButtonHolder.Find("RewardedButton").GetComponent<Button>().interactable = true;
            // Sprite 0 marks an ad as ready and sprite 1 marks it as unavailable. The poll repeats
            // every 3 s.
            rewardedButtonHolder.Find("RewardedButton").Find("TVImage").GetComponent<Image>().sprite = rewardedButtonImages[0];
        }
        else
        {
            rewardedButtonHolder.Find("RewardedButton").GetComponent<Button>().interactable = false;
            rewardedButtonHolder.Find("RewardedButton").Find("TVImage").GetComponent<Image>().sprite = rewardedButtonImages[1];
        }

        yield return new WaitForSeconds(3f);
        StartCoroutine(CheckRewardedAvailable());
    }

    private IEnumerator RewardedIdleAnimation()
    {
        if (PlayerPrefsManager.GetRealPro() == 1 || PlayerPrefsManager.GetRealPro() == 9)
            yield break;

        if (AdManager.IsRewardedAvailable())
        {
            Animator anim = rewardedButtonHolder.GetComponent<Animator>();
            anim.enabled = true;
            anim.Play("TVButton");

            yield return new WaitForSeconds(0.6f);
            // Disabling the Animator leaves the button at its mid-animation pose, so the rotation
            // is reset here.
            anim.enabled = false;
            rewardedButtonHolder.Find("RewardedButton").localRotation = Quaternion.identity;

            yield return new WaitForSeconds(Random.Range(3f, 10f));
        }
        else
        {
            yield return new WaitForSeconds(5f);
        }

        StartCoroutine(RewardedIdleAnimation());
    }

    private IEnumerator CrownShineAnim()
    {
        if (PlayerPrefsManager.GetRealPro() == 1 || PlayerPrefsManager.GetRealPro() == 9)
            yield break;

        // The same random delay, between 0.3 and 1 s, is used for both the dim phase and the
        // bright phase of each shine cycle.
        float time = Random.Range(0.3f, 1f);
        StartCoroutine(Utils.FadeImage(0.2f, 0.3f, rewardedLightAnim.GetComponent<Image>()));
        yield return new WaitForSeconds(time);
        StartCoroutine(Utils.FadeImage(1, 0.3f, rewardedLightAnim.GetComponent<Image>()));

        yield return new WaitForSeconds(time);
        StartCoroutine(CrownShineAnim());
    }


}
