// The engine's part of starting the game: the start objects, the game server stand-in, the frames, and the device (input lines, screen).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using Firebase;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
	/// The objects the start scene holds.
	public static class StartScene
	{
		/// Points the config asset's GAME_SERVER_URL at serverUrl, then instantiates the start objects
		/// (Resources/prefabs/WordoxAppRoot: WordoxAppRoot with Startup and ConfigManager, the EventSystem,
		/// the canvas with the view, popup, spinner and profile containers and the splash) and the
		/// DeeplinkManager object that the native side sends deep links to. The Java side's starting
		/// intent carries launchData, the data of the notification that launched the app (none: it was
		/// launched from its icon).
		public static GameObject Create(string serverUrl, string launchData = null)
		{
			AndroidJavaObject.StaticAnswers["com.selrilio.unityApp.prime31Proxy.LaunchNotificationActivity.getStartingIntent"] = a => launchData ?? "{}";
			Resources.Load<AbstractConfigScriptableObject>("Config").SetString("GAME_SERVER_URL", serverUrl);
			var root = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("prefabs/WordoxAppRoot"));
			root.name = "WordoxAppRoot";
			new GameObject("DeeplinkManager").AddComponent<DeeplinkManager>();
			return root;
		}
	}

	/// The device's part: the screen as text, taps, typing, the back key, pushes, deep links, the network.
	public static class Device
	{
		public const string USAGE = "usage: click <object path> | type <object path> [<text>] | drag <from path> <to path> | back | wait <seconds> | show | push <json data> | open <url> | offline | online | photo <image file> | quit";

		/// The current view, then the open popups (the top one last).
		static List<GameObject> Roots()
		{
			var roots = new List<GameObject>();
			var view = WordoxAppRoot.root == null ? null : WordoxAppRoot.root.currentViewGameObject;
			if (view != null && view.activeInHierarchy) roots.Add(view);
			var profiles = GameObject.FindWithTag(TagConstants.PROFILE_CONTAINER);
			if (profiles != null)
				foreach (Transform t in profiles.transform)
					if (t.gameObject.activeInHierarchy) roots.Add(t.gameObject);
			var popups = GameObject.FindWithTag(TagConstants.POPUP_CONTAINER);
			if (popups != null)
				foreach (Transform t in popups.transform)
					if (t.gameObject.activeInHierarchy && t.GetComponent<CanvasPopupController>() != null) roots.Add(t.gameObject);
			return roots;
		}

		static string Name(GameObject go) { return go.name.Replace("(Clone)", ""); }

		/// The active children, each named as its path shows it: a name that an earlier active sibling has too gets "#n".
		static IEnumerable<KeyValuePair<string, GameObject>> Children(GameObject go)
		{
			var seen = new Dictionary<string, int>();
			foreach (Transform t in go.transform)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				string name = Name(t.gameObject);
				int n;
				seen[name] = n = seen.TryGetValue(name, out n) ? n + 1 : 0;
				yield return new KeyValuePair<string, GameObject>(n == 0 ? name : name + "#" + n, t.gameObject);
			}
		}

		/// One line per active object (path from its view or popup), with its text or toggle state;
		/// objects holding nothing but their place are left out.
		public static string Show()
		{
			var sb = new StringBuilder();
			foreach (var root in Roots()) Show(root, Name(root), sb);
			return sb.ToString();
		}

		static bool Show(GameObject go, string path, StringBuilder sb)
		{
			var line = new StringBuilder(path);
			var input = go.GetComponent<InputField>();
			var text = go.GetComponent<Text>();
			var toggle = go.GetComponent<Toggle>();
			if (input != null) line.Append(" [input \"").Append(input.text).Append("\"]");
			else if (text != null) line.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
			var slider = go.GetComponent<Slider>();
			if (toggle != null) line.Append(toggle.isOn ? " [on]" : " [off]");
			if (slider != null) line.Append(" [value ").Append(slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(']');
			int at = sb.Length;
			bool shown = false;
			foreach (var c in Children(go)) shown |= Show(c.Value, path + "/" + c.Key, sb);
			if (!shown && go.GetComponents<Component>().Length <= 1) return false;
			sb.Insert(at, line.Append('\n').ToString());
			return true;
		}

		/// The active object at path ("View/Child/…" or "PopupKey/Child/…"); popups are searched first.
		public static GameObject Find(string path)
		{
			var parts = path.Split('/');
			foreach (var root in Enumerable.Reverse(Roots()))
			{
				if (Name(root) != parts[0]) continue;
				var go = root;
				for (int i = 1; go != null && i < parts.Length; i++)
					go = Children(go).FirstOrDefault(c => c.Key == parts[i]).Value;
				if (go != null) return go;
			}
			return null;
		}

		/// A tap reaches an object when the canvas raycaster is on and no canvas group above it blocks it.
		static bool Reachable(GameObject go)
		{
			var canvas = GameObject.FindWithTag(TagConstants.CANVAS);
			var raycaster = canvas == null ? null : canvas.GetComponent<BaseRaycaster>();
			if (raycaster != null && !raycaster.enabled) return false;
			for (var t = go.transform; t != null; t = t.parent)
			{
				var g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && (!g.blocksRaycasts || !g.interactable)) return false;
			}
			return true;
		}

		public static string Click(string path)
		{
			var go = Find(path);
			if (go == null) return "no object " + path;
			if (!Reachable(go)) return "not reachable: " + path;
			return ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler) ? null : "nothing to click at " + path;
		}

		public static string Type(string path, string text)
		{
			var go = Find(path);
			var field = go == null ? null : go.GetComponent<InputField>();
			if (field == null) return "no input field " + path;
			if (!Reachable(go)) return "not reachable: " + path;
			field.TypeText(text);
			return null;
		}

		/// A finger dragged from one object to another: the first drag handler on from or its children (else on its parents, as
		/// the event system looks for one) gets begin drag (at from), then the object it leaves in pointerDrag gets drag and
		/// end drag (at to); a handler that clears pointerDrag refuses the drag.
		public static string Drag(string from, string to)
		{
			var go = Find(from);
			if (go == null) return "no object " + from;
			var target = Find(to);
			if (target == null) return "no object " + to;
			Func<Component, bool> drags = c => c is IBeginDragHandler && (!(c is Behaviour) || ((Behaviour)c).enabled);
			var handler = go.GetComponentsInChildren<Component>().FirstOrDefault(drags);
			for (var t = go.transform.parent; handler == null && t != null; t = t.parent) handler = t.GetComponents<Component>().FirstOrDefault(drags);
			if (handler == null) return "nothing to drag at " + from;
			if (!Reachable(handler.gameObject)) return "not reachable: " + from;
			var drag = handler.gameObject;
			Vector2 start = go.transform.position, at = target.transform.position;
			// The finger's move towards to is the delta both at the start of the drag and on the way.
			var data = new PointerEventData(EventSystem.current) { pointerDrag = drag, position = start, pressPosition = start, delta = at - start, dragging = true };
			ExecuteEvents.Execute(drag, data, ExecuteEvents.beginDragHandler);
			if (data.pointerDrag == null) return "not draggable: " + from;
			data.position = at;
			ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
			data.dragging = false;
			ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
			return null;
		}

		public static void Back() { Input.PressKey(KeyCode.Escape); }

		/// A remote notification arriving through the push plugin; its data is the JSON object the server sends (e.g. {"t":"0","u":"1000","g":"1"}).
		public static string Push(string payload)
		{
			var data = MiniJSON.Json.Deserialize(payload) as IDictionary;
			if (data == null) return "not a JSON object: " + payload;
			FirebasePlugin.Instance.Receive(new RemoteMessage { data = data, notification = new RemoteMessage.Notification() });
			return null;
		}

		/// A deep link opened: the native side's message to the DeeplinkManager object.
		public static void Open(string url) { GameObject.Find("DeeplinkManager").SendMessage("deeplinkReceived", url); }

		/// The image file that the next camera or gallery prompt answers.
		public static string Photo(string file) { if (!System.IO.File.Exists(file)) return "no file " + file; EtceteraAndroid.nextPicture = System.IO.Path.GetFullPath(file); return null; }

		public static void SetOnline(bool online) { Application.SetInternetReachability(online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable); }

		/// Busy: no view is current yet, another view is coming in, the splash is up, a popup is closing, a spinner is up,
		/// or the view's animation manager plays or waits to launch (the game screen's pending move update and the tutorial's turning
		/// pages too); toShow: only the screen is to be shown, so a message panel of the view that is up while the board animates is worth showing.
		public static bool Busy(bool toShow = false)
		{
			var view = WordoxAppRoot.root == null ? null : WordoxAppRoot.root.currentViewGameObject;
			if (view == null || view.transform.parent.Cast<Transform>().Count(t => t.gameObject.activeSelf) > 1) return true;
			if (GameObject.FindWithTag(TagConstants.SPLASH) != null) return true;
			var popups = GameObject.FindWithTag(TagConstants.POPUP_CONTAINER);
			if (popups != null && popups.GetComponentsInChildren<CanvasPopupController>().Any(p => !Svc<SvcPopup>.Instance.ContainsPopup(p.key))) return true;
			var spinner = Svc<SvcSpinner>.Instance.getActiveSpinner();
			if (spinner != null && spinner.Active) return true;
			var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			var panels = view.GetComponent<AnimableActivationComponent>();
			if (toShow && panels != null && typeof(AnimableActivationComponent).GetField("_current", flags).GetValue(panels) as Animator != null) return false;
			if (view.GetComponentsInChildren<AnimManagerBehavior>().Any(a => a.playing || (float)typeof(AnimManagerBehavior).GetField("_timeBeforeLaunch", flags).GetValue(a) > 0)) return true;
			if (view.GetComponentsInChildren<PagedAnimManager>().Any(p => p.enabled)) return true;
			var board = view.GetComponent<GameboardController>();
			return board != null && (bool)typeof(GameboardController).GetField("_dataToUpdate", flags).GetValue(board);
		}
	}

	public static class Program
	{
		const float FRAME = 1f / 60f, SETTLE = 0.5f, MAX_WAIT = 30f;

		/// [serve [port]] | [<server url>] [--launch <notification json>]
		static int Main(string[] args)
		{
			int at = Array.IndexOf(args, "--launch");
			string launch = at >= 0 && at + 1 < args.Length ? args[at + 1] : null;
			args = args.Where((a, i) => at < 0 || (i != at && i != at + 1)).ToArray();
			if (args.Length > 0 && args[0] == "serve") return Serve(args.Length > 1 ? int.Parse(args[1]) : 0);
			GameServer.StubGameServer server = null;
			string url = args.Length > 0 ? args[0] : null;
			if (url == null)
			{
				server = new GameServer.StubGameServer();
				server.Start();
				url = server.Url;
				Console.Error.WriteLine("game server stand-in at " + server.Url);
			}
			StartScene.Create(url, launch);

			var lines = new ConcurrentQueue<string>();
			var reader = new Thread(() =>
			{
				string l;
				while ((l = Console.ReadLine()) != null) lines.Enqueue(l);
				lines.Enqueue("quit");
			}) { IsBackground = true };
			reader.Start();

			var clock = Stopwatch.StartNew();
			string screen = null;
			float changedAt = 0f, waitFrom = 0f, resumeAt = 0f;
			while (!FrameLoop.quitRequested)
			{
				FrameLoop.RunFrame(FRAME);
				float now = Time.realtimeSinceStartup;
				string s = Device.Show();
				if (s != screen) { screen = s; changedAt = now; }

				string line;
				bool ready = lines.TryPeek(out line) && now >= resumeAt && (now - waitFrom >= MAX_WAIT || (!Device.Busy(line.Trim() == "show") && now - changedAt >= SETTLE));
				if (ready && lines.TryDequeue(out line))
				{
					Run(line.Trim(), now, ref resumeAt);
					waitFrom = now;
				}

				int sleep = (int)(Time.frameCount * FRAME * 1000 - clock.ElapsedMilliseconds);
				if (sleep > 0) Thread.Sleep(sleep);
			}
			if (server != null) server.Stop();
			return 0;
		}

		/// The game server stand-in alone: prints its URL, then takes console lines until its input ends.
		static int Serve(int port)
		{
			var server = new GameServer.StubGameServer(port);
			server.Start();
			Console.WriteLine(server.Url);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				var p = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (p.Length == 2 && p[0] == "maintenance" && (p[1] == "on" || p[1] == "off")) server.Maintenance = p[1] == "on";
				else if (p.Length == 2 && p[0] == "minversion") server.MinVersion = p[1].Trim();
				else if (p.Length > 0) { Console.WriteLine("usage: maintenance on|off | minversion <version>"); continue; }
				else continue;
				Console.WriteLine("ok");
			}
			server.Stop();
			return 0;
		}

		/// Runs one input line; an exception thrown in the app's code while it runs is logged, and the program goes on.
		static void Run(string line, float now, ref float resumeAt)
		{
			try { Command(line, now, ref resumeAt); }
			catch (Exception e) { UnityEngine.Debug.LogException(e); }
			Console.Out.Flush();
		}

		static void Command(string line, float now, ref float resumeAt)
		{
			var p = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string cmd = p.Length > 0 ? p[0] : "", arg = p.Length > 1 ? p[1].Trim() : "";
			string error = null;
			float seconds;
			if (cmd == "show" && arg == "") Console.Write(Device.Show() + "\n");
			else if (cmd == "click" && arg != "") error = Device.Click(arg);
			else if (cmd == "type" && arg != "") error = arg.Contains(' ') ? Device.Type(arg.Substring(0, arg.IndexOf(' ')), arg.Substring(arg.IndexOf(' ') + 1)) : Device.Type(arg, "");
			else if (cmd == "drag" && arg.Contains(' ')) error = Device.Drag(arg.Substring(0, arg.IndexOf(' ')), arg.Substring(arg.IndexOf(' ') + 1).Trim());
			else if (cmd == "back" && arg == "") Device.Back();
			else if (cmd == "wait" && float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) resumeAt = now + seconds;
			else if (cmd == "push" && arg != "") error = Device.Push(arg);
			else if (cmd == "open" && arg != "") Device.Open(arg);
			else if (cmd == "photo" && arg != "") error = Device.Photo(arg);
			else if ((cmd == "offline" || cmd == "online") && arg == "") Device.SetOnline(cmd == "online");
			else if (cmd == "quit" && arg == "") Application.Quit();
			else if (cmd != "") error = Device.USAGE;
			if (error != null) Console.WriteLine(error);
		}
	}
}
