/*
 * Loads b_Item rows in Orderby order into MRItem records. Each record holds a type, text SIDs, a
 * resource, unlock level and costs, accelerator points, upgrade seconds, a Flag and a list of
 * lower item ids. Every column is cast straight to its type, so one bad cell ends the loop, and
 * the catch returns an empty list.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace Model
{
	public class MRItem
	{
		public string ItemId;
		public string ItemTypeId;
		public string ItemNameSID;
		public string ItemAboutSID;
		public string ResourceId;
		public int UnlockLevel;
		public int UnlockCoins;
		public int UnlockDiamonds;
		public int ExpAcceloratorPoint;
		public int UpgradeSeconds;
		public int Flag;
		public List<string> LowItemIdList = new List<string>();

		public static List<MRItem> GetList()
		{
			try
			{	
				string sql = string.Format("select * from b_Item order by Orderby");
				DataTable dt = ModelGlobalHelper.BaseDB.ExecuteQuery(sql);
				List<MRItem> list = new List<MRItem>(dt.Rows.Count);
				foreach (DataRow row in dt.Rows)
				{
					MRItem item = new MRItem();

					item.ItemId = (string)row["ItemId"];
					item.ItemTypeId = (string)row["ItemTypeId"];
					item.ExpAcceloratorPoint = (int)row["ExpAcceloratorPoint"];
					item.ItemNameSID = (string)row["ItemNameSID"];
					item.ItemAboutSID = (string)row["ItemAboutSID"];
					item.ResourceId = (string)row["ResourceId"];
					item.UnlockLevel = (int)row["UnlockLevel"];
					item.UnlockCoins = (int)row["UnlockCoins"];
					item.UnlockDiamonds = (int)row["UnlockDiamonds"];
					item.UpgradeSeconds = (int)row["UpgradeSeconds"];
					item.Flag = (int)row["Flag"];

					string LowItemIdList = (string)row["LowItemIdList"];
					// LowItemIdList holds a JSON array of item id strings and replaces the default
					// empty list.
					item.LowItemIdList = JsonMapper.ToObject<List<string>>(LowItemIdList);

					list.Add(item);
				}

				return list;
			}
			catch(Exception ex)
			{
				GLConsole.Log(ex);
				return new List<MRItem>();
			}
		}
	}
}
