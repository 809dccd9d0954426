using System.Collections.Generic;
using LitJson;

namespace DAL{
	/// <summary>
	/// The pet's level, experience, coins and experience accelerator, saved to &lt;persistent&gt;/pe as
	/// {"level":int,"exp":number,"coins":int,"acc":int}.
	/// Levels come from b_LevelExp: the row of level L holds the experience needed inside level L to
	/// reach L + 1; the last row is the top level, where experience stops at its row's value.
	/// </summary>
	public static class DALPetExp {

		/// <summary>Coins a new pet starts with.</summary>
		public const int START_COINS = 200;

		private static List<Model.MRLevelExp> s_m_levels = new List<Model.MRLevelExp>();
		private static int s_m_level = 1;
		private static double s_m_exp = 0;
		private static int s_m_coins = START_COINS;
		// Sum of AddExpAccelorator of the events the pet received.
		private static int s_m_eventAcc = 0;

		#region load
		private static bool s_m_isloaded = false;

		private static string FILE_PATH
		{
			get { return DB.PlatformHelper.PersistenceDataPath() + "/pe"; }
		}

		public static void Load(){
			if (!s_m_isloaded){
				ReLoad();
			}
		}

		public static void ReLoad()
		{
			s_m_isloaded = true;
			s_m_levels = Model.MRLevelExp.GetList();

			JsonData saved = DB.DBJsonStorage.LoadConfig(FILE_PATH);
			s_m_level = (int)DB.DBJsonStorage.GetNumber(saved, "level", 1);
			s_m_exp = DB.DBJsonStorage.GetNumber(saved, "exp", 0);
			s_m_coins = (int)DB.DBJsonStorage.GetNumber(saved, "coins", START_COINS);
			s_m_eventAcc = (int)DB.DBJsonStorage.GetNumber(saved, "acc", 0);
		}

		private static void Save()
		{
			JsonData jo = new JsonData();
			jo["level"] = s_m_level;
			jo["exp"] = s_m_exp;
			jo["coins"] = s_m_coins;
			jo["acc"] = s_m_eventAcc;
			DB.DBJsonStorage.SaveConfig(FILE_PATH, jo);
		}
		#endregion load

		#region coins
		public static int GetCoinCount(){
			Load();
			return s_m_coins;
		}

		public static void AddCoin(int coins){
			Load();
			s_m_coins += coins;
			Save();
		}

		/// <summary>
		/// Takes coins (callers check the price first).
		/// </summary>
		public static void SubCoin(int coins){
			Load();
			s_m_coins -= coins;
			Save();
		}
		#endregion coins

		#region level
		private static Model.MRLevelExp FindLevel(int level)
		{
			foreach (Model.MRLevelExp row in s_m_levels)
			{
				if (row.Level == level) return row;
			}
			return null;
		}

		public static int GetCurrentLevel(){
			Load();
			return s_m_level;
		}

		/// <summary>Experience gathered inside the current level.</summary>
		public static float GetEXPofLevel(){
			Load();
			return (float)s_m_exp;
		}

		/// <summary>Experience needed inside the current level to reach the next one.</summary>
		public static float GetEXPForUplevel(){
			Load();
			return FindLevel(s_m_level).Exp;
		}

		public static bool HasNextLevel(){
			Load();
			return FindLevel(s_m_level + 1) != null;
		}

		public static bool IsLevelUp(){
			Load();
			return HasNextLevel() && s_m_exp >= GetEXPForUplevel();
		}

		/// <summary>
		/// Moves to the next level when enough experience is gathered, keeping the surplus, and applies
		/// the level's event (accelerator, unlocks). Returns E_UpLevel(level left), or null when the
		/// level did not change or has no event. Coins are given by the caller.
		/// </summary>
		public static DALEvent UpLevel(){
			Load();
			if (!IsLevelUp()) return null;
			int from = s_m_level;
			s_m_exp -= GetEXPForUplevel();
			s_m_level = from + 1;
			CapAtTopLevel();
			Save();
			DALEvent e = DALEvent.E_UpLevel(from);
			ApplyEvent(e);
			return e;
		}

		/// <summary>
		/// Adds experience; at the top level it stops at that level's value.
		/// </summary>
		public static void AddEXP(float exp){
			Load();
			s_m_exp += exp;
			CapAtTopLevel();
			Save();
		}

		// At the top level, experience stops at that level's value.
		private static void CapAtTopLevel()
		{
			if (!HasNextLevel()) s_m_exp = System.Math.Min(s_m_exp, GetEXPForUplevel());
		}

		/// <summary>
		/// Percent added to experience growth: the ExpAcceloratorPoint of every active item plus the
		/// AddExpAccelorator of the events received.
		/// </summary>
		public static int GetEXPAccelerator(){
			Load();
			int acc = s_m_eventAcc;
			foreach (DALPetItem item in DALPetItem.AllList())
			{
				if (item.IsActive()) acc += item.ExpAcceloratorPoint;
			}
			return acc;
		}
		#endregion level

		/// <summary>
		/// Applies what an event received by the pet carries besides status effects: its accelerator,
		/// and the items (OpenItem) and all items of the types (OpenItemType) it unlocks.
		/// </summary>
		internal static void ApplyEvent(DALEvent e)
		{
			if (e == null) return;
			Load();
			if (e.AddExpAccelorator != 0)
			{
				s_m_eventAcc += e.AddExpAccelorator;
				Save();
			}
			foreach (string itemId in e.OpenItem)
			{
				DALPetItem.GetObjById(itemId).Unlock();
			}
			foreach (string typeId in e.OpenItemType)
			{
				foreach (DALPetItem item in DALPetItem.AllList())
				{
					if (item.GetItemType().IsKindOf(typeId)) item.Unlock();
				}
			}
		}

		public static string GetString()
		{
			Load();
			return "Level: " + s_m_level + (HasNextLevel() ? "" : " (top)")
				+ "\nExp: " + s_m_exp.ToString("0.##") + "/" + GetEXPForUplevel()
				+ "\nCoins: " + s_m_coins
				+ "\nExpAccelerator: " + GetEXPAccelerator() + "%";
		}
	}
}
