namespace DB
{
	/// <summary>
	/// Platform folders used by the save files.
	/// </summary>
	public static class PlatformHelper
	{
		/// <summary>
		/// The writable folder for save data (Application.persistentDataPath).
		/// </summary>
		public static string PersistenceDataPath()
		{
			return UnityEngine.Application.persistentDataPath;
		}
	}
}
