/*
 * Sets up the game once per run: the first instance survives scene loads and calls each
 * subsystem's Init and data Load in a fixed order before the game-start hook, while later
 * instances remove their own component. It also keeps the screen awake and handles the Escape key
 * in the room scenes by closing the open panel or quitting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DAL;

public class InitController : MonoBehaviour 
{	
	private static InitController s_singleton;
	
	private static bool s_inited = false;
	
	void Awake () { 
		// Only the component is destroyed; the duplicate's GameObject stays.
		if( s_inited ) { UnityEngine.Object.Destroy(this); return; }
		
		GameObject.DontDestroyOnLoad( gameObject );
		s_singleton = this;
		this.enabled = true;
		
		InitController.Init();
	}
	
	private static void Init(){
		if( s_inited ) 
			return; 
		// The flag is set before the loads so that nothing reached from them can run them a second
		// time.
		s_inited = true; 
		TouchSpot.Init();
		GLAniController.Init();
		SceneChangerBehaviourScript.Init();
		//Load Data.
        DALPetInfo.Load();
		//经验值升级表
		DALPetExp.Load();
		//Load Pet Status.
		DALPetStatus.Load();
		// Load Item.
		DALPetItem.Load();
		// Load Item Type.
		DALItemType.Load();
		// Load Event.
		DALEvent.Load();
		// Load Resources.
		ResourceMgr.Load();
		//test
		DALEvent.TestData();		
		DALPetInfo.GameStart();
	}
	
	public static InitController GetSingleton(){
		return s_singleton;
	}
	
	
	// Use this for initialization
	void Start () 
	{
		//禁止睡眠
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	bool is_escape = false;
	void Update () 
	{
		// GetKey stays true while the key is held, so is_escape blocks repeats until WaitToTrue
		// clears it one second later.
		if (!is_escape && Input.GetKey (KeyCode.Escape))
		{
			is_escape = true;
			// Escape closes the More Apps panel first, then the game-show panel, and quits only
			// when neither is showing; in other scenes it only starts the one-second wait.
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="LivingRoom_Scene" || 
				UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="DiningRoom_Scene" || 
				UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="BedRoom_Scene" || 
				UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="MakeUpRoom_Scene" || 
				UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="CloakRoom_Scene")
			{
				if(MoreApp.instance && MoreApp.instance.IsShow  == true)
				{
					MoreApp.instance.closeMoreAppPanel();
				}else if(UIGameShow.instance && UIGameShow.instance.IsShow == true)
				{
					UIGameShow.instance.Close();
				}else
				{
					Application.Quit();
					DALPetInfo.GameQuit();
				}
			}
			
			StartCoroutine(WaitToTrue());
		}
	}
	
	IEnumerator WaitToTrue()
	{
		yield return new WaitForSeconds(1);
		is_escape = false;
	}
	
	void OnDestoy () { 
		if( this != s_singleton ) 
			return; 
	}
}
