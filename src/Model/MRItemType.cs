/*
 * Loads b_ItemType rows in Orderby order into records carrying text SIDs, a parent type id, and an
 * unlock level with coin and diamond costs. Any exception, from the query or from a cast of one
 * cell, is logged, and the caller receives an empty list rather than the rows read so far.
 */
using System;
using System.Collections.Generic;

namespace Model
{
	public class MRItemType
	{
		public string ItemTypeId;
		public string ItemTypeNameSID;
		public string ItemTypeAboutSID;
		public string ParentItemTypeId;
		public int UnlockLevel;
		public int UnlockCoins;
		public int UnlockDiamonds;

		public static List<MRItemType> GetList()
		{
			try
			{	
				string sql = string.Format("select * from b_ItemType order by Orderby");
				DataTable dt = ModelGlobalHelper.BaseDB.ExecuteQuery(sql);
				List<MRItemType> list = new List<MRItemType>(dt.Rows.Count);
				foreach (DataRow row in dt.Rows)
				{
					MRItemType bean = new MRItemType();
					
					bean.ItemTypeId = (string)row["ItemTypeId"];
					bean.ItemTypeNameSID = (string)row["ItemTypeNameSID"];
					bean.ItemTypeAboutSID = (string)row["ItemTypeAboutSID"];
					bean.ParentItemTypeId = (string)row["ParentItemTypeId"];
					bean.UnlockLevel = (int)row["UnlockLevel"];
					bean.UnlockCoins = (int)row["UnlockCoins"];
					bean.UnlockDiamonds = (int)row["UnlockDiamonds"];

					list.Add(bean);
				}
				
				return list;
			}
			catch(Exception ex)
			{
				GLConsole.Log(ex);
				return new List<MRItemType>();
			}
		}
	}
}
