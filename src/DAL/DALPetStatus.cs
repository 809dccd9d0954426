using System.Collections.Generic;
using System.Text;
using LitJson;

namespace DAL{
	/// <summary>
	/// One pet status (b_Status row) with its current value, kept in Min..Max and saved to
	/// &lt;persistent&gt;/ps as {"S_x":value,...}.
	/// </summary>
	public class DALPetStatus {

		public string StatusID;
		public float MinValue;
		public float MaxValue;
		public float AlertValue;
		public float ExpEffectRatio;
		public float DecreaseRatio;
		public float IncreaseRatio;

		private float m_value;

		public float GetValue(){ return m_value; }

		public float GetMaxValue(){ return MaxValue; }

		public bool IsAlertValue(){ return m_value <= AlertValue; }

		/// <summary>
		/// Almost full means at least 90% of the way from MinValue to MaxValue.
		/// </summary>
		public bool IsAlmostFull(){ return GetNormalizedValue() >= 0.9f; }

		public bool IsFullValue(){ return m_value >= MaxValue; }

		/// <summary>
		/// (value - Min) / (Max - Min), 0..1.
		/// </summary>
		public float GetNormalizedValue()
		{
			return (m_value - MinValue) / (MaxValue - MinValue);
		}

		/// <summary>
		/// Minutes of plain decrease until the value reaches AlertValue.
		/// </summary>
		public float CalMinutesToAlertValue()
		{
			return (m_value - AlertValue) / DecreaseRatio;
		}

		public void AddValue(float delta)
		{
			Load();
			SetValue(m_value + delta);
			Save();
		}

		private void SetValue(float v)
		{
			if (v < MinValue) v = MinValue;
			if (v > MaxValue) v = MaxValue;
			m_value = v;
		}

		public override string ToString()
		{
			return StatusID + " " + m_value.ToString("0.##") + "/" + MaxValue + " (alert " + AlertValue + ")";
		}

		#region load
		private static bool s_m_isloaded = false;
		private static Dictionary<string, DALPetStatus> s_m_all_dict = new Dictionary<string, DALPetStatus>();
		private static List<DALPetStatus> s_m_all_list = new List<DALPetStatus>();

		private static string FILE_PATH
		{
			get { return DB.PlatformHelper.PersistenceDataPath() + "/ps"; }
		}

		public static void Load(){
			if (!s_m_isloaded){
				ReLoad();
			}
		}

		public static void ReLoad()
		{
			s_m_isloaded = true;
			s_m_all_dict.Clear();
			s_m_all_list.Clear();

			JsonData saved = DB.DBJsonStorage.LoadConfig(FILE_PATH);
			foreach (Model.MRStatus row in Model.MRStatus.GetList())
			{
				DALPetStatus obj = new DALPetStatus();
				obj.StatusID = row.StatusID;
				obj.MinValue = row.MinValue;
				obj.MaxValue = row.MaxValue;
				obj.AlertValue = row.AlertValue;
				obj.ExpEffectRatio = row.ExpEffectRatio;
				obj.DecreaseRatio = row.DecreaseRatio;
				obj.IncreaseRatio = row.IncreaseRatio;
				obj.SetValue((float)DB.DBJsonStorage.GetNumber(saved, obj.StatusID, row.DefaultValue));
				s_m_all_list.Add(obj);
				s_m_all_dict[obj.StatusID] = obj;
			}
		}

		public static bool IsLoaded(){ return s_m_isloaded; }

		private static void Save()
		{
			JsonData jo = new JsonData();
			jo.SetJsonType(JsonType.Object);
			foreach (DALPetStatus s in s_m_all_list)
			{
				jo[s.StatusID] = (double)s.m_value;
			}
			DB.DBJsonStorage.SaveConfig(FILE_PATH, jo);
		}
		#endregion load

		#region FindObj
		public static DALPetStatus GetObjById(string statusId)
		{
			Load();
			DALPetStatus obj;
			if (statusId != null && s_m_all_dict.TryGetValue(statusId, out obj))
			{
				return obj;
			}
			return null;
		}

		public static List<DALPetStatus> AllList(){
			Load();
			return s_m_all_list;
		}

		public static DALPetStatus GetStatusObj_Sleep(){ return GetObjById("S_sleep"); }
		public static DALPetStatus GetStatusObj_Hunger(){ return GetObjById("S_hunger"); }
		public static DALPetStatus GetStatusObj_Happy(){ return GetObjById("S_happy"); }
		public static DALPetStatus GetStatusObj_Beauty(){ return GetObjById("S_beauty"); }
		#endregion FindObj

		#region functions
		/// <summary>
		/// Ages every status by the minutes passed: each decreases by DecreaseRatio per minute, except
		/// the sleep status, which rises by IncreaseRatio per minute while the pet sleeps.
		/// Experience grows over the same minutes, from the values before aging:
		///   exp += minutes × Σ(ExpEffectRatio × normalized value) × (100 + GetEXPAccelerator()) / 100.
		/// The values are saved, and the time is recorded as DALPetInfo.LastGameQuitTime.
		/// </summary>
		public static void UpdateStatusByMinutes(float minutes, bool isSleeping, string sleepStatusId)
		{
			Load();

			float weight = 0f;
			foreach (DALPetStatus s in s_m_all_list)
			{
				weight += s.ExpEffectRatio * s.GetNormalizedValue();
			}
			float exp = minutes * weight * (100f + DALPetExp.GetEXPAccelerator()) / 100f;

			foreach (DALPetStatus s in s_m_all_list)
			{
				if (isSleeping && s.StatusID == sleepStatusId)
				{
					s.SetValue(s.m_value + s.IncreaseRatio * minutes);
				}
				else
				{
					s.SetValue(s.m_value - s.DecreaseRatio * minutes);
				}
			}
			Save();
			DALPetExp.AddEXP(exp);
			DALPetInfo.RecordStatusTime();
		}

		/// <summary>
		/// Adds each amount to the status with that id (unknown ids are ignored), clamped, then saves.
		/// </summary>
		public static void UpdateStatusByEffectDict(Dictionary<string, double> effects)
		{
			Load();
			foreach (KeyValuePair<string, double> kv in effects)
			{
				DALPetStatus s = GetObjById(kv.Key);
				if (s != null)
				{
					s.SetValue(s.m_value + (float)kv.Value);
				}
			}
			Save();
		}

		public static string GetString()
		{
			Load();
			StringBuilder sb = new StringBuilder("Status:");
			foreach (DALPetStatus s in s_m_all_list)
			{
				sb.Append("\n").Append(s.ToString());
			}
			return sb.ToString();
		}
		#endregion functions
	}
}
