/*
 * Loads the scene saved by SaveGameInfor, or DefaultSceneName when none is saved, while a progress
 * bar counts up. Ad setup also starts here. Awake initializes the ad SDK only if it is not ready
 * yet. Start chooses the scene and begins StartLoading. StartLoading advances the bar by 0.01 per
 * frame until it catches up with load progress, up to 0.9. It then counts the bar to 1 and allows
 * activation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class LoadingGameScene : MonoBehaviour
{
    private string WillLoadSceneName;
    public string DefaultSceneName = "LivingRoom_Scene";
    public UISlider mLoadingProgressBar;
    public int fps = 1;

    private AsyncOperation async;
    private AsyncOperation op;

    void Awake()
    {
        if (!GoogleMobileAd.IsInited)
        {
            GoogleMobileAd.Init();
        }
    }
    void Start()
    {

        // A null or empty saved name falls back to DefaultSceneName.
        if (string.IsNullOrEmpty(DAL.DALPetInfo.GetCurrentSence()))
        {
            WillLoadSceneName = DefaultSceneName;
        }
        else
        {
            WillLoadSceneName = DAL.DALPetInfo.GetCurrentSence();
        }

        StartCoroutine(StartLoading(WillLoadSceneName));
        GoogleMobileAd.StartInterstitialAd();
        GoogleMobileAd.LoadInterstitialAd();
    }


    void ShowAds()
    {       
        if (GoogleMobileAd.IsInterstitialReady)
        {
            GoogleMobileAd.ShowInterstitialAd();
        }
    }

    IEnumerator StartLoading(string scene)
    {
        op = SceneManager.LoadSceneAsync(scene);
        //當其為false時會在加載至90%時停止
        op.allowSceneActivation = false;

        float displayProgress = 0.0f;
        float toProgress = 0.0f;

        while (op.progress < 0.9f)
        {
            toProgress = op.progress;
            // A jump in progress from 0 to 0.5 takes about 50 frames of 0.01 steps to show.
            while (displayProgress < toProgress)
            {
                displayProgress += 0.01f;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }

            // Once load progress passes 0.3, an ad is tried on every pass. ShowAds shows one only
            // when an interstitial is ready.
            if (op.progress > 0.3f)
            {
                ShowAds();
               
            }
            // Waits a frame before the next pass, so the load can progress while the bar has caught up.
            yield return null;
        }

        // Progress stops at 0.9 while activation is held, so the bar is finished to 1 by hand
        // before the scene is activated.
        toProgress = 1;

        while (displayProgress < toProgress)
        {
            displayProgress += 0.01f;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }

        op.allowSceneActivation = true;
    }

    private void SetLoadingPercentage(float displayProgress)
    {
        mLoadingProgressBar.value=displayProgress;
    }

}
