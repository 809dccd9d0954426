/*
 * Builds small scenes from plain objects and checks the school, football, more-apps and small
 * helper components through input and elapsed time. SchoolScene and Pitch fill fields shared with
 * their tests, and New places a component on a fresh object, optionally under a parent. Keys and
 * mouse buttons are pressed and released on separate stepped frames. The rest of the tests check
 * mesh combining, tweens, shininess and texture cycles, tile powers, and the calls recorded on
 * AdsControl, AndroidJavaObject and Analytics.
 */
using System.Linq;
using Invector.vCharacterController;
using Invector.vMelee;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Game.Tests
{
	public class SideScreensTests : GameWorld
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so plugins are cleared before every test.
		/// </summary>
		public SideScreensTests() { SceneParts.ClearPlugins(); }

		/// <summary>
		/// Creates a named object, parents it without keeping its world position, and sets its
		/// local position to (x, 0, z).
		/// </summary>
		static T New<T>(string name, float x = 0, float z = 0, Transform parent = null) where T : Component
		{
			GameObject g = new GameObject(name);
			g.transform.SetParent(parent, false);
			g.transform.localPosition = new Vector3(x, 0, z);
			return g.AddComponent<T>();
		}

		/// <summary>
		/// A sprite over a 1x1 texture with an optional name; the tests compare these sprites by
		/// reference and by texture name.
		/// </summary>
		static Sprite Spr(string n = "") { return Sprite.Create(new Texture2D(1, 1) { name = n }, new Rect(), Vector2.zero); }

		/// <summary>
		/// Holds the key for one frame and releases it on the next.
		/// </summary>
		static void Key(KeyCode k) { Input.SetKey(k, true); EngineHost.Step(); Input.SetKey(k, false); EngineHost.Step(); }

		SchoolSceneUI school;
		Animator player;

		void SchoolScene()
		{
			// Layer 9 is named Triggers; the school clicks later count only on objects on that
			// layer.
			LayerMask.SetLayerName(9, "Triggers");
			New<Camera>("Main Camera", 0, -10).tag = "MainCamera";
			school = New<SchoolSceneUI>("UI");
			SceneParts.Fill(school);
			// Two URLs and icons; a click on ComputerScreen_2 is expected to pick icons[1].
			school.urls = new[] { "url1", "url2" };
			school.icons = new[] { Spr(), Spr() };
			// The player starts 20 units away along x, away from the NPC.
			player = New<Animator>("Player", 20);
			player.tag = "Player";
			player.gameObject.AddComponent<BoxCollider>();
			school.personController = player.gameObject.AddComponent<vThirdPersonController>();
			school.SetNPCActionPanel(false);
			school.SetComputerScreenPanel(false);
		}

		void Click(GameObject go)
		{
			Input.SetMousePosition(Camera.main.WorldToScreenPoint(go.transform.position));
			Input.SetMouseButton(0, true); EngineHost.Step(); Input.SetMouseButton(0, false); EngineHost.Step();
		}

		[Fact]
		public void School_NpcTalkWithYThenA_ScreensAndTables()
		{
			SchoolScene();
			NPCBehavior npc = New<NPCBehavior>("NPC", 0, 5);
			npc.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			npc.navAgent = npc.gameObject.AddComponent<NavMeshAgent>();
			EngineHost.Step();
			// Puts the player 0.5 units in front of the NPC, at z 5, inside its trigger. Two
			// frames later the NPC has stopped, faces -z toward the player and shows the Y talk
			// tip.
			player.transform.position = new Vector3(0, 0, 4.5f);
			EngineHost.Step(2);
			Assert.True(npc.navAgent.isStopped && school.actionTipY.activeSelf && npc.transform.forward == Vector3.back);
			Assert.Equal("(Y)交谈", school.actionTipYText.text);
			Key(KeyCode.Y);
			Assert.True(school.NPCActionPanel.activeSelf);
			// A plays the Hello state and closes the panel. After that, Y no longer opens it until
			// the player leaves and comes back.
			Key(KeyCode.A);
			Assert.True(player.GetCurrentAnimatorStateInfo(0).IsName("Hello") && !school.NPCActionPanel.activeSelf);
			EngineHost.RunFor(1.1f);
			Key(KeyCode.Y);
			Assert.False(school.NPCActionPanel.activeSelf); // talk again only after re-entering
			// Leaving the trigger restarts the NPC and hides the tip.
			player.transform.position = new Vector3(0, 0, 20);
			EngineHost.Step(2);
			Assert.False(npc.navAgent.isStopped || school.actionTipY.activeSelf);

			BoxCollider screen = New<BoxCollider>("ComputerScreen_2", -3);
			BoxCollider table = New<BoxCollider>("TableChrome", 3);
			GameObject chrome = New<Transform>("Chrome", 0, 0, table.transform).gameObject;
			Click(screen.gameObject);
			Assert.False(school.computerScreenPanel.activeSelf); // not on the Triggers layer
			// With both on layer 9, the screen click opens the panel with icons[1], and the table
			// click hides its Chrome child.
			screen.gameObject.layer = table.gameObject.layer = 9;
			Click(screen.gameObject);
			Assert.True(school.computerScreenPanel.activeSelf && school.downloadIcon.sprite == school.icons[1]);
			Click(table.gameObject);
			Assert.False(chrome.activeSelf);
		}

		SoccerAI ai;
		vCollectMeleeControl kicker;
		BallController ball;

		void Pitch(bool withBall)
		{
			// The AI's unit trigger is scaled by 10 around z 4, covering about z -1 to 9. The
			// kicker, moved to the origin after the first step, is therefore in range.
			ai = New<SoccerAI>("AI", 0, 4);
			ai.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			ai.transform.localScale = Vector3.one * 10;
			ai.Agent = ai.gameObject.AddComponent<NavMeshAgent>();
			ai.Ani = ai.gameObject.AddComponent<Animator>();
			ai.IdlePos = New<Transform>("Home", 0, 4);
			kicker = New<vCollectMeleeControl>("Kicker", 0, 30);
			kicker.tag = "Player";
			kicker.gameObject.AddComponent<BoxCollider>();
			// The ball sits 0.6 units ahead of the kicker as its child; footballWeapon is set only
			// when the test wants the kicker to hold the ball.
			ball = New<BallController>("Ball", 0, 0.6f, kicker.transform);
			ball.transform.localScale = Vector3.one * 0.3f;
			ball.gameObject.AddComponent<BoxCollider>();
			ball.gameObject.AddComponent<Rigidbody>();
			ball._audio = ball.gameObject.AddComponent<AudioSource>();
			// 441000 samples at 44100 Hz is a 10 s clip, so it is still playing when checked.
			ball.groundClip = AudioClip.Create("ground", 441000, 1, 44100, false);
			if (withBall) kicker.footballWeapon = ball.gameObject;
			EngineHost.Step();
			// Moved in after the first step, so the AI's trigger sees the kicker enter.
			kicker.transform.position = Vector3.zero;
		}

		[Fact]
		public void Football_ChaseKickBallLandsWithSoundThenReturn()
		{
			Pitch(true);
			// Tagged Plane, 6 by 6 around z 13.6, where the kicked ball should land.
			BoxCollider plane = New<BoxCollider>("Plane", 0, 13.6f);
			plane.tag = "Plane";
			plane.center = new Vector3(0, -0.2f, 0);
			plane.size = new Vector3(6, 0.2f, 6);
			EngineHost.Step(2);
			Assert.False(ball._audio.isPlaying); // touching the player is no ground hit
			Assert.True(ai.CurrentState == SoccerAI.AIState.MoveToBall && ai.Ani.GetBool("Move"));
			// After another 1.2 s the ball has been kicked free of the kicker.
			EngineHost.RunFor(1.2f);
			Assert.Null(ball.transform.parent);
			EngineHost.RunFor(1.8f);
			Assert.True(ball.transform.position.z > 10 && ball._audio.isPlaying); // landed on the plane
			// The player stays in range: the AI is back at its spot, and chases again once the player has the ball.
			Assert.True(ai.CurrentState == SoccerAI.AIState.Idle && Vector3.Distance(ai.transform.position, ai.IdlePos.position) <= 2f);
			// Giving the ball back to the kicker restarts the chase within half a second.
			ball.transform.SetParent(kicker.transform, false);
			ball.transform.localPosition = new Vector3(0, 0, 0.6f);
			kicker.footballWeapon = ball.gameObject;
			EngineHost.RunFor(0.5f);
			Assert.Equal(SoccerAI.AIState.MoveToBall, ai.CurrentState);

			// At z 40 the kicker is out of range, so the AI walks back home and stops moving.
			kicker.transform.position = new Vector3(0, 0, 40);
			EngineHost.Step(2);
			Assert.Equal(SoccerAI.AIState.MoveBack, ai.CurrentState);
			EngineHost.RunFor(2f);
			Assert.True(ai.CurrentState == SoccerAI.AIState.Idle && !ai.Ani.GetBool("Move"));
			Assert.True(Vector3.Distance(ai.transform.position, ai.IdlePos.position) <= 2f);
		}

		[Fact]
		public void Football_NoChaseWithoutTheBall()
		{
			Pitch(false);
			EngineHost.RunFor(1f);
			// Without footballWeapon the AI stays idle at its start position.
			Assert.True(ai.CurrentState == SoccerAI.AIState.Idle && ai.transform.position == new Vector3(0, 0, 4));
		}

		[Fact]
		public void MoreApps_ListFromSpritesInstallLogsAndOpensStore()
		{
			new GameObject("Ads", typeof(AdsControl));
			ListItem proto = New<ListItem>("Item");
			proto.icon = New<UI2DSprite>("Icon", 0, 0, proto.transform);
			proto.appLabel = New<UILabel>("Name", 0, 0, proto.transform);
			proto.installbutton = New<UIEventListener>("Install", 0, 0, proto.transform).gameObject;
			MoreApp more = New<MoreApp>("MoreApp", 0, -1400);
			// The list is built from the Resources folder named by loadpath, with each item
			// showing an app name.
			more.loadpath = "MoreApps";
			more.itemPrefab = proto.gameObject;
			more.listview = New<UIGrid>("Grid");
			EngineHost.Step(2);
			ListItem[] items = more.listview.GetComponentsInChildren<ListItem>().OrderBy(i => i.appname).ToArray();
			Assert.Equal(new[] { "Star Puzzle", "Word Garden" }, items.Select(i => i.appLabel.text));
			// Install logs a MoreApp Flurry event with the package name and opens the store page
			// through an Android intent.
			items[0].installbutton.SendMessage("OnClick");
			Assert.Equal("com.example.starpuzzle", Assert.Single(Analytics.Flurry.Events, e => e.Name == "MoreApp").Parameters["Packagename"]);
			Assert.Matches(@"startActivity\(new android.content.Intent\(.*market://details\?id=com.example.starpuzzle", AndroidJavaObject.Calls.Last().ToString());

			// Showing slides the panel to the origin and hides the banner; closing sends it back
			// to y -1400 and shows the banner.
			more.showMoreAppPanel();
			EngineHost.RunFor(0.6f);
			Assert.True(more.IsShow && more.transform.localPosition == Vector3.zero && AdsControl.Calls.Last() == "HideBanner");
			more.closeMoreAppPanel();
			EngineHost.RunFor(0.6f);
			Assert.True(!more.IsShow && more.transform.localPosition.y == -1400 && AdsControl.Calls.Last() == "ShowBanner");

			// Starting analytics begins the Flurry session and keeps the screen from sleeping.
			New<LoadGoogleAnAlysic>("Analytics");
			EngineHost.Step();
			Assert.True(Analytics.Flurry.SessionStarted && UnityEngine.Screen.sleepTimeout == SleepTimeout.NeverSleep);
		}

		[Fact]
		public void MoreApps_CarouselStepsWrapsAndOpensThePageGame()
		{
			new GameObject("Ads", typeof(AdsControl));
			UIGameShow show = New<UIGameShow>("GameShow");
			SceneParts.Fill(show);
			show.down_point = new[] { Spr("off"), Spr("on") };
			show.sprite_bg = Enumerable.Range(0, 4).Select(i => New<TweenPosition>("Page" + i).gameObject.AddComponent<UI2DSprite>()).ToArray();
			show.sprite_down_point = Enumerable.Range(0, 4).Select(i => New<UISprite>("Dot" + i)).ToArray();
			show.Show1();
			Assert.True(show.IsShow && show.obj.activeSelf);
			// The first page is on top at depth 40, and the other three are at 39.
			Assert.Equal(new[] { 40, 39, 39, 39 }, show.sprite_bg.Select(b => b.depth));
			// Left from page 0 wraps to page 3, which rises to depth 60, turns its dot on and
			// slides in from x -960. Right then slides page 0 in from x 800.
			show.Left();
			Assert.True(show.sprite_bg[3].depth == 60 && show.sprite_down_point[3].spriteName == "on");
			Assert.Equal(-960, show.sprite_bg[3].GetComponent<TweenPosition>().from.x);
			show.DownLoad();
			Assert.Contains("com.lily.talking.puppy", AndroidJavaObject.Calls.Last().Args[0].ToString());
			show.Right();
			Assert.Equal(800, show.sprite_bg[0].GetComponent<TweenPosition>().from.x);
			// Closing hides the show and brings the banner back; Show then sends message "1"
			// through gmTerminator.
			show.Close();
			Assert.False(show.IsShow || show.obj.activeSelf || AdsControl.Calls.Last() != "ShowBanner");
			show.Show();
			Assert.Equal("1", gmTerminator.Sent.Last().Msg);
		}

		[Fact]
		public void MoreApps_CrossPromoAskedOnlyOnLaterLaunches()
		{
			OnRoom = scene => SceneParts.StatusUi();
			Boot();
			// The first boot stores FirstLoadGame as 1 and leaves isFirstLoadGame false.
			Assert.True(PlayerPrefs.GetInt("FirstLoadGame") == 1 && !Commondata.isFirstLoadGame);
			Restart();
			Boot();
			Assert.False(Commondata.isFirstLoadGame); // asked once this run, then the flag is cleared
		}

		[Fact]
		public void SmallComponents_EachDoesItsEffectOverTime()
		{
			GameObject whole = new GameObject("Whole", typeof(MeshFilter), typeof(MeshRenderer));
			// A shelf holds its own mesh and material beside its part.
			MeshRenderer shelf = New<MeshRenderer>("8");
			MeshRenderer[] parts = { New<MeshRenderer>("2", 0, 0, whole.transform), New<MeshRenderer>("4", 0, 0, whole.transform), New<MeshRenderer>("16", 0, 0, shelf.transform), shelf };
			foreach (MeshRenderer r in parts)
			{
				r.sharedMaterial = Resources.Load<Material>("Materials/" + r.name);
				r.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[3], triangles = new[] { 0, 1, 2 } };
			}
			// Whole combines parts 2 and 4 into two submeshes and six vertices, then hides them.
			// Shelf combines its own material 8 with child 16.
			whole.AddComponent<CombineMesher>();
			shelf.gameObject.AddComponent<CombineMesher>();
			TileAnimator move = New<TileAnimator>("Moving");
			MeshRenderer glitter = New<MeshRenderer>("Glitter");
			glitter.sharedMaterial = Resources.Load<Material>("Materials/8");
			glitter.gameObject.AddComponent<SpecularGlitter>();
			ScreenAnimation screen = New<ScreenAnimation>("Screen");
			screen._meshrender = glitter;
			screen._screene_texture = new Texture[] { new Texture2D(1, 1), new Texture2D(2, 2) };
			UIButton button = New<UIButton>("Button", 0, 0, New<ButtonSprite2Normal>("Menu").transform);
			button.normalSprite = "n";
			New<DestroyWithTime>("Effect").LifeTime = 1f;
			ChartMenuMove chart = New<ChartMenuMove>("Chart");
			chart._hs_up5 = New<Transform>("Up5", 7).gameObject;
			chart._hs_up3 = New<TweenPosition>("Up3").gameObject;
			EngineHost.Step();

			Mesh mesh = whole.GetComponent<MeshFilter>().sharedMesh;
			Assert.True(mesh.subMeshCount == 2 && mesh.vertices.Length == 6);
			Assert.True(whole.activeSelf && !parts[0].gameObject.activeSelf);
			Assert.Equal(new[] { "2", "4" }, whole.GetComponent<Renderer>().sharedMaterials.Select(m => m.name));
			Assert.Equal(2, shelf.GetComponent<MeshFilter>().sharedMesh.subMeshCount);
			Assert.Equal(new[] { "8", "16" }, shelf.sharedMaterials.Select(m => m.name));
			// Skinned parts: a shirt of two submeshes without a texture, then textured hair, one bone each.
			Transform body = New<Transform>("Body");
			// tri has three vertices with uv x of 0, 0 and 1 and one bind pose. two holds two
			// copies of it as separate submeshes, with six weights.
			Mesh tri = new Mesh { vertices = new Vector3[3], uv = new[] { Vector2.zero, Vector2.zero, new Vector2(1, 1) }, triangles = new[] { 0, 1, 2 }, boneWeights = new BoneWeight[3], bindposes = new Matrix4x4[1] };
			Mesh two = new Mesh();
			two.CombineMeshes(new[] { new CombineInstance { mesh = tri }, new CombineInstance { mesh = tri } }, false, false);
			two.boneWeights = new BoneWeight[6];
			two.bindposes = new Matrix4x4[1];
			foreach (string part in new[] { "Shirt", "Hair" })
			{
				SkinnedMeshRenderer skin = New<SkinnedMeshRenderer>(part, 0, 0, body);
				skin.sharedMesh = part == "Shirt" ? two : tri;
				skin.sharedMaterial = part == "Shirt" ? Resources.Load<Material>("Materials/2") : new Material(Resources.Load<Material>("Materials/4")) { mainTexture = new Texture2D(8, 8) };
				skin.bones = new[] { New<Transform>(part + "Bone", 0, 0, body) };
			}
			// The combined skinned mesh must have 15 vertices, uvs and weights, with one bind pose
			// per bone. Hair uv x 0 maps to 4/12 and uv x 1 maps to 1.
			Mesh skinned = whole.GetComponent<CombineMesher>().Combine(body).GetComponent<SkinnedMeshRenderer>().sharedMesh;
			Assert.True(skinned.vertices.Length == 15 && skinned.uv.Length == 15 && skinned.boneWeights.Length == 15 && skinned.bindposes.Length == 2);
			Assert.True(skinned.boneWeights[12].boneIndex0 == 1 && skinned.uv[12].x == 4f / 12 && skinned.uv[14].x == 1f); // hair: second bone, its own atlas rect
			// Moves from the origin to (1, 2, 0) with an entry animation; 0.5 s later it has
			// finished, at z scale 0.1.
			move.setPosition(Vector3.zero, new Vector3(1, 2, 0));
			move.animatePositionChange();
			move.entryAnimation();
			Assert.False(move.isFinished());
			// ButtonSprite2Normal copies the normal sprite name to the hover, pressed and disabled
			// sprites.
			Assert.True(button.hoverSprite == "n" && button.pressedSprite == "n" && button.disabledSprite == "n");
			// ChartMenuMove hides Up3 at first and shows it by 0.5 s, tweening it from Up5's x of
			// 7.
			Assert.False(chart._hs_up3.activeSelf);
			EngineHost.RunFor(0.5f);
			Assert.True(move.isFinished() && move.transform.position == new Vector3(1, 2, 0) && move.transform.localScale == new Vector3(1, 1, 0.1f));
			Assert.True(chart._hs_up3.activeSelf);
			Assert.Equal(7, chart._hs_up3.GetComponent<TweenPosition>().from.x);
			// Shininess starts between 0.001 and 0.5 and changes over time.
			float shine = glitter.material.GetFloat("_Shininess");
			Assert.InRange(shine, 0.001f, 0.5f);
			EngineHost.RunFor(0.6f);
			// The effect with LifeTime 1 is gone by 1.1 s.
			Assert.True(GameObject.Find("Effect") == null);
			Assert.NotEqual(shine, glitter.material.GetFloat("_Shininess"));
			EngineHost.RunFor(1f);
			// After 2.1 s in total, the screen is showing the first of its two textures.
			Assert.Same(screen._screene_texture[0], glitter.material.mainTexture);
		}

		[Fact]
		public void SmallComponents_TilePowerForEveryValueAndNoMoveWithoutChange()
		{
			Tile tile = New<MeshRenderer>("Tile").gameObject.AddComponent<Tile>();
			for (int p = 1; p <= 11; p++)
			{
				// Each power of two from 2 to 2048 sets power to its exponent and a material named
				// by the value; for example, 8 gives power 3 and material 8.
				tile.setValue(1 << p);
				Assert.Equal(p, tile.power);
				Assert.Equal((1 << p).ToString(), tile.GetComponent<Renderer>().sharedMaterial.name);
			}
			TileAnimator still = New<TileAnimator>("Still", 3);
			// With no position change, the animator finishes at once and adds no iTween.
			still.animatePositionChange();
			EngineHost.Step();
			Assert.True(still.isFinished());
			Assert.Null(still.GetComponent<iTween>());
		}
	}
}
