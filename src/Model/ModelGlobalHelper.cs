/*
 * Opens both SQLite databases once, at type initialization: BaseDB serves the b_ table loaders and
 * PetDB the t_PetItem store.
 */
using LitJson;
using System.Security.Cryptography;

namespace Model
{
	public class ModelGlobalHelper
	{
		public const string TALKING_BASE_DB = "TalkingBase.db";
		public const string TALKING_PET_DB = "TalkingPet.db";
		

		public static SqliteDatabase BaseDB = new SqliteDatabase(TALKING_BASE_DB, true);
		public static SqliteDatabase PetDB = new SqliteDatabase(TALKING_PET_DB, false);
	}
}
