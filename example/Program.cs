// The start: does the engine's part (the build scene list, the objects each scene would hold, the frames)
// and hands each line typed on stdin to the game's debug console (Test_DAL).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static readonly string[] Rooms = { "LivingRoom_Scene", "DiningRoom_Scene", "BedRoom_Scene", "MakeUpRoom_Scene", "CloakRoom_Scene" };
	public static readonly string[] BuildScenes = { "Boot_Scene", "LivingRoom_Scene", "DiningRoom_Scene", "BedRoom_Scene", "MakeUpRoom_Scene",
		"CloakRoom_Scene", "Scene_PickFood", "LevelUp_Scene", "Scene_LevelUpRewards", "LittleGameSelector" };

	public static void Main(string[] args)
	{
		EngineHost.Quiet = Environment.GetEnvironmentVariable("GAME_VERBOSE") != "1";
		SceneManager.SetBuildScenes(BuildScenes);
		SceneManager.sceneLoaded += (scene, mode) => AddSceneObjects(scene.name);
		string error = null; // an exception the engine logged while a typed command ran
		Application.logMessageReceived += (condition, stackTrace, type) => { if (type == LogType.Exception) error = condition; };
		SceneManager.LoadScene(0);
		EngineHost.RunFor(3f);
		Console.WriteLine("scene: " + SceneManager.GetActiveScene().name + " (type help, or :wait S, :tap NAME, :pause, :resume, :quit)");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == ":quit")
				break;
			if (line.StartsWith(":wait"))
			{
				float s;
				float.TryParse(line.Substring(5), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s);
				EngineHost.RunFor(s);
				Console.WriteLine("waited " + s + " s, scene: " + SceneManager.GetActiveScene().name);
			}
			else if (line.StartsWith(":tap "))
			{
				GameObject go = GameObject.Find(line.Substring(5).Trim());
				if (go == null) { Console.WriteLine("no object " + line.Substring(5)); continue; }
				Input.Tap(Camera.main.WorldToScreenPoint(go.transform.position));
				EngineHost.Step(3);
				Console.WriteLine("tapped " + go.name);
			}
			else if (line == ":pause") { EngineHost.Pause(true); EngineHost.Step(); Console.WriteLine("paused"); }
			else if (line == ":resume") { EngineHost.Pause(false); EngineHost.Step(); Console.WriteLine("resumed"); }
			else
			{
				GUI.HostType(line);
				EngineHost.Step();
				GUI.HostPress("run");
				error = null;
				EngineHost.Step();
				int i = GUI.DrawnText.IndexOf("run");
				Console.WriteLine(error ?? (i >= 0 && i + 1 < GUI.DrawnText.Count ? GUI.DrawnText[i + 1] : ""));
			}
		}
		EngineHost.Pause(true);
		EngineHost.Quit();
	}

	// What each scene file would hold.
	public static void AddSceneObjects(string scene)
	{
		if (scene == "Boot_Scene")
		{
			new GameObject("Boot", typeof(InitController), typeof(StatusController), typeof(ItemUpgradeController),
				typeof(UpgradingMessage), typeof(OnScreenLogger), typeof(Test_DAL));
			GameObject loading = new GameObject("Loading");
			LoadingGameScene lgs = loading.AddComponent<LoadingGameScene>();
			lgs.mLoadingProgressBar = new GameObject("ProgressBar").AddComponent<UISlider>();
			return;
		}
		if (Array.IndexOf(Rooms, scene) < 0)
			return;
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		GameObject pet = new GameObject("Pet", typeof(GLAniController));
		// The microphone has its own AudioSource: the pet's voice clips would replace its recording.
		new GameObject("Mic", typeof(GLMicController));
		GiveModelAnimator(pet.GetComponent<GLAniController>());
		GameObject head = new GameObject("HS_head", typeof(BoxCollider), typeof(TouchSpot));
		head.transform.SetParent(pet.transform, false);
		head.transform.localPosition = new Vector3(0, 1, 0);
		new GameObject("Controllers", typeof(GLIptController), typeof(CoinsEarnerController), typeof(UplevelController), typeof(SaveGameInfor));
	}

	// The model prefab is blank art: its loaded clone gets the Animator the real prefab carries.
	public static void GiveModelAnimator(GLAniController ani)
	{
		Transform model = ani.transform.Find("GirlRoot");
		ani.girlAnim = (model != null ? model.gameObject : ani.gameObject).AddComponent<Animator>();
	}
}
