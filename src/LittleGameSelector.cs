using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps one persistent selector across scene loads and builds up play time and coins over a
/// session. StartLittleGame records the start time and loads a game scene. EndLittleGame turns the
/// elapsed whole minutes into coins, capped at 50, and reloads the selector scene. BackToMainGame
/// destroys the selector and pays out happiness and coins.
/// </summary>
public class LittleGameSelector : MonoBehaviour
{
    public string[] GameNames;
    public string[] SceneNames;
    public float _size = 200.0f;

    public int CurrentGameIndex;

    static private LittleGameSelector singleton;
    static private int s_coinsCount = 0;
    static private float s_startTime = 0;
    static private float s_totalGameTime = 0;
    static private string s_littleGameSelectorName;

    // Use this for initialization
    void Start()
    {
        // Reloading the selector scene creates a second copy. That copy removes only its own
        // component, so the session totals in the statics stay intact.
        if (singleton != null && singleton != this)
        {
            Destroy(this);
            return;
        }

        singleton = this;
        // Stored so EndLittleGame can return to this scene after any game.
        s_littleGameSelectorName = SceneManager.GetActiveScene().name;
        s_totalGameTime = 0;
        s_startTime = 0;
        s_coinsCount = 0;

        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartLittleGame(int gameIndex)
    {
        CurrentGameIndex = gameIndex;
        s_startTime = Time.time;
        SceneManager.LoadScene(SceneNames[gameIndex]);
    }

    public void EndLittleGame()
    {
        float gameTime = Time.time - s_startTime;
        // The cast truncates, so 150 s gives 2 coins and 59 s gives none; leftover seconds are not
        // carried over.
        s_coinsCount += (int)(gameTime / 60);
        if (s_coinsCount >= 50)
        {
            s_coinsCount = 50;
        }
        s_totalGameTime += gameTime;
        SceneManager.LoadScene(s_littleGameSelectorName);
    }

    void OnGUI()
    {
    }

    public void BackToMainGame()
    {
        singleton = null;
        Destroy(this.gameObject);
        SceneChangerBehaviourScript.Back();
        // Happiness grows by total seconds divided by 5, so 300 s adds 60. The statics are reset
        // only when a new selector starts.
        DAL.DALPetStatus.GetStatusObj_Happy().AddValue(s_totalGameTime / 5);
        DAL.DALPetExp.AddCoin(s_coinsCount);
    }
}
