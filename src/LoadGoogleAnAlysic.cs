/*
 * Starts an analytics session on awake with full logging and the platform keys set in the
 * Inspector, then keeps the screen from sleeping.
 */
using Analytics;
using UnityEngine;


public class LoadGoogleAnAlysic : MonoBehaviour {
    [Header("Flurry Settings")]
    [SerializeField] private string _iosApiKey = string.Empty;
    [SerializeField] private string _androidApiKey = string.Empty;

    private void Awake() {

        IAnalytics flurry = MonoSingleton<Flurry>.Instance;
        flurry.SetLogLevel(LogLevel.All);
        flurry.StartSession(_iosApiKey, _androidApiKey);
    }

    private void Start() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

}
