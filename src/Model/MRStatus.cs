/*
 * Loads status definitions from b_Status in Orderby order: text SIDs, a value range, alert and
 * default values, three ratios, and a JSON list of affected status ids. As in the other b_
 * loaders, one failing row makes the catch return an empty list.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace Model
{
	public class MRStatus
	{
		/// <summary>
		/// These initial values only apply to instances built elsewhere; GetList overwrites every
		/// field from the row.
		/// </summary>
		public string StatusID = "s_";
		public string StatusNameSID;
		public string StatusAboutSID;
		public float MinValue;
		public float MaxValue = 100;
		public float AlertValue = 20;
		public float ExpEffectRatio = 1;
		public float DecreaseRatio = 1;
		public float IncreaseRatio = 1;
		public List<string> StatusIDEffectList = new List<string>();
		public float DefaultValue = 50;

		public static List<MRStatus> GetList()
		{
			try
			{	
				string sql = string.Format("select * from b_Status order by Orderby");
				DataTable dt = ModelGlobalHelper.BaseDB.ExecuteQuery(sql);
				List<MRStatus> list = new List<MRStatus>(dt.Rows.Count);
				foreach (DataRow row in dt.Rows)
				{
					MRStatus bean = new MRStatus();
					
					bean.StatusID = (string)row["StatusID"];
					bean.StatusNameSID = (string)row["StatusNameSID"];
					bean.StatusAboutSID = (string)row["StatusAboutSID"];
					// Numeric columns are unboxed as double and then narrowed to float, so a cell
					// stored as any other type fails the cast.
					bean.MinValue = (float)((double)row["MinValue"]);
					bean.MaxValue = (float)((double)row["MaxValue"]);
					bean.AlertValue = (float)((double)row["AlertValue"]);
					bean.ExpEffectRatio = (float)((double)row["ExpEffectRatio"]);
					bean.DecreaseRatio = (float)((double)row["DecreaseRatio"]);
					bean.IncreaseRatio = (float)((double)row["IncreaseRatio"]);
					bean.DefaultValue = (float)((double)row["DefaultValue"]);
					
					string StatusIDEffectList = (string)row["StatusIDEffectList"];
					bean.StatusIDEffectList = JsonMapper.ToObject<List<string>>(StatusIDEffectList);
					
					list.Add(bean);
				}
				
				return list;
			}
			catch(Exception ex)
			{
				GLConsole.Log(ex);
				return new List<MRStatus>();
			}
		}
	}
}
