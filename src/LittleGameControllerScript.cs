/*
 * Runs the mini-game hub and a character animator. GirlAnimationControl fires the Idle trigger
 * whenever the current state on layer 0 has played through. LittleGameController starts a game
 * only when the sleep stat is above its alert value: it shows a loading background, waits three
 * seconds and loads the scene. Otherwise it shows the no-strength label. Leaving the hub shows an
 * interstitial ad when one is ready, and the ad's close event then triggers the exit. A finished
 * rewarded video adds 100 to sleep and retries the chosen game.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GirlAnimationControl : MonoBehaviour
{
    public Animator gril_animator = null;
    void Start()
    {

    }

    void Update()
    {
        // normalizedTime counts completed passes of the state, so a 2-second clip 3 seconds in
        // gives 1.5, which is true here.
        if (IsAnimationPlaying())
        {
            PlayIdle();
        }
    }

    public bool IsAnimationPlaying()
    {
        if (gril_animator != null)
        {
            return gril_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
        }
        return false;
    }

    public void PLayWin()
    {
        // Unlike IsAnimationPlaying, the trigger methods do not check for null, so gril_animator
        // must be assigned.
        gril_animator.SetTrigger("Win");
    }

    public void PlayMiss()
    {
        gril_animator.SetTrigger("Miss");
    }

    public void PlayIdle()
    {
        gril_animator.SetTrigger("Idle");
    }
}

public class LittleGameController : MonoBehaviour
{
    public string[] SceneNames;
    public int CurrentGameIndex;
    public GameObject _loadbg;
    public GameObject _lablenostrenth;

    private string package_name1 = "game.funny.match.candy";
    private string package_name2 = "talking.mypretty.girl";

    // Use this for initialization
    void Start()
    {
        LittleGameData.Game_Start_Time = Time.time;
        // WaitForSeconds uses scaled time, so with timeScale 0 the three-second wait in
        // WaitLoadToLittleGame would never end.
        Time.timeScale = 1;
        // The integer Range excludes its upper bound and gives 0, 1 or 2, so the ad is prepared on
        // about one visit in three.
        if (Random.Range(0, 3) == 0)
        {
            InitInterstital();
        }

        // This throws if no "UI Root" object or either child path exists in the scene.
        GameObject root = GameObject.Find("UI Root");
        root.transform.Find("Background-Select the game/CandyMatch").gameObject.SetActive(false);
        root.transform.Find("Background-Select the game/OldGirl").gameObject.SetActive(false);

    }

    private void InitInterstital()
    {
        if (!GoogleMobileAd.IsInterstitialReady)
            GoogleMobileAd.LoadInterstitialAd();

        GoogleMobileAd.OnInterstitialClosed += OnInterstisialsClosed;
    }

    private void OnInterstisialsClosed()
    {
        ExitLittleGame();
    }

    void OnDestroy()
    {
        // The handler leaves the hub; once the hub is gone, a later ad closing must not run it.
        GoogleMobileAd.OnInterstitialClosed -= OnInterstisialsClosed;
    }

    void OnAdClosed(object sender, System.EventArgs args)
    {
        ExitLittleGame();
    }


    public void StartLittleGame(int gameIndex)
    {
        CurrentGameIndex = gameIndex;

        // When the value equals or falls below AlertValue, for example 20 against 20, no scene
        // loads and the method returns at once.
        if (DAL.DALPetStatus.GetStatusObj_Sleep().GetValue() <= DAL.DALPetStatus.GetStatusObj_Sleep().AlertValue)
        {
            if (_lablenostrenth)
            {
                _lablenostrenth.SetActive(true);
            }
            if (_loadbg != null)
            {
                _loadbg.SetActive(false);
            }
            return;
        }

        else
        {
            if (_lablenostrenth)
            {
                _lablenostrenth.SetActive(false);
            }
            if (_loadbg != null)
            {
                _loadbg.SetActive(true);
            }

            StartCoroutine(WaitLoadToLittleGame());
        }
    }

    IEnumerator WaitLoadToLittleGame()
    {
        yield return new WaitForSeconds(3);
        // This overwrites the value set in Start, so the recorded start is when the game scene
        // loads, not when the hub opened.
        LittleGameData.Game_Start_Time = Time.time;
        // CurrentGameIndex must be within SceneNames, or this throws IndexOutOfRangeException.
        SceneManager.LoadScene(SceneNames[CurrentGameIndex]);
    }

    public void BackToMainGame()
    {
        // When the ad shows, the exit waits for OnInterstisialsClosed, which is registered here
        // (once) also on visits where Start did not register it.
        if (GoogleMobileAd.IsInterstitialReady)
        {
            // Removing a handler that was never added does nothing, so this pair leaves exactly
            // one subscription.
            GoogleMobileAd.OnInterstitialClosed -= OnInterstisialsClosed;
            GoogleMobileAd.OnInterstitialClosed += OnInterstisialsClosed;
            GoogleMobileAd.ShowInterstitialAd();
        }
        else
        {
            ExitLittleGame();
        }

    }

    void ExitLittleGame()
    {
        SceneChangerBehaviourScript.Back();
    }


    public void WatchVedio()
    {
        ShowVideo();
    }

    public void ShowVideo()
    {
        Debug.Log("=====看视频=======");
        Debug.Log("====" + this.gameObject.name);
        // Only sends code "200" to the Android side; no stat is changed here.
        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "200");
    }

    public void FinshWatchVedio(ShowResult result)
    {
        // The result argument is not read. The retry repeats the sleep check, so if 100 does not
        // lift sleep above AlertValue, the label shows again.
        DAL.DALPetStatus.GetStatusObj_Sleep().AddValue(100);
        StartLittleGame(CurrentGameIndex);
    }

    public void CloseWatchVedio()
    {
        if (_lablenostrenth)
        {
            _lablenostrenth.SetActive(false);
        }
    }

    public void OpenUrlCandyMatch()
    {
    }

    public void OpenUrlOldGirl()
    {
    }
    void OpenGooglePlay(string packagename)
    {
    }
    public void FinshWatchVedioAds(string msg)
    {
        Debug.Log("-======得到");
        // Same reward and retry as FinshWatchVedio; the msg argument is not read.
        DAL.DALPetStatus.GetStatusObj_Sleep().AddValue(100);
        StartLittleGame(CurrentGameIndex);
    }


}
