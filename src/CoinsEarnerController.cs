/*
 * Turns increases in pet status values into coins. Once a second each status is compared with a
 * stored baseline, and a per-status list of thresholds loaded once from a JSON resource decides
 * how many coins the increase is worth. Coins pile up in a single scene instance reached through a
 * lazily found static accessor, and ExtractCoins hands them out and resets the count.
 */
using UnityEngine;
using System.Collections.Generic;
using DAL;

public class CoinsEarnerController : MonoBehaviour {
	[System.Serializable]
	public class Rule 
	{
		public int ValueIncreased;
		public int GivenCoins;
	}
	
	private static bool s_m_inited = false;
	private static CoinsEarnerController s_m_singleton;
	
	private static CoinsEarnerController singleton
	{
		get{ 
			if(s_m_singleton == null) 
			{
				
				s_m_singleton = GameObject.FindObjectOfType<CoinsEarnerController>(); 
				s_m_singleton.Init ();
			} 
			return s_m_singleton;
		}
	}
	
	private void Init(){
		
		if( singleton != this ) 
		{ 
			UnityEngine.Object.Destroy(this); 
			return; 
		} 
		s_m_inited = true; 
		LoadRules();
		List<DALPetStatus> all = DALPetStatus.AllList();
		// The baselines are rebuilt only when missing or when the number of statuses has changed.
		if(this.LastStatusValues==null||this.LastStatusValues.Length!=all.Count)
		{
			LastStatusValues = new float[all.Count];
			for(int i = 0 ; i < all.Count ; ++i) 
			{
				LastStatusValues[i] = all[i].GetValue();
			}
		}
	}
	
	void Start(){
		Init();
	}
	
    public float NextRefreshTime;
	public float[] LastStatusValues;
	public int CoinsEarned;
    // Update is called once per frame
    void Update () {
		if( Time.time < this.NextRefreshTime ) 
			return;
		this.NextRefreshTime = Time.time + 1.0f;
		RefreshCoins();
	}
	
	private void RefreshCoins()
	{
		List<DALPetStatus> all = DALPetStatus.AllList();
		for(int i = 0 ; i < all.Count ; ++i) 
		{
			float value = all[i].GetValue();
			// s_rules[i] belongs to the same index as status i, and its thresholds are walked in
			// order until one is higher than the increase. With rules {5,1},{10,2}: an increase of
			// 12 earns 3 coins and moves the baseline; an increase of 3 matches nothing, so the
			// baseline stays and later increases keep adding onto it.
			float diff = value - this.LastStatusValues[i];
			bool fullCheck = false;
			if(diff>0)
			{
				foreach(Rule rule in s_rules[i])
				{
					if(rule.ValueIncreased<=diff)
					{
						CoinsEarned += rule.GivenCoins;
						fullCheck = true;
					}else{
						break;
					}
				}				
			}else{
				// A drop or no change resets the baseline at once, so only growth from the new
				// value counts.
				fullCheck = true;
			}
			
			if(fullCheck){
				LastStatusValues[i] = all[i].GetValue();
			}
		}		
	}
	
	/// <summary>
	/// Returns the coins collected so far and sets the count back to zero.
	/// </summary>
	public static int ExtractCoins(){
		int coins = singleton.CoinsEarned;
		singleton.CoinsEarned = 0;
		return coins;
	}
	
	public static bool IsEarned(){
		return singleton.CoinsEarned>0;
	}
	
	public static void AddCoins(int coinsCount) {
		singleton.CoinsEarned += coinsCount;
	}
	public static int CheckCoins(int coinsCount){
		return singleton.CoinsEarned;
	}
	
	private static Rule[][] s_rules;
	private static bool s_m_isloaded = false;
	private static void LoadRules(){
		if(s_m_isloaded){
			return;
		}
		s_m_isloaded = true;
		// Rule[][] holds one rule list per status, read once per run of the program.
		TextAsset assetObj = Resources.Load<TextAsset>("json/coinsEarner");
		
		s_rules = LitJson.JsonMapper.ToObject<Rule[][]>(assetObj.text);
	}
}
