// The Player's API, shared by the console and the tests: boot, run frames, print the screen, click, type.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static class Game
	{
		static GameServer.Server server;

		/// <summary>Starts the servers' stand-in (unless GAME_HOSTS is set; its state kept beside the saved data), fills the scene table and loads _Boot.</summary>
		public static void Boot()
		{
			if (server == null && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_HOSTS"))) {
				server = GameServer.Server.Start(Runtime.DataFolder);
				server.MapHosts();
			}
			Runtime.Reset();
			SceneTable.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene("_Boot");
			Runtime.Step();
		}

		/// <summary>The servers' stand-in this Player started (null when GAME_HOSTS names others); its HostSetting points another Player at it.</summary>
		public static GameServer.Server Server => server;

		public static void Shutdown()
		{
			Runtime.Reset();
			if (server != null) { server.Stop(); server = null; }
		}

		public static string Command(string line)
		{
			string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			switch (parts[0]) {
			case "tree": return Tree();
			case "wait": Runtime.Run(Number(parts[1])); return "ok";
			case "click": Click(parts.Length > 2 ? parts[1] + " " + parts[2] : parts[1]); return "ok";   // a name may hold a space ("Frame0 (Clone)")
			case "type": Type(parts[1], parts.Length > 2 ? parts[2] : ""); return "ok";
			case "press": Touch(parts[1], true, TouchPhase.Began); return "ok";
			case "drag": Touch(parts[1], true, TouchPhase.Moved); return "ok";
			case "release": Touch(parts.Length > 1 ? parts[1] : null, false, TouchPhase.Ended); return "ok";
			case "hold": string[] ys = parts[2].Split(' '); Hold(Number(parts[1]), Number(ys[0]), Number(ys[1])); return "ok";
			default: return "unknown command: " + parts[0];
			}
		}

		/// <summary>Finds an active object by its path of names from a root, e.g. "_Game/UIRoot/Title"; where siblings share
		/// a name (dialogs stacked), the front-most one, added last, that has the rest of the path.</summary>
		public static GameObject Find(string path)
		{
			string[] names = path.Trim('/').Split('/');
			foreach (GameObject root in Runtime.RootObjects) {
				if (root == null || !root.activeInHierarchy || root.name != names[0]) continue;
				Transform t = Find(root.transform, names, 1);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		/// <summary>A name "NAME#K" takes only the K-th (from 0) active sibling of that name, e.g. a row of a list.</summary>
		static Transform Find(Transform t, string[] names, int i)
		{
			if (i == names.Length) return t;
			string[] part = names[i].Split('#');
			var same = Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.name == part[0] && c.gameObject.activeInHierarchy).ToList();
			if (part.Length > 1) same = same.Skip(int.Parse(part[1])).Take(1).ToList();
			for (int c = same.Count - 1; c >= 0; c--) {
				Transform found = Find(same[c], names, i + 1);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>Clicks an object as NGUI does: the OnClick message to its components, none when its collider is disabled
		/// (a disabled button: NGUI's touch doesn't hit it).</summary>
		public static void Click(string path)
		{
			GameObject go = Find(path);
			if (go == null) throw new ArgumentException("no active object " + path);
			if (Touchable(go)) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Runtime.Step();
		}

		/// <summary>Whether NGUI's touch hits the object: not when its collider is disabled (a disabled button).</summary>
		static bool Touchable(GameObject go)
		{
			Collider collider = go.GetComponent<Collider>();
			return collider == null || collider.enabled;
		}

		/// <summary>Fills an input and submits it.</summary>
		public static void Type(string path, string text)
		{
			GameObject go = Find(path);
			UIInput input = go == null ? null : go.GetComponent<UIInput>();
			if (input == null) throw new ArgumentException("no input at " + path);
			input.value = text;
			input.Submit();
			Runtime.Step();
		}

		static GameObject pressed;

		/// <summary>The finger (and the mouse's left button) at an object's place on the screen, as the engine's Input gives it:
		/// pressed, moved while held, or lifted (at its last place when no object is named), NGUI's OnPress going to the pressed
		/// object as a click goes (not to a disabled collider); then one frame runs.</summary>
		public static void Touch(string path, bool down, TouchPhase phase)
		{
			GameObject go = null;
			if (path != null) {
				go = Find(path);
				if (go == null) throw new ArgumentException("no active object " + path);
				InputState.MousePosition = ScreenPoint(go);
			}
			InputState.MouseButtons[0] = down;
			InputState.Touches.Clear();
			InputState.Touches.Add(new UnityEngine.Touch { fingerId = 0, position = InputState.MousePosition, phase = phase });
			// NGUI's camera tells the pressed widget (none on a disabled collider), and the same one when the finger lifts.
			if (phase == TouchPhase.Began) pressed = go != null && Touchable(go) ? go : null;
			if (phase != TouchPhase.Moved && pressed != null) pressed.SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver);
			Runtime.Step();
			if (!down) { InputState.Touches.Clear(); pressed = null; }
		}

		/// <summary>A long press: the finger held still at a screen place (pixels, y up) for some seconds, then lifted.</summary>
		public static void Hold(float x, float y, float seconds)
		{
			InputState.MousePosition = new Vector3(x, y, 0f);
			Touch(null, true, TouchPhase.Began);
			InputState.Touches[0] = new UnityEngine.Touch { fingerId = 0, position = InputState.MousePosition, phase = TouchPhase.Stationary };
			Runtime.Run(seconds);
			Touch(null, false, TouchPhase.Ended);
		}

		static float Number(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

		/// <summary>Where an object shows: through the deepest enabled camera whose culling mask takes its layer.</summary>
		static Vector3 ScreenPoint(GameObject go)
		{
			Camera cam = Camera.allCameras.Where(c => (c.cullingMask & (1 << go.layer)) != 0).LastOrDefault();
			if (cam == null) throw new ArgumentException("no camera shows " + go.name);
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			return new Vector3(p.x, p.y, 0f);
		}

		/// <summary>The screen: the active objects, with each label's text and each texture's name.</summary>
		public static string Tree()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject root in Runtime.RootObjects.ToList()) {
				if (root != null && root.activeInHierarchy) Print(sb, root.transform, 0);
			}
			return sb.ToString();
		}

		static void Print(StringBuilder sb, Transform t, int depth)
		{
			sb.Append(' ', depth * 2).Append(t.name);
			UILabel label = t.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
			UITexture texture = t.GetComponent<UITexture>();
			if (texture != null && texture.mainTexture != null && !string.IsNullOrEmpty(texture.mainTexture.name)) sb.Append(" [").Append(texture.mainTexture.name).Append(']');
			sb.Append('\n');
			for (int i = 0; i < t.childCount; i++) {
				Transform c = t.GetChild(i);
				if (c.gameObject.activeSelf) Print(sb, c, depth + 1);
			}
		}
	}
}
