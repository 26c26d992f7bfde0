// Stand-in for the engine's player loop: scenes, script messages, Invoke, coroutines, Destroy and the frame.
// The engine is not on these machines. The class Engine holds the host calls that only the example and the
// tests use (not engine API): register a scene builder, make prefabs, run frames, feed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeatRate;
		}

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public double resumeAt;
			public long frame;
		}

		static readonly List<GameObject> roots = new List<GameObject> ();
		static readonly List<GameObject> prefabs = new List<GameObject> ();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>> ();
		static readonly List<Invocation> invocations = new List<Invocation> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly List<KeyValuePair<Object, double>> toDestroy = new List<KeyValuePair<Object, double>> ();
		static readonly Dictionary<Type, object> activeComponents = new Dictionary<Type, object> ();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo> ();
		static bool building;
		static int pendingScene = -1;
		static long frameCount;
		static double fixedTimeLeft;

		/// <summary>Exceptions that scripts threw inside a message; the engine logs them and goes on.</summary>
		public static readonly List<Exception> ScriptExceptions = new List<Exception> ();

		internal static IEnumerable<GameObject> Roots { get { return roots.ToArray (); } }

		/// <summary>Host call: the scene's builder makes its objects; the scene's index is the order of registration.</summary>
		public static void RegisterScene (string name, Action builder)
		{
			scenes.Add (new KeyValuePair<string, Action> (name, builder));
		}

		/// <summary>Host call: takes the object out of the scene; it gets no messages until Instantiate clones it.</summary>
		public static void MakePrefab (GameObject gameObject)
		{
			RemoveRoot (gameObject);
			prefabs.Add (gameObject);
			foreach (GameObject each in Hierarchy (gameObject, false)) {
				each.isPrefab = true;
			}
		}

		/// <summary>Host call: every object of the scene in hierarchy order, with its path.</summary>
		public static IEnumerable<KeyValuePair<string, GameObject>> SceneObjects ()
		{
			foreach (GameObject root in Roots) {
				foreach (KeyValuePair<string, GameObject> entry in WithPaths (root, "")) {
					yield return entry;
				}
			}
		}

		static IEnumerable<KeyValuePair<string, GameObject>> WithPaths (GameObject gameObject, string parentPath)
		{
			string path = parentPath + "/" + gameObject.name;
			yield return new KeyValuePair<string, GameObject> (path, gameObject);
			foreach (Transform child in gameObject.transform) {
				foreach (KeyValuePair<string, GameObject> entry in WithPaths (child.gameObject, path)) {
					yield return entry;
				}
			}
		}

		/// <summary>Host call: runs frames of 0.02 s for that many seconds, paced to the wall clock when asked.</summary>
		public static void Run (float seconds, bool pacedToWallClock = false)
		{
			DateTime start = DateTime.Now;
			int frames = (int)Math.Round (seconds / Time.fixedDeltaTime);
			for (int i = 0; i < frames; i++) {
				if (pacedToWallClock) {
					TimeSpan ahead = start.AddSeconds ((i + 1) * Time.fixedDeltaTime) - DateTime.Now;
					if (ahead > TimeSpan.Zero) {
						System.Threading.Thread.Sleep (ahead);
					}
				}
				RunFrame (Time.fixedDeltaTime);
			}
		}

		/// <summary>Host call: one frame of that many real seconds.</summary>
		public static void RunFrame (float seconds)
		{
			frameCount++;
			Input.BeginFrame ();
			StartPending ();
			float scaled = seconds * Time.timeScale;
			Time.unscaledDeltaTime = seconds;
			// Time.time advances by the whole frame before any FixedUpdate runs, so inside
			// FixedUpdate it reads the frame's end time, unlike Unity, where Time.time inside
			// FixedUpdate gives the fixed step's own time.
			Time.now += scaled;
			fixedTimeLeft += scaled;
			// Every fixed step a long frame owes runs here with no cap, unlike Unity, which limits
			// catch-up per frame by Time.maximumDeltaTime; RunFrame (1) with a time scale of 1
			// sends FixedUpdate 50 times.
			while (fixedTimeLeft >= Time.fixedDeltaTime - 1e-6) {
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour behaviour in ActiveBehaviours ()) {
					if (behaviour.started && IsLive (behaviour)) {
						Send (behaviour, "FixedUpdate", null);
					}
				}
				Physics.Step (Time.fixedDeltaTime);
			}
			Time.deltaTime = scaled;
			foreach (MonoBehaviour behaviour in ActiveBehaviours ()) {
				if (behaviour.started && IsLive (behaviour)) {
					Send (behaviour, "Update", null);
				}
			}
			RunInvocations ();
			RunRoutines ();
			DestroyDue ();
			if (pendingScene >= 0) {
				LoadScene (pendingScene);
			}
			Input.EndFrame ();
		}

		static void StartPending ()
		{
			bool startedAny = true;
			while (startedAny) {
				startedAny = false;
				foreach (MonoBehaviour behaviour in ActiveBehaviours ()) {
					if (!behaviour.started && IsLive (behaviour)) {
						behaviour.started = true;
						startedAny = true;
						Send (behaviour, "Start", null);
					}
				}
			}
		}

		/// <summary>Enabled, not destroyed, and on an object active in the hierarchy: it gets Start, Update and FixedUpdate.</summary>
		static bool IsLive (MonoBehaviour behaviour)
		{
			return behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
		}

		internal static void RequestScene (int index)
		{
			pendingScene = index;
		}

		internal static void RequestScene (string name)
		{
			int index = scenes.FindIndex (s => s.Key == name);
			if (index < 0) {
				throw new ArgumentException ("No scene named " + name);
			}
			pendingScene = index;
		}

		/// <summary>Every object is destroyed, the builder runs, then Awake and OnEnable in hierarchy order.</summary>
		static void LoadScene (int index)
		{
			pendingScene = -1;
			foreach (GameObject gameObject in roots.ToArray ()) {
				DestroyNow (gameObject);
			}
			foreach (GameObject gameObject in prefabs) {
				DestroyNow (gameObject);
			}
			prefabs.Clear ();
			invocations.Clear ();
			routines.Clear ();
			toDestroy.Clear ();
			Application.loadedLevel = index;
			building = true;
			try {
				scenes [index].Value ();
			} finally {
				building = false;
			}
			foreach (GameObject root in roots.ToArray ()) {
				if (root.activeSelf) {
					Activate (root);
				}
			}
		}

		internal static void AddRoot (GameObject gameObject)
		{
			Changed ();
			if (!roots.Contains (gameObject)) {
				roots.Add (gameObject);
			}
		}

		internal static void RemoveRoot (GameObject gameObject)
		{
			Changed ();
			roots.Remove (gameObject);
		}

		internal static bool GetsMessages (GameObject gameObject)
		{
			return !building && !gameObject.isPrefab && !gameObject.destroyed && gameObject.activeInHierarchy;
		}

		/// <summary>The object and its descendants, depth first; only those active in the hierarchy when asked.</summary>
		internal static List<GameObject> Hierarchy (GameObject gameObject, bool activeOnly)
		{
			List<GameObject> result = new List<GameObject> ();
			AddHierarchy (gameObject, activeOnly, result);
			return result;
		}

		static void AddHierarchy (GameObject gameObject, bool activeOnly, List<GameObject> result)
		{
			if (activeOnly && !gameObject.activeSelf) {
				return;
			}
			result.Add (gameObject);
			foreach (Transform child in gameObject.transform.Children) {
				AddHierarchy (child.gameObject, activeOnly, result);
			}
		}

		/// <summary>Any change to the scene's tree drops the cached lists of active components.</summary>
		internal static void Changed ()
		{
			activeComponents.Clear ();
		}

		/// <summary>The active components of a type in hierarchy order; a list that is never changed, so safe to go through.</summary>
		internal static List<T> ActiveComponents<T> () where T : Component
		{
			object cached;
			if (activeComponents.TryGetValue (typeof(T), out cached)) {
				return (List<T>)cached;
			}
			List<T> result = new List<T> ();
			foreach (GameObject root in roots) {
				foreach (GameObject gameObject in Hierarchy (root, true)) {
					foreach (Component component in gameObject.components) {
						if (component is T && !component.destroyed) {
							result.Add ((T)component);
						}
					}
				}
			}
			activeComponents [typeof(T)] = result;
			return result;
		}

		static List<MonoBehaviour> ActiveBehaviours ()
		{
			return ActiveComponents<MonoBehaviour> ();
		}

		/// <summary>Awake (once) then OnEnable, for the object and its active descendants.</summary>
		internal static void Activate (GameObject gameObject)
		{
			if (!GetsMessages (gameObject)) {
				return;
			}
			foreach (GameObject each in Hierarchy (gameObject, true)) {
				foreach (Component component in each.components.ToArray ()) {
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && !behaviour.destroyed && each.activeInHierarchy) {
						if (!behaviour.awoken) {
							Wake (behaviour);
						} else if (behaviour.enabled) {
							Send (behaviour, "OnEnable", null);
						}
					}
				}
			}
		}

		internal static void Wake (MonoBehaviour behaviour)
		{
			behaviour.awoken = true;
			Send (behaviour, "Awake", null);
			if (behaviour.enabled) {
				Send (behaviour, "OnEnable", null);
			}
		}

		/// <summary>OnDisable for the object's active descendants; their coroutines stop.</summary>
		internal static void Deactivate (GameObject gameObject)
		{
			if (building || gameObject.isPrefab) {
				return;
			}
			List<GameObject> wereActive = new List<GameObject> { gameObject };
			foreach (Transform child in gameObject.transform.Children) {
				wereActive.AddRange (Hierarchy (child.gameObject, true));
			}
			foreach (GameObject each in wereActive) {
				routines.RemoveAll (r => r.owner.gameObject == each);
				foreach (Component component in each.components.ToArray ()) {
					if (component is MonoBehaviour && ((MonoBehaviour)component).awoken && ((MonoBehaviour)component).enabled) {
						Send ((MonoBehaviour)component, "OnDisable", null);
					}
				}
			}
		}

		/// <summary>Calls the script's method of that name, private and inherited ones included, with no or one argument.</summary>
		internal static void Send (MonoBehaviour target, string name, object argument)
		{
			MethodInfo method = FindMethod (target.GetType (), name);
			if (method == null) {
				return;
			}
			try {
				method.Invoke (target, method.GetParameters ().Length == 0 ? null : new object[] { argument });
			} catch (TargetInvocationException e) {
				ScriptExceptions.Add (e.InnerException);
				Console.Error.WriteLine ("Exception in " + target.GetType ().Name + "." + name + ": " + e.InnerException);
			}
		}

		static MethodInfo FindMethod (Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string> (type, name);
			MethodInfo found;
			if (!methods.TryGetValue (key, out found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType) {
					foreach (MethodInfo method in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (method.Name == name && method.GetParameters ().Length <= 1) {
							found = method;
							break;
						}
					}
				}
				methods [key] = found;
			}
			return found;
		}

		internal static void AddInvoke (MonoBehaviour target, string method, float time, float repeatRate)
		{
			invocations.Add (new Invocation { target = target, method = method, due = Time.now + time, repeatRate = repeatRate });
		}

		internal static void CancelInvoke (MonoBehaviour target, string method)
		{
			invocations.RemoveAll (i => i.target == target && i.method == method);
		}

		/// <summary>Due invocations in scaled time; they go on while the object is inactive.</summary>
		static void RunInvocations ()
		{
			while (true) {
				invocations.RemoveAll (i => i.target.destroyed);
				Invocation next = null;
				foreach (Invocation invocation in invocations) {
					if (invocation.due <= Time.now + 1e-4 && (next == null || invocation.due < next.due)) {
						next = invocation;
					}
				}
				if (next == null) {
					return;
				}
				if (next.repeatRate > 0) {
					next.due += next.repeatRate;
				} else {
					invocations.Remove (next);
				}
				Send (next.target, next.method, null);
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			if (Step (routine)) {
				routines.Add (routine);
			}
			return new Coroutine ();
		}

		static bool Step (Routine routine)
		{
			bool goesOn;
			try {
				goesOn = routine.body.MoveNext ();
			} catch (Exception e) {
				ScriptExceptions.Add (e);
				Console.Error.WriteLine ("Exception in a coroutine of " + routine.owner.GetType ().Name + ": " + e);
				return false;
			}
			if (goesOn) {
				routine.wait = routine.body.Current;
				routine.frame = frameCount;
				if (routine.wait is WaitForSeconds) {
					routine.resumeAt = Time.now + ((WaitForSeconds)routine.wait).seconds;
				}
			}
			return goesOn;
		}

		static void RunRoutines ()
		{
			foreach (Routine routine in routines.ToArray ()) {
				bool due = routine.wait is WaitForEndOfFrame
					|| (routine.wait is WaitForSeconds ? Time.now >= routine.resumeAt - 1e-4 : routine.frame < frameCount);
				if (routine.owner.destroyed || !due) {
					continue;
				}
				if (!Step (routine)) {
					routines.Remove (routine);
				}
			}
			routines.RemoveAll (r => r.owner.destroyed);
		}

		internal static void ScheduleDestroy (Object obj, float seconds)
		{
			toDestroy.Add (new KeyValuePair<Object, double> (obj, Time.now + seconds));
		}

		static void DestroyDue ()
		{
			foreach (KeyValuePair<Object, double> entry in toDestroy.ToArray ()) {
				if (entry.Value <= Time.now + 1e-4) {
					toDestroy.Remove (entry);
					DestroyNow (entry.Key);
				}
			}
		}

		static void DestroyNow (Object obj)
		{
			if (obj.destroyed) {
				return;
			}
			Changed ();
			Component component = obj as Component;
			// Destroying a Transform here destroys its whole object, unlike Unity, which refuses
			// to destroy a Transform component and logs an error.
			if (component != null && !(component is Transform)) {
				component.destroyed = true;
				component.gameObject.components.Remove (component);
				return;
			}
			GameObject gameObject = component != null ? component.gameObject : (GameObject)obj;
			if (gameObject.transform.parent != null) {
				gameObject.transform.parent.Children.Remove (gameObject.transform);
			} else {
				RemoveRoot (gameObject);
			}
			foreach (GameObject each in Hierarchy (gameObject, false)) {
				each.destroyed = true;
				foreach (Component part in each.components) {
					part.destroyed = true;
				}
			}
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		/// <summary>The scene loads at the end of the current frame.</summary>
		public static void LoadLevel (string name) { Engine.RequestScene (name); }
		public static void LoadLevel (int index) { Engine.RequestScene (index); }
	}

	public static class Time
	{
		internal static double now;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Fixed at 0.02 with no setter, unlike Unity, where fixedDeltaTime defaults to 0.02 but
		/// can be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
	}
}
