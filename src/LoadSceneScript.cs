/*
 * Keeps the screen awake and prepares an interstitial ad. It also loads scene build index 1
 * asynchronously with activation held back. The coroutine passes load progress into _fillTarget
 * until it reaches 0.9, then sets the target to 1. Update moves the bar toward _fillTarget at
 * ProgressBarSpeed per second, and the scene is activated once the bar equals 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneScript : MonoBehaviour
{
    public float ProgressBarSpeed =2;
    public UISlider LoadingProgressBar;

    protected float _fillTarget;
    private AsyncOperation _asyncOperation;

    /// <summary>
    /// This flag makes the ad show at most once, the first time it is ready after the bar passes
    /// 0.3.
    /// </summary>
    bool isShowAds;
    void Start ()
    {
        //不要讓螢幕睡著
        Screen.sleepTimeout = SleepTimeout.NeverSleep; 
        GoogleMobileAd.StartInterstitialAd();
        GoogleMobileAd.LoadInterstitialAd();
        LoadGame();
    }

    //ProgressBar
    protected virtual void Update()
    {
        LoadingProgressBar.value = Approach(LoadingProgressBar.value, _fillTarget, Time.deltaTime * ProgressBarSpeed);

 
        if (LoadingProgressBar.value > 0.3f && GoogleMobileAd.IsInterstitialReady && !isShowAds)
        {
            isShowAds = true;
            GoogleMobileAd.ShowInterstitialAd();
        }
    }

    public void LoadGame()
    {
        StartCoroutine(LoadAsynchronously());
    }

    protected virtual IEnumerator LoadAsynchronously ()
    {        
        LoadingProgressBar.value = 0;
        _asyncOperation=SceneManager.LoadSceneAsync (1);
        _asyncOperation.allowSceneActivation = false;
        
        while(_asyncOperation.progress < 0.9f)
        {
            _fillTarget = _asyncOperation.progress;            
            yield return null;
        }
        
        _fillTarget = 1f;
        // This exact equality check works only because Approach returns the target itself once it
        // would overshoot.
        while(LoadingProgressBar.value != _fillTarget)
        {
            yield return null;
        }
        _asyncOperation.allowSceneActivation = true;
    }

    private void SetLoadingPercentage(float silder_num)
    {
        // This writes to a UISlider on this GameObject, not to LoadingProgressBar.
        gameObject.GetComponent<UISlider>().value = silder_num;
    }
    /// <summary>
    /// Moves from toward to by amount and clamps at to. For example, Approach(0.95, 1, 0.1) gives 1
    /// rather than 1.05. When from equals to, the result is to.
    /// </summary>
    public static float Approach(float from, float to, float amount)
    {
        if (from < to)
        {
            from += amount;
            if (from > to)
            {
                return to;
            }
        }
        else
        {
            from -= amount;
            if (from < to)
            {
                return to;
            }
        }
        return from;
    }

    
}
