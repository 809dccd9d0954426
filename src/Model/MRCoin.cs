/*
 * Loads b_Coin rows in Orderby order as Coin and Diamond pairs; any failing query or cast is
 * logged and yields an empty list, dropping rows already read.
 */
using System;
using System.Collections.Generic;

namespace Model
{
	public class MRCoin
	{
		public int Coin;
		public int Diamond;

		public static List<MRCoin> GetList()
		{
			try
			{	
				string sql = string.Format("select * from b_Coin order by Orderby");
				DataTable dt = ModelGlobalHelper.BaseDB.ExecuteQuery(sql);
				List<MRCoin> list = new List<MRCoin>(dt.Rows.Count);
				foreach (DataRow row in dt.Rows)
				{
					MRCoin bean = new MRCoin();
					bean.Coin = (int)row["Coin"];
					bean.Diamond = (int)row["Diamond"];

					list.Add(bean);
				}

				return list;
			}
			catch(Exception ex)
			{
				GLConsole.Log(ex);
				return new List<MRCoin>();
			}
		}
	}
}
