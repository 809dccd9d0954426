/*
 * Stores per-item pet state in t_PetItem of PetDB as an encrypted JSON blob beside the item id.
 * GetList decrypts each row and rebuilds its flags and bought count. It keeps a row only if the
 * blob's id matches the ItemId column. Save encrypts and inserts, and Delete removes rows by id.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace Model
{
	public class MWPetItem
	{
		public string ItemId;
		public bool IsUnlocked;
		public bool IsNewUnlocked;
		public bool IsActive;
		public int BoughtCount;
		
		public override string ToString()
		{
			return GetType().Name + ":" +
			ItemId + " " + IsUnlocked + " " + IsNewUnlocked + " " + IsActive + " " + BoughtCount;
		}

		public static List<MWPetItem> GetList()
		{
			List<MWPetItem> list = null;
			try
			{	
				int error = 0;
				
				string sql = string.Format("select * from t_PetItem");
				DataTable dt = ModelGlobalHelper.PetDB.ExecuteQuery(sql);
				list = new List<MWPetItem>(dt.Rows.Count);
				foreach (DataRow row in dt.Rows)
				{
					MWPetItem meta = new MWPetItem();
					
					meta.ItemId = (string)row["ItemId"];
					
					try
					{
						string Opens = (string)row["Opens"];
						Opens = DB.GlobalDataHelper.DecyptString(Opens);
						JsonData op = JsonMapper.ToObject(Opens);
						
						// Blob keys: ul unlocked, nul newly unlocked, a active, bc bought count,
						// id item id; Save writes the same keys.
						meta.IsUnlocked = (bool)op["ul"];
						meta.IsNewUnlocked = (bool)op["nul"];
						meta.IsActive = (bool)op["a"];
						meta.BoughtCount = (int)op["bc"];
						string itemId = (string)op["id"];
						
						if (meta.ItemId == itemId)
						{
							list.Add(meta);
						}
						else
						{
							throw new Exception();
						}
					}
					catch
					{
						// A row that fails to decrypt, parse or match is counted and deleted, so
						// later reads skip it.
						error++;
						Delete(meta.ItemId);
					}
				}
				
				if (error > 0)
				{
					// Thrown so the catch logs the count; the catch still returns the list of good
					// rows.
					throw new Exception("MWPetItem:GetList:读取数据时发生错误数：" + error);
				}
				
				return list;
			}
			catch(Exception ex)
			{
				GLConsole.Log(ex);
				if (list != null)
				{
					return list;
				}
				return new List<MWPetItem>();
			}
		}

		public static void Save(string ItemId, 
		                        bool IsUnlocked, 
		                        bool IsNewUnlocked, 
		                        bool IsActive, 
		                        int BoughtCount)
		{
			try
			{
				
				JsonData op = new JsonData();
				op["ul"] = IsUnlocked;
				op["nul"] = IsNewUnlocked;
				op["a"] = IsActive;
				op["bc"] = BoughtCount;
				op["id"] = ItemId;
				
				string Opens = JsonMapper.ToJson(op);
				Opens = DB.GlobalDataHelper.EncyptString(Opens);
				
				// Each call inserts a new row; EscapeSql doubles single quotes, so it's becomes
				// it''s inside the literal.
				string sql = string.Format("insert into t_PetItem(itemId,Opens) values('{0}','{1}')", 
				                           EscapeSql(ItemId),
				                           EscapeSql(Opens));
				ModelGlobalHelper.PetDB.ExecuteNonQuery(sql);
			}
			catch(Exception ex)
			{
				GLConsole.Log(ex);
			}
		}
		
		public static void Delete(string ItemId)
		{
			string sql = string.Format("delete from t_PetItem where ItemId='{0}'", EscapeSql(ItemId));
			// Not wrapped in try: inside GetList a failure here reaches the outer catch, which
			// returns the rows gathered so far.
			ModelGlobalHelper.PetDB.ExecuteNonQuery(sql);
		}

		static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
