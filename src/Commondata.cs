using UnityEngine;

public class Commondata 
{
	public static bool isFirstLoadGame = true;
	public static bool is_game_show = true;//is the game showing now?.

	/// <summary>
	/// Counts video views; the coin check depends on it.
	/// </summary>
	public static int vedio_count = 0;//how many times have watch the video,use for get check coin.
	public static int downbuttonAds_count = 0;//record the times whether touching the adsbutton.
	public static int downbuttonAdsShow_count = 1;//record the show time of the button.

	/// <summary>
	/// Each row holds the name, beats per minute and interval, all as strings, so callers must
	/// parse the numbers.
	/// </summary>
	public static string[,] music_list = new string[,]{{"Hey Now","160","2.10"},//music list,name,bpm,interval. in game show panel.
		{"Drinks On The Bar","180","2.55"},
		{"Beat Your Competition","190","2.53"}
	}; 
	
	/// <summary>
	/// Returns whether the mouse is over a uGUI element.
	/// </summary>
	/// <value><c>true</c> if this instance is mouse ove UG U; otherwise, <c>false</c>.</value>
	public static bool IsMouseOveUGUI{
		get{
			// With no EventSystem in the scene, the pointer is reported as not over the UI.
			if(UnityEngine.EventSystems.EventSystem.current == null )
				return false;

			if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()){
				return true;
			}else{
				return false;
			}
		}
	}
}
