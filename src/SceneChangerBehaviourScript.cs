/*
 * Component methods wired to UI clicks load scenes, and static methods behind them keep a short
 * shared history of scenes for going back. Click picks one of four routes from the inspector
 * flags, in order: go back, look up a hotspot name in a JSON map from Resources, load a scene with
 * history, or load a scene without history. Most click handlers first ignore clicks while
 * Commondata reports the pointer over UGUI, and some try an ad every few calls, choosing Unity Ads
 * video or a Google interstitial at random with the other as fallback. The history and hotspot map
 * are static, so every instance shares them.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.Advertisements;

public class SceneChangerBehaviourScript : MonoBehaviour
{
    public string _HotSpotName = "hs_init";
    public string _SceneName = "scene_init";
    public bool _IsBack = false;
    public bool _IsHotSpot = true;
    public bool _IsLogHistroy = true;
    public bool _NotChangeSameScene = true;

    public void ClickMethod()
    {
        // Returns early so a press on a UGUI element does not also change the scene.
        if (Commondata.IsMouseOveUGUI)
        {
            return;
        }
        if (Debug.isDebugBuild)
        {
			print("SceneChanger ClickMethod ...");
        }
        Click();
    }

    private void ShowAds()
    {
        // The counter resets only when an ad actually shows and then rises by one at the end.
        // After a shown ad it reads 1, 2 and then 3, so the next ad comes on the third call. If
        // neither network is ready, the count keeps rising and an ad is tried on every call.
        if (Commondata.vedio_count >= 3)
        {
            // The integer Range excludes its max, so this yields 0 or 1 with equal chance and
            // decides which network is tried first.
            if (Random.Range(0, 2) == 0)
            {
                if (Advertisement.IsReady("video"))
                {
                    //播放视频
                    Commondata.vedio_count = 0;
                    Advertisement.Show("video");
                }
                else if (GoogleMobileAd.IsInterstitialReady)
                {
                    GoogleMobileAd.ShowInterstitialAd();
                    Commondata.vedio_count = 0;
                }
            }
            else
            {
                if (GoogleMobileAd.IsInterstitialReady)
                {
                    GoogleMobileAd.ShowInterstitialAd();
                    Commondata.vedio_count = 0;
                }
                else if (Advertisement.IsReady("video"))
                {
                    //播放视频
                    Commondata.vedio_count = 0;
                    Advertisement.Show("video");
                }
            }
        }

        Commondata.vedio_count++;
    }

    private void ShowDownAds()
    {
        // Same pacing as ShowAds but with its own counter. downbuttonAdsShow_count also goes up
        // once for each ad that actually shows.
        if (Commondata.downbuttonAds_count >= 3)
        {
            if (Random.Range(0, 2) == 0)
            {
                if (Advertisement.IsReady("video"))
                {
                    //播放视频
                    Commondata.downbuttonAdsShow_count++;
                    Commondata.downbuttonAds_count = 0;
                    Advertisement.Show("video");
                }
                else if (GoogleMobileAd.IsInterstitialReady)
                {
                    GoogleMobileAd.ShowInterstitialAd();
                    Commondata.downbuttonAdsShow_count++;
                    Commondata.downbuttonAds_count = 0;
                }
            }
            else
        {
            if (GoogleMobileAd.IsInterstitialReady)
            {
                GoogleMobileAd.ShowInterstitialAd();
                Commondata.downbuttonAdsShow_count++;
                Commondata.downbuttonAds_count = 0;
            }
            else if (Advertisement.IsReady("video"))
            {
                    //播放视频
                    Commondata.downbuttonAds_count = 0;
                Commondata.downbuttonAdsShow_count++;
                Advertisement.Show("video");
            }
            }
        }

        Commondata.downbuttonAds_count++;
    }

    public void ClickMainSceneMethod()
    {
        if (Commondata.IsMouseOveUGUI)
        {
            return;
        }
        if (Debug.isDebugBuild)
        {
            print("SceneChanger ClickMethod ...");
        }
        // The ad attempt comes before the scene load that Click starts.
        ShowDownAds();
        Click();
        Debug.Log("=====game:" + gameObject.name);
    }

    public void FinshWatchVedio(ShowResult result)
    {
        switch (result)
        {
            // Only a fully watched ad goes on to Click; a skipped or failed ad leaves the scene
            // unchanged.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Click();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void ClickDanceMethed()
    {
        if (Commondata.IsMouseOveUGUI)
        {
            return;
        }
        if (Debug.isDebugBuild)
        {
			print("SceneChanger ClickMethod ...");
        }
        Click();
    }
	
	public void ARBackMethod(){
		if (Commondata.IsMouseOveUGUI)
		{
			return;
		}
		if (Debug.isDebugBuild)
		{
			print("AR SceneChanger ClickMethod ...");
		}
		ShowAds();
		Click();
	}

	public void DanceBackMethod(){
		if (Commondata.IsMouseOveUGUI)
		{
			return;
		}
		if (Debug.isDebugBuild)
		{
			print("Dance SceneChanger ClickMethod ...");
		}
		ShowAds();
		Click();
	}

    public void BackClickMethod()
    {
        if (Commondata.IsMouseOveUGUI)
        {
            return;
        }
        if (Debug.isDebugBuild)
        {
			print("SceneChanger BackClickMethod ...");
        }
        ShowAds();
        Back();
    }
    /// <summary>
    /// Unlike the other handlers, this one does not check for the pointer being over UGUI.
    /// </summary>
    public void SchoolBackClickMethod()
    {
        if (Debug.isDebugBuild)
        {
            print("SceneChanger BackClickMethod ...");
        }
        ShowAds();
        Back();
    }

    public bool Click()
    {
        if (Debug.isDebugBuild)
        {
			print("SceneChanger Click ...");
        }
        // The flags are checked in priority order: _IsBack overrides everything, and _IsHotSpot
        // overrides _SceneName. _IsLogHistroy only chooses between loading with or without
        // recording history.
        if (_IsBack)
        {
            return Back();
        }
        if (_IsHotSpot)
        {
            return GotoByHotSpotName(_HotSpotName, _NotChangeSameScene);
        }
        if (_IsLogHistroy)
        {
            return GotoScene(_SceneName, _NotChangeSameScene);
        }
        return GotoSceneWithoutHistory(_SceneName, _NotChangeSameScene);
    }

	// Use this for initialization
	void Start () {
        Init();

        Debug.Log("=======游戏===");

        // Hides ButtonGame when the path exists. Any exception, such as the NullReferenceException
        // when "UI Root" is absent, is swallowed so scenes without that path still start.
        try {
            GameObject.Find("UI Root").transform.Find("LevelUpRewards - Scene/BackGround-LevelUpRewards/ButtonGame").gameObject.SetActive(false);
        }
        catch (System.Exception)
        { }
    }

    /// <summary>
    /// Capacity of the back history; GotoScene drops the oldest entry to stay within it.
    /// </summary>
    static int s_max_scene_length = 5;
    static List<string> s_sceneHistoryList = new List<string>();
    /// <summary>
    /// These two starting entries are replaced by the JSON map the first time Init runs.
    /// </summary>
    static Dictionary<string, string> s_hotspotSceneDict = new Dictionary<string, string>{
        {"hot1", "scene1"},
        {"hot2", "scene2"}
    };
    static bool s_inited = false;

    public static void Init()
    {
        if (s_inited)
        {
            return;
        }

        ReInit();
    }

    public static void ReInit()
    {
        // The flag is set before loading. If the resource is missing, Resources.Load returns null
        // and reading .text throws, but Init will not retry because the flag is already set.
        s_inited = true;
        TextAsset localJsonStr = Resources.Load<TextAsset>("json/sceneChanger_hotSpot");
        s_hotspotSceneDict = JsonMapper.ToObject<Dictionary<string, string>>(localJsonStr.text);
    }

    public static string GetSceneNameByHotSpotName(string hotSpotName)
    {
        Init();
        if (s_hotspotSceneDict.ContainsKey(hotSpotName))
        {
            return s_hotspotSceneDict[hotSpotName];
        }
        return string.Empty;
    }

    public static bool GotoSceneWithoutHistory(string sceneName, bool notChangeSameScene)
    {
        Init();
        Debug.Log("sceneName: " + sceneName);

        Debug.Log("=======游戏===");

        // This scene name is never loaded through here; the call returns false, so GotoScene
        // records nothing.
        if (sceneName == "LittleGameSelector")
        {
            return false;
        }
		
		if(notChangeSameScene){
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == sceneName)
			{
				return false;
			}
		}
		
		// LoadScene finishes on a later frame, so the active scene is still the current one right
		// after this call.
		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
        return true;
    }

    public static bool GotoScene(string sceneName, bool notChangeSameScene)
    {
        if (!GotoSceneWithoutHistory(sceneName, notChangeSameScene))
        {
            return false;
        }

        // At 5 entries the oldest is removed before the add, so at most 5 are kept.
        if (s_sceneHistoryList.Count >= s_max_scene_length)
        {
            s_sceneHistoryList.RemoveAt(0);
        }

		// Because the load is still pending, this records the scene being left, which is the one
		// Back later returns to.
		s_sceneHistoryList.Add (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
        return true;
    }

    public static bool GotoByHotSpotName(string hotSpotName, bool notChangeSameScene)
    {
        Init();
        if (!s_hotspotSceneDict.ContainsKey(hotSpotName))
        {
            return false;
        }
        string sceneName = s_hotspotSceneDict[hotSpotName];
        // A hotspot mapped to an empty or null scene name counts as not found.
        if (string.IsNullOrEmpty(sceneName))
        {
            return false;
        }
        return GotoScene(sceneName, notChangeSameScene);
    }

    public static bool IsSceneHistroyEmpty()
    {
        return s_sceneHistoryList.Count == 0;
    }

    /// <summary>
    /// Pops the last entry and loads it without recording it and without the same-scene check. With
    /// history [A, B] it loads B and leaves [A]. An empty history returns false.
    /// </summary>
    public static bool Back()
    {
        Init();
        if (IsSceneHistroyEmpty())
        {
            return false;
        }
        
        int size = s_sceneHistoryList.Count;

            string sceneName = s_sceneHistoryList[size - 1];   
            s_sceneHistoryList.RemoveAt(size - 1);
        
        return GotoSceneWithoutHistory(sceneName, false);
    }

    public static void DbgPrintHistory()
    {
        print("***** sceneChange history List *****");
        foreach (string s in s_sceneHistoryList)
        {
            print(s);
        }
    }


}
