// Stand-in for the Unity engine (UnityEngine): the player loop, scenes, prefabs, messages and cloning,
// and the host-facing part (Host) that a program uses to run frames, feed input and read the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
		internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly List<string> gui = new List<string>();
		internal static string guiClick;
		internal static bool building, buildingAsset, quitRequested;
		internal static string pendingScene;
		internal static int frameCount;
		internal static float realTime;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int nextFrame;
			public float until;
		}

		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => g.activeSelf && !g.destroyed).ToList(); }

		static IEnumerable<MonoBehaviour> Scripts(GameObject g) { return g.components.OfType<MonoBehaviour>().Where(Object.Alive).ToList(); }

		static MethodInfo Find(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			return m;
		}

		// Calls a message on a script; its exception is logged and the frame goes on, as in Unity.
		internal static bool Call(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator routine)
					StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
			return true;
		}

		internal static void LogException(Exception e)
		{
			Debug.Log(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
		}

		internal static bool Send(GameObject g, string name, object arg)
		{
			bool received = false;
			if (!g.isAsset)
				foreach (MonoBehaviour b in Scripts(g))
					received |= Call(b, name, arg);
			return received;
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (building || b.owner.isAsset || !b.owner.activeSelf)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.isEnabled && b.owner.activeSelf && Object.Alive(b))
				Call(b, "OnEnable");
		}

		internal static void SetActive(GameObject g, bool value)
		{
			if (g.activeSelf == value)
				return;
			g.activeSelf = value;
			if (building || g.isAsset || g.destroyed)
				return;
			foreach (MonoBehaviour b in Scripts(g))
			{
				if (value)
					Wake(b);
				else if (b.awoken && b.isEnabled)
				{
					Call(b, "OnDisable");
					routines.RemoveAll(r => ReferenceEquals(r.owner, b));
				}
			}
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.isEnabled == value)
				return;
			b.isEnabled = value;
			if (b is MonoBehaviour m && m.awoken && m.owner.activeSelf)
				Call(m, value ? "OnEnable" : "OnDisable");
		}

		internal static void StartCoroutine(MonoBehaviour b, IEnumerator body)
		{
			Routine r = new Routine { owner = b, body = body };
			if (Step(r))
				routines.Add(r);
		}

		static bool Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				LogException(e);
				return false;
			}
			r.nextFrame = frameCount + 1;
			// Only WaitForSeconds delays a routine; anything else yielded, including a nested
			// coroutine or IEnumerator, resumes it on the next frame, unlike Unity, which waits
			// for a nested coroutine to finish.
			r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
			return true;
		}

		// Clones a whole hierarchy; references inside it point at the copies, others stay.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			// Script fields from other assemblies are copied only when public, so a private field
			// marked SerializeField keeps its default in the copy, unlike Unity, which copies it;
			// values that are neither Objects nor arrays, such as lists or serializable class
			// instances, are shared with the original instead of copied, and Objects inside lists
			// are not remapped to the copies, unlike Unity.
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform))
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || t.Assembly == typeof(Engine).Assembly))
								f.SetValue(pair.Value, Remap(f.GetValue(c), map));
			foreach (Transform t in copy.transform.Hierarchy().ToList())
				foreach (MonoBehaviour b in Scripts(t.gameObject))
					Wake(b);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name) { layer = source.layer, activeSelf = source.activeSelf };
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			if (parent != null)
			{
				g.transform.parentTransform = parent;
				parent.children.Add(g.transform);
			}
			foreach (Component c in source.components.Where(c => Object.Alive(c) && !(c is Transform)))
				map[c] = g.Attach(c.GetType());
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		static void DestroyNow(Object o)
		{
			if (!Object.Alive(o))
				return;
			if (o is GameObject g)
			{
				List<GameObject> all = g.transform.Hierarchy().Select(t => t.gameObject).ToList();
				foreach (GameObject each in all)
					foreach (Component c in each.components.ToArray())
						Kill(c);
				foreach (GameObject each in all)
				{
					each.destroyed = true;
					objects.Remove(each);
				}
				if (g.transform.parentTransform != null)
					g.transform.parentTransform.children.Remove(g.transform);
			}
			else if (o is Component c && !(c is Transform))
			{
				Kill(c);
				c.owner.components.Remove(c);
			}
		}

		static void Kill(Component c)
		{
			if (c is MonoBehaviour b && b.awoken && !b.destroyed)
			{
				if (b.isEnabled && b.owner.activeSelf)
					Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		static void StartPass()
		{
			foreach (MonoBehaviour b in LiveObjects().SelectMany(Scripts))
				if (!b.started && b.awoken && b.isEnabled && Object.Alive(b) && b.owner.activeSelf)
				{
					b.started = true;
					Call(b, "Start");
				}
		}

		static void Pass(string message)
		{
			foreach (MonoBehaviour b in LiveObjects().SelectMany(Scripts))
				if (b.started && b.isEnabled && Object.Alive(b) && b.owner.activeSelf)
					Call(b, message);
		}

		internal static void SendAll(string message, object arg)
		{
			foreach (MonoBehaviour b in objects.ToList().SelectMany(Scripts))
				if (b.awoken)
					Call(b, message, arg);
		}

		// One frame in Unity's order.
		internal static void Frame(float seconds)
		{
			frameCount++;
			realTime += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			// Physics steps once per frame with the scaled delta, and no FixedUpdate message is
			// ever sent, unlike Unity, which runs FixedUpdate and physics on a fixed timestep zero
			// or more times per frame.
			StartPass();
			if (Time.deltaTime > 0f)
				Physics.Step(Time.deltaTime);
			StartPass();
			Pass("Update");
			foreach (Routine r in routines.ToList())
				if (!Object.Alive(r.owner))
					routines.Remove(r);
				else if (frameCount >= r.nextFrame && Time.time >= r.until && routines.Contains(r) && !Step(r))
					routines.Remove(r);
			foreach (var call in invokes.Where(i => i.time <= Time.time).ToList())
			{
				invokes.Remove(call);
				if (Object.Alive(call.owner))
					Call(call.owner, call.method);
			}
			Pass("LateUpdate");
			gui.Clear();
			// OnGUI is called once per frame, unlike Unity, which calls it at least twice per
			// frame, for the layout and repaint events.
			Pass("OnGUI");
			guiClick = null;
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			for (var due = destroys.Where(d => d.time <= Time.time).ToList(); due.Count > 0; due = destroys.Where(d => d.time <= Time.time).ToList())
				foreach (var d in due)
				{
					destroys.Remove(d);
					DestroyNow(d.obj);
				}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
					DestroyNow(g);
				destroys.Clear();
				invokes.Clear();
				routines.Clear();
				Application.loadedLevelName = scene;
				building = true;
				try
				{
					scenes[scene]();
				}
				finally
				{
					building = false;
				}
				foreach (GameObject g in objects.ToList())
					foreach (MonoBehaviour b in Scripts(g))
						Wake(b);
			}
			if (quitRequested)
			{
				quitRequested = false;
				SendAll("OnApplicationQuit", null);
				Host.HasQuit = true;
			}
		}

		internal static bool GuiButton(string text)
		{
			gui.Add("button \"" + text + "\"");
			return text == guiClick;
		}
	}

	/// <summary>
	/// The host's side of the engine: what the Unity player and the scene files would do.
	/// </summary>
	public static class Host
	{
		public const float FrameTime = 1f / 60f;
		public static readonly List<string> Log = new List<string>();
		public static bool HasQuit { get; internal set; }

		public static void Reset(int width, int height, float dpi)
		{
			foreach (GameObject g in Engine.objects.ToList())
			{
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			Engine.objects.Clear();
			Engine.scenes.Clear();
			Engine.prefabs.Clear();
			Engine.destroys.Clear();
			Engine.invokes.Clear();
			Engine.routines.Clear();
			Engine.pendingScene = null;
			Engine.quitRequested = false;
			HasQuit = false;
			Log.Clear();
			PlayerPrefs.Reset();
			Time.time = 0f;
			Time.timeScale = 1f;
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
			Physics.touching.Clear();
		}

		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

		// A prefab is built once, kept out of the scene, and never woken or updated.
		public static GameObject RegisterPrefab(string name, Func<GameObject> build)
		{
			Engine.buildingAsset = true;
			try
			{
				return Engine.prefabs[name] = build();
			}
			finally
			{
				Engine.buildingAsset = false;
			}
		}

		public static void Frame() { Engine.Frame(FrameTime); }

		public static void Wait(float seconds)
		{
			for (float t = 0f; t < seconds; t += FrameTime)
				Frame();
		}

		public static void Touch(TouchPhase phase, Vector2 position)
		{
			Input.touches = new[] { new Touch { phase = phase, position = position } };
			Mouse(position, phase == TouchPhase.Began, phase == TouchPhase.Ended);
		}

		// One finger across the screen, in pixels, over ten frames.
		public static void Swipe(Vector2 from, Vector2 to)
		{
			for (int i = 0; i <= 10; i++)
				Touch(i == 0 ? TouchPhase.Began : i == 10 ? TouchPhase.Ended : TouchPhase.Moved, from + (to - from) * (i / 10f));
		}

		public static void Mouse(Vector2 position, bool down, bool up)
		{
			Input.mousePosition = position;
			Input.mouseDown = down;
			Input.mouseUp = up;
			Frame();
			Input.touches = new Touch[0];
			Input.mouseDown = Input.mouseUp = false;
		}

		public static void Key(KeyCode key)
		{
			Input.keysDown.Add(key);
			Frame();
			Input.keysDown.Clear();
			Input.keysUp.Add(key);
			Frame();
			Input.keysUp.Clear();
		}

		public static void ClickGui(string label)
		{
			Engine.guiClick = label;
			Frame();
		}

		public static void Pause(bool paused)
		{
			Engine.SendAll("OnApplicationPause", paused);
		}

		public static GameObject Find(string name)
		{
			return Engine.LiveObjects().FirstOrDefault(g => g.name == name);
		}

		static string Pixels(Camera camera, Vector3 world)
		{
			Vector3 p = camera.WorldToScreenPoint(world);
			return "(" + Mathf.Round(p.x) + "," + Mathf.Round(p.y) + ")";
		}

		public static string Describe(Type panelType, Type pieceType)
		{
			List<GameObject> live = Engine.LiveObjects().ToList();
			Camera camera = Camera.main;
			Func<Type, IEnumerable<Component>> all = t => live.Select(g => g.GetComponent(t)).Where(c => c != null);
			var lines = new List<string>
			{
				"scene: " + Application.loadedLevelName + (Time.timeScale == 0f ? " (paused)" : ""),
				"panels: " + string.Join(", ", all(panelType).Select(c => c.name)),
				"buttons: " + string.Join(" | ", all(typeof(AutoSpriteControlBase)).Cast<AutoSpriteControlBase>().Select(b =>
					b.name + (b is UIButton u ? " \"" + u.Text + "\"" : " state " + ((UIStateToggleBtn)b).StateNum) + (b.controlIsEnabled ? "" : " (off)"))),
				"texts: " + string.Join(" | ", all(typeof(SpriteText)).Cast<SpriteText>().Where(t => !t.hidden).Select(t => t.name + " \"" + t.Text + "\"")
					.Concat(all(typeof(GUIText)).Cast<GUIText>().Select(t => t.name + " \"" + t.text + "\""))),
				"sprites: " + string.Join(" | ", all(typeof(PackedSprite)).Cast<PackedSprite>().Where(s => s.anim != null).Select(s => s.name + " " + s.anim)),
				"pieces: " + string.Join(" | ", all(pieceType).Select(c => c.name.Replace("(Clone)", "") + " " + Pixels(camera, c.transform.position))),
				"sounds: " + string.Join(", ", all(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.isPlaying).Select(a => a.name)),
			};
			if (Engine.gui.Count > 0)
				lines.Add("gui: " + string.Join(" | ", Engine.gui));
			return string.Join(Environment.NewLine, lines.Where(l => !l.EndsWith(": ")));
		}
	}
}
