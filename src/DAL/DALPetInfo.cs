using System;
using LitJson;

namespace DAL{
	/// <summary>
	/// The pet's name, settings, sleep state, current scene and last quit time, saved to
	/// &lt;persistent&gt;/pi as {"name","useSound","sleeping","scene","lastQuitTime"}. Moving and sitting on
	/// the sofa are not saved.
	/// </summary>
	public static class DALPetInfo {

		public const string DEFAULT_PET_NAME = "Pet";
		private const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

		/// <summary>Seconds between regular status updates (StatusController).</summary>
		public static float StatusCheckDurationSecond = 10f;

		private static string s_m_name = DEFAULT_PET_NAME;
		private static bool s_m_useSound = true;
		private static bool s_m_sleeping = false;
		private static string s_m_scene = string.Empty;
		private static DateTime s_m_lastQuitTime = DateTime.Now;
		// True when no save existed at load: this run is the first one.
		private static bool s_m_firstTime = true;
		private static bool s_m_moving = false;
		private static bool s_m_sitSofa = false;

		#region load
		private static bool s_m_isloaded = false;

		private static string FILE_PATH
		{
			get { return DB.PlatformHelper.PersistenceDataPath() + "/pi"; }
		}

		public static void Load(){
			if (!s_m_isloaded){
				ReLoad();
			}
		}

		public static void ReLoad()
		{
			s_m_isloaded = true;
			JsonData saved = DB.DBJsonStorage.LoadConfig(FILE_PATH);
			s_m_firstTime = saved == null;
			s_m_name = DB.DBJsonStorage.GetString(saved, "name", DEFAULT_PET_NAME);
			s_m_useSound = DB.DBJsonStorage.GetBool(saved, "useSound", true);
			s_m_sleeping = DB.DBJsonStorage.GetBool(saved, "sleeping", false);
			s_m_scene = DB.DBJsonStorage.GetString(saved, "scene", string.Empty);
			DateTime t;
			string time = DB.DBJsonStorage.GetString(saved, "lastQuitTime", null);
			if (time != null && DateTime.TryParseExact(time, TIME_FORMAT, null, System.Globalization.DateTimeStyles.None, out t))
			{
				s_m_lastQuitTime = t;
			}
			else
			{
				s_m_lastQuitTime = DateTime.Now;
			}
		}

		private static void Save()
		{
			JsonData jo = new JsonData();
			jo["name"] = s_m_name;
			jo["useSound"] = s_m_useSound;
			jo["sleeping"] = s_m_sleeping;
			jo["scene"] = s_m_scene;
			jo["lastQuitTime"] = s_m_lastQuitTime.ToString(TIME_FORMAT);
			DB.DBJsonStorage.SaveConfig(FILE_PATH, jo);
		}
		#endregion load

		#region name and settings
		public static string PetName
		{
			get { return GetPetName(); }
		}

		public static string GetPetName(){
			Load();
			return s_m_name;
		}

		public static void SetPetName(string name){
			Load();
			s_m_name = name;
			Save();
		}

		public static bool UseSound
		{
			get { Load(); return s_m_useSound; }
			set { Load(); s_m_useSound = value; Save(); }
		}
		#endregion

		#region state
		public static bool IsSleeping(){
			Load();
			return s_m_sleeping;
		}

		public static void SetSleeping(bool sleeping){
			Load();
			if (s_m_sleeping == sleeping) return;
			s_m_sleeping = sleeping;
			Save();
		}

		public static bool IsMoving(){ return s_m_moving; }

		public static void SetMoving(bool moving){ s_m_moving = moving; }

		public static bool IsSitSoFa(){ return s_m_sitSofa; }

		public static void SetSitSoFa(bool sit){ s_m_sitSofa = sit; }

		public static string GetCurrentSence(){
			Load();
			return s_m_scene;
		}

		public static void SetCurrentSence(string sceneName){
			Load();
			s_m_scene = sceneName;
			Save();
		}
		#endregion

		#region session times
		public static bool IsFirstTimePlay(){
			Load();
			return s_m_firstTime;
		}

		/// <summary>
		/// The time up to which the pet's statuses have been aged: set when the game quits or goes to the
		/// background, and at every status update, so the next start ages them from there.
		/// </summary>
		public static DateTime LastGameQuitTime
		{
			get { Load(); return s_m_lastQuitTime; }
		}

		internal static void RecordStatusTime()
		{
			Load();
			s_m_lastQuitTime = DateTime.Now;
			Save();
		}

		/// <summary>
		/// Session start: writes the save so the next run is no longer the first one.
		/// </summary>
		public static void GameStart(){
			Load();
			Save();
		}

		public static void GameQuit(){
			RecordStatusTime();
		}

		/// <summary>
		/// Resume: nothing to record (StatusController applies the time away itself).
		/// </summary>
		public static void GameActive(){
		}

		public static void GameInactive(){
			RecordStatusTime();
		}
		#endregion

		public static string GetString()
		{
			Load();
			return "Name: " + s_m_name
				+ "\nUseSound: " + s_m_useSound
				+ "\nSleeping: " + s_m_sleeping + " Moving: " + s_m_moving + " SitSofa: " + s_m_sitSofa
				+ "\nScene: " + s_m_scene
				+ "\nFirstTimePlay: " + s_m_firstTime
				+ "\nLastGameQuitTime: " + s_m_lastQuitTime.ToString(TIME_FORMAT);
		}
	}
}
