using UnityEngine;

/// <summary>
/// The game's own log sink. OnScreenLogger forwards engine errors here, so this only ever writes a plain
/// Debug.Log (never LogError/LogException, which would come straight back).
/// </summary>
public static class GLConsole
{
	public static void Log(object msg)
	{
		Debug.Log("[GL] " + msg);
	}
}
