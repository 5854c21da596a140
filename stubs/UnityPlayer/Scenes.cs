// Stand-in for the Unity editor's scenes and prefabs: the objects, components and inspector values that the code looks up.
using System;
using UnityEngine;

namespace UnityPlayer {
	public static class Scenes {
		private static GameObject make (string name, Transform parent, params Type[] types) {
			GameObject obj = new GameObject(name, types);
			if (parent != null) {
				obj.transform.parent = parent;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
			}
			return obj;
		}

		/// <summary>The first scene, the prefabs and the "Game" scene that it loads.</summary>
		public static void Build () {
			GameObject cam = make("Main Camera", null, typeof(Camera));
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 0, -10);
			cam.GetComponent<Camera>().orthographicSize = 9;
			make("Loading", null, typeof(Splash));
			GameObject anchors = make("AnchorList", null, typeof(AnchorList));
			anchors.GetComponent<AnchorList>().anchors = new UIAnchor[] {
				make("TopLeft", anchors.transform, typeof(UIAnchor)).GetComponent<UIAnchor>(),
				make("TopRight", anchors.transform, typeof(UIAnchor)).GetComponent<UIAnchor>()
			};

			Engine.RegisterPrefab("UI/Logo", make("Logo", null, typeof(Logo)));
			GameObject button = make("LevelButton", null, typeof(LevelButton));
			button.GetComponent<LevelButton>().label = make("Label", button.transform, typeof(UILabel)).GetComponent<UILabel>();
			button.GetComponent<LevelButton>().locker = make("Locker", button.transform, typeof(UISprite)).GetComponent<UISprite>();
			Engine.RegisterPrefab("LevelButton", button);

			block("Ground", false, true, typeof(Box));
			block("Drop", false, true, typeof(Drop), typeof(SpritePhysics));
			block("MoveH", true, true, typeof(MoveH));
			block("Saw", true, false, typeof(Saw));
			GameObject finish = block("Finish", true, false, typeof(Finish), typeof(AudioSource));
			finish.GetComponent<Finish>().sprites = new tk2dSprite[3];
			for (int i = 0; i < 3; i++) {
				finish.GetComponent<Finish>().sprites[i] = make("Ring" + i, finish.transform, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			}
			GameObject finishSwitch = block("FinishSwitch", false, true, typeof(FinishSwitch), typeof(AudioSource));
			finishSwitch.GetComponent<FinishSwitch>().sprite = finishSwitch.GetComponent<tk2dSprite>();
			block("DoubleJump", true, false, typeof(DoubleJump));
			block("Gravity", true, false, typeof(Gravity));
			block("Left", true, false, typeof(Left));
			block("Right", true, false, typeof(Right));

			GameObject player = block("Player", false, false, typeof(PlayerAuto), typeof(PlayerContoller), typeof(SpritePhysics), typeof(Keyboard), typeof(Joystick));
			// A gentler gravity and fall speed than the defaults: a jump clears one tile, and a fall
			// never steps past the floor rays.
			player.GetComponent<SpritePhysics>().gravity = -1.2f;
			player.GetComponent<SpritePhysics>().maxVelocity = new Vector2(0.14f, 0.2f);
			player.GetComponent<Joystick>().uiCamera = cam.GetComponent<Camera>();
			GameObject hit = make("Hit", player.transform, typeof(BoxCollider));
			hit.tag = "Player";
			hit.GetComponent<BoxCollider>().isTrigger = true;
			hit.GetComponent<BoxCollider>().size = new Vector3(0.9f, 0.9f, 0.9f);
			Engine.RegisterPrefab("Blocks/Player", player);

			Engine.RegisterScene("Game", game);
		}

		private static GameObject block (string name, bool trigger, bool platform, params Type[] types) {
			GameObject obj = make(name, null, types);
			obj.AddComponent<BoxCollider>().isTrigger = trigger;
			obj.AddComponent<tk2dSprite>();
			if (platform) obj.tag = "Platform";
			if (name != "Player") Engine.RegisterPrefab("Blocks/" + name, obj);
			return obj;
		}

		private static void game () {
			GameObject ui = make("UI", null);
			GameObject list = make("List", ui.transform, typeof(LevelButtonManager), typeof(UIDraggablePanel));
			list.transform.localPosition = new Vector3(0, -1, 0);
			list.transform.localScale = new Vector3(0.08f, 0.08f, 1);
			LevelButtonManager manager = list.GetComponent<LevelButtonManager>();
			manager.levels = make("Levels", list.transform);
			manager.compass = make("Compass", list.transform);
			manager.dragger = make("Dragger", ui.transform);
			manager.levelInfo = make("LevelInfo", ui.transform);
			manager.startButton = make("Start", ui.transform, typeof(StartButton), typeof(UILabel));
			manager.continueButton = make("Continue", ui.transform, typeof(Continue), typeof(UILabel));
			make("Music", ui.transform, typeof(MusicButton), typeof(tk2dSprite));
			make("Sound", ui.transform, typeof(SoundButton), typeof(tk2dSprite));
			make("Facebook", ui.transform, typeof(FacebookButton));

			GameObject intro = make("Intro", null);
			foreach (string name in new string[] { "V", "Y", "vshadow", "oshadow", "yshadow" }) {
				make(name, intro.transform, typeof(UILabel));
			}
			intro.transform.FindChild("V").localPosition = new Vector3(-60, 30, 0);
			intro.transform.FindChild("Y").localPosition = new Vector3(60, 30, 0);
			GameObject o = make("O", intro.transform, typeof(Intro), typeof(UILabel));
			make("Person", o.transform, typeof(tk2dSprite));

			GameObject levelLabel = make("LevelLabel", null, typeof(UILabel));
			levelLabel.GetComponent<UILabel>().alpha = 0;
			GameObject deathLabel = make("DeathLabel", null, typeof(UILabel));
			make("CloseButton", null, typeof(CloseButton));
			touchButton("Left", new Vector3(-11, -6, -5));
			touchButton("Right", new Vector3(-6, -6, -5));
			touchButton("Jump", new Vector3(11, -6, -5));

			GameObject gameMap = make("GameMap", null, typeof(GameMap), typeof(GameMapTiled));
			GameMap map = gameMap.GetComponent<GameMap>();
			map.easeTypeIn = iTween.EaseType.easeInExpo;
			map.easeTypeOut = iTween.EaseType.easeOutExpo;
			map.levelManager = manager;
			map.levelLabel = levelLabel.GetComponent<UILabel>();
			map.deathCountLabel = deathLabel.GetComponent<UILabel>();
			gameMap.GetComponent<GameMapTiled>().load("Maps/0").name = "0";
		}

		private static void touchButton (string name, Vector3 position) {
			GameObject button = make(name, null, typeof(BoxCollider));
			button.layer = 8;
			button.transform.position = position;
			button.GetComponent<BoxCollider>().size = new Vector3(3, 3, 1);
		}
	}
}
