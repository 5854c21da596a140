// Stand-in for the Unity player: runs frames of 1/60 s on typed commands and prints what a screen would show.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace UnityPlayer {
	/// <summary>
	/// Each frame run here passes this fixed step to Engine.Frame, however much real time goes by,
	/// whereas in a Unity player Time.deltaTime follows the measured time of each frame.
	/// </summary>
	public class Player {
		public const float FRAME = 1f / 60;
		public const string COMMANDS = "frames N, press KEY, release KEY, touch Left|Right|Jump, untouch, click NAME, drag DX, state, quit";

		public Player () {
			Engine.Reset();
			Scenes.Build();
		}

		public bool IsQuit { get { return Engine.QuitRequested; } }

		/// <summary>Runs one typed command and returns all that was printed meanwhile.</summary>
		public string Run (string command) {
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try {
				execute(command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
				Console.WriteLine("? " + command + " (" + e.Message + ")");
			} finally {
				Console.SetOut(console);
			}
			return output.ToString();
		}

		private void execute (string[] words) {
			if (words.Length == 0) return;
			switch (words[0]) {
			case "frames":
				frames(int.Parse(words[1]));
				break;
			case "press":
			case "release":
				Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), words[0] == "press");
				break;
			case "touch":
				touch(words[1]);
				break;
			case "untouch":
				Input.SetTouches();
				break;
			case "click":
				click(words[1]);
				break;
			case "drag":
				drag(float.Parse(words[1]));
				break;
			case "state":
				Console.Write(State());
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("? commands: " + COMMANDS);
				break;
			}
		}

		private void frames (int count) {
			for (int i = 0; i < count && !IsQuit; i++) Engine.Frame(FRAME);
		}

		// The touch stays on the button's spot on the screen until untouch.
		private void touch (string name) {
			GameObject button = Engine.objects.FirstOrDefault(o => o.name == name && o.layer == 8 && o.activeInHierarchy);
			if (button == null) throw new ArgumentException("no button " + name);
			Vector2[] touches = Input.touches.Select(t => t.position)
				.Concat(new Vector2[] { Camera.main.WorldToScreenPoint(button.transform.position) }).ToArray();
			Input.SetTouches(touches);
		}

		// The NGUI click message that each button's inspector names.
		private void click (string name) {
			int level;
			GameObject target;
			string message;
			if (int.TryParse(name, out level)) {
				LevelButton button = buttons().FirstOrDefault(b => b.getLevel() == level);
				target = button == null ? null : button.gameObject;
				message = "onClickLevel";
			} else {
				target = GameObject.Find(name);
				message = name == "Start" ? "onClickStart" : name == "Continue" ? "onClickContinue" : "onClick";
			}
			if (target == null || !new[] { "Start", "Continue", "Music", "Sound", "Facebook", "LevelButton(Clone)" }.Contains(target.name)) {
				throw new ArgumentException(name + " is not on the screen");
			}
			target.SendMessage(message);
		}

		// Moves the level list by at most one unit a frame, as a finger would.
		private void drag (float dx) {
			UIDraggablePanel panel = (UIDraggablePanel)UnityEngine.Object.FindObjectOfType(typeof(UIDraggablePanel));
			if (panel == null) throw new ArgumentException("no level list on the screen");
			for (float left = dx; left != 0 && !IsQuit; ) {
				float step = Math.Max(-1, Math.Min(1, left));
				panel.MoveRelative(new Vector3(step, 0, 0));
				left -= step;
				Engine.Frame(FRAME);
			}
		}

		private static T[] onScreen<T> () where T : Component {
			return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
		}

		private static LevelButton[] buttons () {
			return onScreen<LevelButton>().OrderBy(b => b.transform.position.x).ToArray();
		}

		private static string shown (GameObject obj) {
			return obj != null && obj.activeInHierarchy ? "shown" : "hidden";
		}

		private static string label (string name) {
			GameObject obj = GameObject.Find(name);
			if (obj == null) return "-";
			UILabel l = obj.GetComponent<UILabel>();
			return "\"" + l.text.Replace("\n", " ") + "\" " + (l.alpha > 0 && l.text.Length > 0 ? "shown" : "hidden");
		}

		/// <summary>What the screen would show.</summary>
		public string State () {
			StringBuilder s = new StringBuilder();
			if (GameManager.self == null || GameMap.self == null) {
				s.AppendLine("scene: loading");
				return s.ToString();
			}
			s.AppendLine("scene: " + GameManager.CurrentScene + "  level: " + GameManager.CurrentLevel);
			s.AppendLine("level label: " + label("LevelLabel") + "  death label: " + label("DeathLabel"));
			PlayerAuto runner = GameMap.self.Player;
			if (runner != null) {
				Vector3 p = runner.transform.position;
				s.AppendLine(string.Format("runner: x={0:F2} y={1:F2} direction={2} ground={3} die={4} deaths={5}",
					p.x, p.y, runner.Direction, runner.IsGround, runner.IsDie, runner.DeathCount));
			}
			s.AppendLine("switches: " + string.Join(" ", onScreen<FinishSwitch>().Select(f => f.ON ? "on" : "off")));
			AudioSource music = GameManager.self.GetComponent<AudioSource>();
			s.AppendLine("music: " + (music != null && music.isPlaying ? "playing" : "stopped") + "  sound: " + (GameManager.IsSound ? "on" : "off") + "  music setting: " + (GameManager.IsMusic ? "on" : "off"));
			s.AppendLine("UI: " + shown(GameObject.Find("UI")) + "  intro: " + shown(GameObject.Find("Intro")) + "  start: " + shown(GameObject.Find("Start")) + "  continue: " + shown(GameObject.Find("Continue")));
			s.AppendLine("levels: " + string.Join(" | ", buttons().Select(b => b.label.text.Replace("\n", " ").Trim() + (b.IsLock ? (b.locker.spriteName == "tools" ? "[tools]" : "[locked]") : ""))));
			return s.ToString();
		}
	}

	public static class Program {
		public static void Main (string[] args) {
			Player player = new Player();
			Console.WriteLine("Unity player stand-in. Commands: " + Player.COMMANDS);
			string line;
			while (!player.IsQuit && (line = Console.ReadLine()) != null) {
				Console.Write(player.Run(line));
			}
		}
	}
}
