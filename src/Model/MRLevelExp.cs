/*
 * Loads the level-to-Exp table from b_LevelExp, ordered by Level rather than Orderby, so the list
 * runs upward from the lowest level; any failure is logged and returns an empty list.
 */
using System;
using System.Collections.Generic;

namespace Model
{
	public class MRLevelExp
	{
		public int Level;
		public int Exp;

		public static List<MRLevelExp> GetList()
		{
			try
			{	
				string sql = string.Format("select * from b_LevelExp order by Level");
				DataTable dt = ModelGlobalHelper.BaseDB.ExecuteQuery(sql);
				List<MRLevelExp> list = new List<MRLevelExp>(dt.Rows.Count);
				foreach (DataRow row in dt.Rows)
				{
					MRLevelExp meta = new MRLevelExp();
					
					meta.Level = (int)row["Level"];
					meta.Exp = (int)row["Exp"];
					
					list.Add(meta);
				}
				
				return list;
			}
			catch(Exception ex)
			{
				GLConsole.Log(ex);
				return new List<MRLevelExp>();
			}
		}
	}
}
