/*
 * Counts down item upgrade timers in real clock time and stores them in a JSON file, so upgrades
 * keep running across restarts. A lazily found single instance holds the timers by item id. Every
 * fifteenth frame the whole seconds since the last tick are taken off each timer, finished ids
 * move to a completed list that callers drain with ExtractUpgradedItemIdList, and the state is
 * saved. At most one upgrade runs at a time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DAL;

/// <summary>
/// 升级 每次GetComponent时，开始倒数，需要存储到文件 以便下次进入游戏时继续升级
/// </summary>
public class ItemUpgradeController : MonoBehaviour 
{
	
	private static bool s_m_inited = false;
	private static ItemUpgradeController s_m_singleton;
	private static ItemUpgradeController singleton
	{
		get{ 
			if(s_m_singleton == null) 
			{
				s_m_singleton = GameObject.FindObjectOfType<ItemUpgradeController>(); 
				s_m_singleton.Init ();
			} 
			return s_m_singleton;
		}
	}
        
	public DateTime _lastTime;
	/// <summary>
	/// Item id to remaining seconds; the KV objects are changed in place while ticking.
	/// </summary>
	private Dictionary<string , KV> m_dict_upgradeTime = new Dictionary<string, KV>();
	[Serializable]
	public class KV{
		public string itemId;
		public int seconds;
        public KV(string id,int sec){
			itemId = id;
			seconds = sec;
		}
		public override string ToString ()
		{
			return itemId +"\t:" + seconds;
		}
	}
	
	public List<string> _upgradedItemList = new List<string>();
		
	public static int UpgradingCount
	{
		get{return singleton.m_dict_upgradeTime.Count;}
	}
	
	public static int UpgradedCount
	{
		get{return singleton._upgradedItemList.Count;}
	}	
	
	public static bool IsAnyItemUpgradeComplete(){
		return singleton._upgradedItemList.Count>0;
	}
	
	/// <summary>
	/// The caller takes ownership of the current list, and a fresh empty list takes its place.
	/// </summary>
	public static List<string> ExtractUpgradedItemIdList(){
		List<string> res = singleton._upgradedItemList;
		singleton._upgradedItemList = new List<string>();
		return res;
	}
	
	public static bool IsUpgrading(string itemid)
	{
		return singleton.m_dict_upgradeTime.ContainsKey(itemid);
	}
	
	//test
	public static ICollection<KV> CalALlUpdateingData()
	{
		return singleton.m_dict_upgradeTime.Values ;
	}
	
	/// <summary>
	/// An id that is not upgrading makes the lookup throw, and 0 is returned instead.
	/// </summary>
	public static int GetSecondsToCompelete(string itemid){
		try{
       		return singleton.m_dict_upgradeTime[itemid].seconds;
		}
        catch{
            return 0;
        }
	}    
	
	/// <summary>
	/// Once the only slot is taken, any further id is refused, including one already upgrading,
	/// until it completes.
	/// </summary>
	public static bool AddUpgradingItem(string itemid,int seconds)
	{
		if(UpgradingSoltIsFull())
		{
			return false;
		}
		singleton.m_dict_upgradeTime[itemid] = new KV(itemid , seconds);
		return true;
	}
	
	public static bool UpgradingSoltIsFull()
	{
		return MAX_CONCURRENT_UPGRADING_COUNT <= singleton.m_dict_upgradeTime.Count;
	}
		
	private const int MAX_CONCURRENT_UPGRADING_COUNT = 1;
	
	private  void Init()
	{
		if( singleton != this ) { UnityEngine.Object.Destroy(this); return; }
		// s_m_inited keeps the file load and the DontDestroyOnLoad call to one time per run.
		if( s_m_inited ) return; s_m_inited = true;
		GameObject.DontDestroyOnLoad( gameObject );
		
		_lastTime = System.DateTime.Now;
		LoadData();
	}
	
	private string FILE_PATH
	{
		get{return DB.PlatformHelper.PersistenceDataPath() + "/iuc";}
	}
	
	private void LoadData(){
	    LitJson.JsonData jo = DB.DBJsonStorage.LoadConfig(FILE_PATH);
		m_dict_upgradeTime.Clear();
		/* reload all */
		try{
		// The saved last tick time replaces the clock time, so the first tick after a restart also
		// counts the time the game was closed: saved 10:00:00 with 300 seconds left and a restart
		// at 10:02:00 leaves 180 seconds.
		_lastTime = System.DateTime.Parse((string)jo["lastTime"]);
		LitJson.JsonData dictUpData = jo["upgradeTime"];
        foreach(string itemId in dictUpData.Keys){
			AddUpgradingItem(itemId,(int) dictUpData[itemId]);
		}
		}catch{
			// Any failure, such as no file or a missing key, writes the current state out,
			// creating the file.
			SaveData ();
		} 
	}
	
	private void SaveData(){
		LitJson.JsonData dictJson = new LitJson.JsonData();
		dictJson.SetJsonType(LitJson.JsonType.Object);
		foreach(string itemId in m_dict_upgradeTime.Keys)
		{
			dictJson[itemId] = m_dict_upgradeTime[itemId].seconds;
		}
		LitJson.JsonData jo = new LitJson.JsonData();
		jo["lastTime"] = _lastTime.ToString("yyyy-MM-dd HH:mm:ss");
		jo["upgradeTime"] = dictJson;
		DB.DBJsonStorage.SaveConfig(FILE_PATH,jo);
	}
	
	//------------Unity
	void Start(){
		Init();
	}
	
	void Update () {
		//每15次间隔，约1/4秒
		if(Time.frameCount % 15 != 0)
		{
			return;
		}
		DateTime nowTime = DateTime.Now;
		// Only whole seconds count, and _lastTime jumps to now, so 1.9 seconds removes 1 second.
		int s = (int)(nowTime-_lastTime).TotalSeconds;
		if(s<0){
			//防止系统时间发生修改
			_lastTime = nowTime;
		}
		// A backward clock change has already reset _lastTime, so it returns here without counting
		// anything.
		if(s<1)//最小计步设定为?.
		{
			return;			
		}
		_lastTime = nowTime;
		bool _flagSaveData = false;
		// Ids that finished are removed after the loop because the dictionary cannot change while
		// its keys are being enumerated.
		foreach(string itemId in m_dict_upgradeTime.Keys)
		{
			_flagSaveData = true;
			int rem_seconds = m_dict_upgradeTime[itemId].seconds - s;
			if(rem_seconds<=0)//消除负值，防止用户修改系统时间
			{
				//完成
				_upgradedItemList.Add (itemId);
			}
			else{
				m_dict_upgradeTime[itemId].seconds = rem_seconds;
			}
		}		
		// The list may still hold ids extracted earlier only if nobody drained it; removing an id
		// that is already gone has no effect.
		foreach(string itemId in _upgradedItemList)
		{
			m_dict_upgradeTime.Remove(itemId);
		}
		// Saves on every tick where any item was upgrading, even one that only just finished.
		if(_flagSaveData){
			SaveData();			
		}
	}	
}
