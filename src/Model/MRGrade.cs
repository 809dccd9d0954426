/*
 * Reads b_Grade in Orderby order into records holding the grade id, name and about SIDs, resource
 * id and Exp. Columns are cast directly, so a null or mistyped cell throws; the catch then logs it
 * and returns an empty list instead of a partial one.
 */
using System;
using System.Collections.Generic;

namespace Model
{
	public class MRGrade
	{
		public string GradeId;
		public string GradeNameSID;
		public string GradeAboutSID;
		public string ResourceId;
		public int Exp;
		
		public static List<MRGrade> GetList()
		{
			try
			{	
				string sql = string.Format("select * from b_Grade order by Orderby");
				DataTable dt = ModelGlobalHelper.BaseDB.ExecuteQuery(sql);
				List<MRGrade> list = new List<MRGrade>(dt.Rows.Count);
				foreach (DataRow row in dt.Rows)
				{
					MRGrade grade = new MRGrade();

					grade.GradeId = (string)row["GradeId"];
					grade.GradeNameSID = (string)row["GradeNameSID"];
					grade.GradeAboutSID = (string)row["GradeAboutSID"];
					grade.ResourceId = (string)row["ResourceId"];
					grade.Exp = (int)row["Exp"];

					list.Add(grade);
				}

				return list;
			}
			catch(Exception ex)
			{
				GLConsole.Log(ex);
				return new List<MRGrade>();
			}
		}
	}
}
