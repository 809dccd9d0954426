/*
 * Reads the key/value rows of b_Cfg once and exposes the DiamondsForDoubleCoin setting;
 * DiamondsForDoubleCoin calls init before every read, and init fills the static cache.
 */
using System;

namespace Model
{
	public class MRCfg
	{
		const string kDiamonds = "key_DiamondsForDoubleCoin";
		static int vDiamonds = 0;

		static bool isRead = false;

		public static int DiamondsForDoubleCoin()
		{
			try
			{
				init();
				return vDiamonds;
			}
			catch(Exception ex)
			{
				GLConsole.Log(ex);
				return 1073741823;
			}
		}

		static void init()
		{
			try
			{
				if (isRead)
				{
					return;
				}
				
				string sql = string.Format("select * from b_Cfg order by Orderby");
				GLConsole.Log(sql);

				DataTable dt = ModelGlobalHelper.BaseDB.ExecuteQuery(sql);
				
				foreach (DataRow row in dt.Rows)
				{ 
					string keys = (string)row["Keys"];
					
					switch (keys)
					{
					case kDiamonds:
						string strDiamonds = (string)row["Values"];
						vDiamonds = Int32.Parse(strDiamonds);
						break;
					}
				}
				
				// Set only after every row has parsed, so a failed load is retried on the next
				// call, and vDiamonds keeps 0 or whatever value was parsed before the failure.
				isRead = true;
			}
			catch(Exception ex)
			{
				GLConsole.Log(ex);
			}
		}
	}
}
