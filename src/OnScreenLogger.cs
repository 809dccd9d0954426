/*
 * Captures Unity log messages into a capped list that OnGUI draws as green labels while on-screen
 * logging is on. The first instance survives scene loads and subscribes HandleLog to
 * Application.logMessageReceived, and later instances remove their own component. Errors and
 * exceptions are also counted and sent to GLConsole with their stack trace, whatever the toggle
 * says. The static Start, Stop and Toggle methods flip the flag on that first instance and do
 * nothing before it exists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class OnScreenLogger : MonoBehaviour
{
    private static OnScreenLogger s_singleton = null;

    public int loggedCount = 0;

    public int onScreenLogged = 0;

    public bool UseOnScreenLog = true;

    public List<string> m_onScreenLogs = new List<string>();

    public int ONSCREENSHOWMAX = 20;

    void Awake()
    {
        if (s_singleton != null)
        {
            // Destroy(this) removes only this component; the duplicate's GameObject stays.
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(gameObject);

        Application.logMessageReceived += HandleLog;

        s_singleton = this;

        enabled = true;
    }

    public static OnScreenLogger GetSingleton()
    {
        return s_singleton;
    }

    public static void StartLog()
    {
        if (s_singleton != null)
        {
            s_singleton.UseOnScreenLog = true;
        }
    }

    public static void StopLog()
    {
        if (s_singleton != null)
        {
            s_singleton.UseOnScreenLog = false;
        }
    }
    public static void ToggleLog()
    {
        if (s_singleton != null)
        {
            s_singleton.UseOnScreenLog = !s_singleton.UseOnScreenLog;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
        {
            loggedCount++;

            GLConsole.Log(logString + "\n" + stackTrace);
        }

        if (UseOnScreenLog)
        {
            onScreenLogged++;

            m_onScreenLogs.Add(Time.time + " : " + logString);

            // Drops the oldest entries from the front. With a max of 20 and 21 entries, one is
            // removed.
            if (m_onScreenLogs.Count > ONSCREENSHOWMAX)
            {
                m_onScreenLogs.RemoveRange(0, m_onScreenLogs.Count - ONSCREENSHOWMAX);
            }
        }
    }

    void OnGUI()
    {
        if (UseOnScreenLog)
        {
            GUI.skin.label.normal.textColor = new Color(0, 0.5f, 0);

            foreach (string s in m_onScreenLogs)
            {
                GUILayout.Label(s);
            }
        }
    }

}
