/*
 * Watches pet experience: Start loads the experience data and clears the static NewLevelUp flag.
 * Every 60th frame, Update copies level data into public fields; when a next level exists and is
 * reached, it levels up, sets NewLevelUp and loads the level-up scene.
 */
using UnityEngine;
using DAL;

public class UplevelController : MonoBehaviour {
	public int currentLevel;
	public float exp;
	public float expForUpLevel;
	public bool IsTopLevel;

	public static bool NewLevelUp = false;
	private string LevelUpSceneName = "LevelUp_Scene";

	// Use this for initialization
	void Start () {
		DALPetExp.Load ();
		RefreshData ();
		NewLevelUp = false;
	}

	void RefreshData() {
		currentLevel = DALPetExp.GetCurrentLevel ();
		IsTopLevel = !DALPetExp.HasNextLevel ();
		expForUpLevel = DALPetExp.GetEXPForUplevel ();
		exp = DALPetExp.GetEXPofLevel ();
	}

	// Update is called once per frame
	void Update () {
		if(Time.frameCount % 60 != 0)
		{
			return;
		}


		RefreshData ();
		if (DALPetExp.HasNextLevel() && DALPetExp.IsLevelUp()) {
			DALEvent uplevelEvent = DALPetExp.UpLevel();
			if(uplevelEvent == null)
			{
				print ("no event for uplevel " + DALPetExp.GetCurrentLevel());
			}
			NewLevelUp = true;
			SceneChangerBehaviourScript.GotoScene(LevelUpSceneName, true);
		}
	}
}
