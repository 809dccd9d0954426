/*
 * Keeps one persistent instance that ages the pet's status values by real elapsed time and
 * schedules Android notifications while the app is away. Awake picks the starting time: the last
 * quit time, or now on first play or when the saved time is in the future. Every 15th frame Update
 * refreshes _CurrentStatus, where the check order of hunger, sleep and then happiness sets the
 * priority, and applies elapsed minutes once StatusCheckDurationSecond has passed. On pause it
 * forces an update, marks the game inactive and schedules notifications; on resume it clears them
 * and resets the character's action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Assets.SimpleAndroidNotifications;

public class StatusController : MonoBehaviour
{
    private static StatusController s_singleton = null;

    /// <summary>
    /// Time up to which status has already been aged; only UpdateAndSaveAllStatus moves it forward.
    /// </summary>
    private System.DateTime s_now;

    public string dbgLastTime;

	public string dbgCurrentTime;
	
	public string dbgNextTime;

    public string dbgSleep;

    private DAL.DALPetStatus S_happy;
    private DAL.DALPetStatus S_hunger;
    private DAL.DALPetStatus S_clean;
    private DAL.DALPetStatus S_sleep;

    public enum EnumStatus
    {
        DEFAULT, WANTEAT, WANTSLEEP, NOTHAPPY
    }

    public StatusController.EnumStatus _CurrentStatus = EnumStatus.DEFAULT;

    void Awake()
    {
        if (s_singleton != null)
        {
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(gameObject);
        s_singleton = this;
        enabled = true;

        DAL.DALPetInfo.Load();

        System.DateTime now = System.DateTime.Now;

        if (DAL.DALPetInfo.IsFirstTimePlay())
        {
            s_now = now;
            print("StatusController: IsFirstTimePlay, s_now is now " + s_now);
        }
        else if (DAL.DALPetInfo.LastGameQuitTime > now )
        {
            s_now = now;
            print("StatusController: LastGameQuitTime > now, s_now is now " + s_now);
        }
        else
        {
            // Starting from the quit time makes the first update apply the time spent offline.
            s_now = DAL.DALPetInfo.LastGameQuitTime;
            print("StatusController: s_now is LastGameQuitTime " + s_now);
        }

        if (S_sleep == null)
        {
            S_sleep = DAL.DALPetStatus.GetStatusObj_Sleep();
        }

        if (S_hunger == null)
        {
            S_hunger = DAL.DALPetStatus.GetStatusObj_Hunger();
        }

        if (S_happy == null)
        {
            S_happy = DAL.DALPetStatus.GetStatusObj_Happy();
        }
    }

    public static StatusController GetSingleton()
    {
        return s_singleton;
    }

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
		if (Time.frameCount % 15 != 0)
        {
            return;
        }

		CalculateCurrentStatus ();

        UpdateAndSaveAllStatus();
	}

	void CalculateCurrentStatus(){
		if (!DAL.DALPetStatus.IsLoaded())
		{
			return;
		}

		if (S_hunger.IsAlertValue())
		{
			_CurrentStatus = EnumStatus.WANTEAT;
			return;
		}

		// The sleep alert is ignored while the pet is already asleep.
		if (!DAL.DALPetInfo.IsSleeping() && S_sleep.IsAlertValue())
		{
		    _CurrentStatus = EnumStatus.WANTSLEEP;
            return;
		}
		
		if (S_happy.IsAlertValue())
		{
			_CurrentStatus = EnumStatus.NOTHAPPY;
            return;
		}
		
		_CurrentStatus = EnumStatus.DEFAULT;
	}

	void CaluateAndScheduleNotification()
	{
		print("SendNotifier");
		
		CalculateCurrentStatus ();

		string key = null;
		// When a status is already alerting, this 1 second is raised to 600 below, so the notice
		// comes after ten minutes.
		int seconds = 1;
		
		if(_CurrentStatus == EnumStatus.WANTSLEEP){
			key = "Wantsleep";
		}else if(_CurrentStatus == EnumStatus.WANTEAT){
			key = "Wanteat";
		}else if(_CurrentStatus == EnumStatus.NOTHAPPY){
			key = "Nothappy";
		}else{
			// While the pet sleeps, the huge value keeps sleep from ever being the soonest alert.
			float[] minutes2alert = {
				DAL.DALPetInfo.IsSleeping()?100000000f:S_sleep.CalMinutesToAlertValue(), 
				S_hunger.CalMinutesToAlertValue(), 
				S_happy.CalMinutesToAlertValue()
			};
			
			print("minutes2wantsleep:" + minutes2alert[0] + " minutes2wanteat:" + minutes2alert[1] + " minutes2nothappy:" + minutes2alert[2]);
			int min = 0;
			// Finds the index of the smallest value. Ties keep the earlier index, so {20, 20, 50}
			// gives 0, which is Wantsleep.
			for(int i=1;i<minutes2alert.Length;i++){
				if(minutes2alert[i] < minutes2alert[min]){
					min = i;
				}
			}
			
			print("min is "+min + " v:" + minutes2alert[min]);
			
			switch (min) {
			case 0:
				key = "Wantsleep";
				break;
			case 1:
				key = "Wanteat";
				break;
			case 2:
				key = "Nothappy";
				break;
			default:
				break;
			}
			
			// 12.5 minutes gives 12.5 × 60 + 1 = 751 seconds. 0.2 minutes gives 13 seconds, which
			// the floor below raises to 600.
			seconds = Mathf.CeilToInt(minutes2alert[min] * 60 + 1);
		}
		
		if(seconds < 600){
			seconds = 600;	
		}
		
		string title = DAL.DALPetInfo.PetName;
		string content = LocalizationManager.GetTermTranslation(key);
		
		print(string.Format("notify {0} after {1} seconds, [{2}]",
				     "<"+key+">" + content
				     , seconds
				     , title ));

        // A missing translation skips both the status notice and the upgrade notices below.
        if (content == null) return;

        NotificationManager.SendWithAppIcon (System.TimeSpan.FromSeconds (seconds), title, content, new Color (0, 0.6f, 1), NotificationIcon.Message, false);

        // Adds one notice for each upgrading item whose id resolves, timed to that item's
        // remaining seconds.
        if (ItemUpgradeController.UpgradingCount > 0) {
            ICollection<ItemUpgradeController.KV> updatingDict = ItemUpgradeController.CalALlUpdateingData();
            foreach (ItemUpgradeController.KV kv in updatingDict) {
                DAL.DALPetItem item = DAL.DALPetItem.GetObjById(kv.itemId);
                if (item == null) {
                    continue;
                }
                content = item.GetItemName() + " " + LocalizationManager.GetTermTranslation("Upgraded");
                seconds = kv.seconds;
                NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(seconds), title, content, new Color(0, 0.6f, 1), NotificationIcon.Message, false);
            }
        }
	}

    void ClearNotification()
    {
        print("ClearNotifier");
        NotificationManager.CancelAll();
	}

	void UpdateAndSaveAllStatus(bool immediate = false)
	{
        System.DateTime now = System.DateTime.Now;
		float seconds = (float)(now - s_now).TotalSeconds;
		// Normal calls wait until StatusCheckDurationSecond has passed. Immediate calls, used on
		// pause and quit, always apply the elapsed time.
		if (!immediate && seconds < DAL.DALPetInfo.StatusCheckDurationSecond)
		{
			return;
		}
		s_now = now;

        DAL.DALPetStatus.UpdateStatusByMinutes(seconds / 60f, DAL.DALPetInfo.IsSleeping(), "S_sleep" );
        // A full sleep value ends sleep automatically.
        if (this.S_sleep.IsFullValue() && DAL.DALPetInfo.IsSleeping())
		{
			DAL.DALPetInfo.SetSleeping(false);
		}
        CalculateCurrentStatus();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Only the singleton acts, so a duplicate cannot age status or schedule notices a second
		// time.
		if (this != s_singleton)
		{
			return;
		}

		// Status is aged first, so notifications are scheduled from current values.
		UpdateAndSaveAllStatus (true);

        if (Debug.isDebugBuild)
        print (System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " OnApplicationPause " + pauseStatus);
		if (!pauseStatus) {
			DAL.DALPetInfo.GameActive ();
			
			ClearNotification ();

            GLIptController ipt = Object.FindObjectOfType<GLIptController> ();
			if (ipt != null) {
				ipt.ResetCharaterAction ();
            }
		} else {
			DAL.DALPetInfo.GameInactive ();
			
			CaluateAndScheduleNotification ();
        }
	}
	
	void OnApplicationQuit()
	{
		if (this != s_singleton)
		{
			return;
		}
		
		UpdateAndSaveAllStatus(true);
	}
}
