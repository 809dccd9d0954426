using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// A fresh process for each test: its own persistent folder, a reset engine, and the game's static state
	/// back to its initial values, as after a restart of the app.
	/// </summary>
	public abstract class GameWorld : IDisposable
	{
		public static readonly string[] Rooms = Program.Rooms;
		protected readonly string Dir;

		protected GameWorld()
		{
			Dir = Path.Combine(Path.GetTempPath(), "pettest_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Dir);
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Dir);
			Restart();
		}

		/// <summary>Ends this "process" and starts a new one on the same persistent folder.</summary>
		protected void Restart()
		{
			EngineHost.Reset();
			EngineHost.Quiet = true;
			ResetStatics(typeof(InitController).Assembly);
			UnityEngine.Advertisements.Advertisement.HostReset();
			GoogleMobileAd.Reset();
			AdsControl.Reset();
			Assets.SimpleAndroidNotifications.NotificationManager.Reset();
			UnityEngine.Random.InitState(0);
			gmTerminator.Sent.Clear();
			AndroidJavaObject.Calls.Clear();
			I2.Loc.LocalizationManager.CurrentLanguage = null;
			typeof(Localization).GetField("sLanguage", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			SceneManager.SetBuildScenes(Program.BuildScenes);
		}

		// The static fields of the game's types as they were before any game code ran (a static
		// constructor cannot be run twice, so the values are kept and put back).
		static Dictionary<FieldInfo, object> s_initial;

		static void ResetStatics(Assembly asm)
		{
			if (s_initial == null)
			{
				s_initial = new Dictionary<FieldInfo, object>();
				foreach (Type t in asm.GetTypes())
				{
					if (t.IsGenericTypeDefinition || t.Name.Contains("<"))
						continue;
					RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly)
							s_initial[f] = Copy(f.GetValue(null));
				}
			}
			foreach (KeyValuePair<FieldInfo, object> kv in s_initial)
				kv.Key.SetValue(null, Copy(kv.Value));
		}

		static object Copy(object value)
		{
			if (value is Array a)
				return a.Clone();
			if (value is ICollection || (value != null && value.GetType().IsGenericType && value is IEnumerable && !(value is string)))
				return Activator.CreateInstance(value.GetType(), value);
			return value;
		}

		/// <summary>Set by the room scenes as they are loaded.</summary>
		protected GLAniController Ani;
		protected GLMicController Mic;

		/// <summary>Objects a test adds to every room scene as it loads (what that scene file would hold).</summary>
		protected System.Action<string> OnRoom;

		/// <summary>The boot scene's objects, as the start adds them, then runs until the saved room is loaded.</summary>
		protected GameObject Boot()
		{
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				Program.AddSceneObjects(scene.name);
				if (Array.IndexOf(Rooms, scene.name) >= 0)
				{
					Ani = UnityEngine.Object.FindObjectOfType<GLAniController>();
					Mic = UnityEngine.Object.FindObjectOfType<GLMicController>();
					if (OnRoom != null)
						OnRoom(scene.name);
				}
			};
			SceneManager.LoadScene(0);
			EngineHost.RunFor(3f);
			InitController init = UnityEngine.Object.FindObjectOfType<InitController>();
			return init != null ? init.gameObject : null;
		}

		/// <summary>The model prefab is blank art: the Animator its real prefab carries is added to the loaded clone.</summary>
		protected void GiveModelAnimator()
		{
			Program.GiveModelAnimator(Ani);
		}

		/// <summary>A tap on the screen point of that object (what a finger on its collider does).</summary>
		protected static void Tap(GameObject go)
		{
			Input.Tap(Camera.main.WorldToScreenPoint(go.transform.position));
			EngineHost.Step(3);
		}

		public void Dispose()
		{
			EngineHost.Reset();
			try { Directory.Delete(Dir, true); } catch { }
		}
	}
}
