/*
 * Loads b_Event rows in Orderby order. Each row becomes an event string with coin, diamond and
 * accelerator grants, JSON-encoded lists of opened items and item types, and a status-effect map.
 * A failure on any row is logged, and the whole result becomes an empty list.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace Model
{
	public class MREvent
	{
		public string EventStr = string.Empty;
		public int GiveCoins;
		public int GiveDiamonds;
		public int AddExpAccelorator;
		public List<string> OpenItem = new List<string>();
		public List<string> OpenItemType = new List<string>();
		public Dictionary<string, double> StatusEffectDict = new Dictionary<string, double>();

		public static List<MREvent> GetList()
		{
			try
			{	
				string sql = string.Format("select * from b_Event order by Orderby");
				DataTable dt = ModelGlobalHelper.BaseDB.ExecuteQuery(sql);
				List<MREvent> list = new List<MREvent>(dt.Rows.Count);
				foreach (DataRow row in dt.Rows)
				{
					MREvent bean = new MREvent();
					bean.EventStr = (string)row["EventStr"];
					bean.GiveCoins = (int)row["GiveCoins"];
					bean.GiveDiamonds = (int)row["GiveDiamonds"];
					bean.AddExpAccelorator = (int)row["AddExpAccelorator"];

					string OpenItemIds = (string)row["OpenItem"];
					// The column must hold a JSON array of strings such as ["a","b"]; the parsed
					// list replaces the initializer's empty list.
					bean.OpenItem = JsonMapper.ToObject<List<string>>(OpenItemIds);

					string OpenItemTypeIds = (string)row["OpenItemType"];
					bean.OpenItemType = JsonMapper.ToObject<List<string>>(OpenItemTypeIds);

					string StatusIDEffectList = (string)row["StatusEffectDict"];
					// Parsed as a JSON object with string keys and values read as double.
					bean.StatusEffectDict = JsonMapper.ToObject<Dictionary<string, double>>(StatusIDEffectList);

					list.Add(bean);
				}

				return list;
			}
			catch(Exception ex)
			{
				GLConsole.Log(ex);
				return new List<MREvent>();
			}
		}
	}
}
