// Stand-in for Unity 4's player loop (not the real engine): frames, lifecycle, coroutines, Invoke, messages, scenes, Destroy and Instantiate, plain and deterministic.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Host side, not Unity API: the example and the tests drive the stand-in engine through this class.
	public static class Engine
	{
		/// <summary>
		/// Every frame here is exactly this much game time, however long it takes to run; Unity
		/// measures each frame, so its deltaTime varies.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> comps = new List<Component>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> loadOps = new List<AsyncOperation>();
		static readonly List<Component> waiting = new List<Component>();
		static readonly HashSet<string> reported = new HashSet<string>();
		static string pendingLevel;
		static int suspended;

		// Every exception a script threw (Unity logs them and goes on); each distinct one is also printed once to stderr.
		public static readonly List<string> Errors = new List<string>();

		class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public float due, rate;
		}

		// ---- host API ----

		// No objects, time 0, timeScale 1, input and prefs afresh; registered scenes and assets are kept.
		// The old objects are dropped without any script callback (so nothing runs against the new settings).
		public static void Reset()
		{
			foreach (GameObject go in objects) MarkDead(go);
			objects.Clear();
			comps.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			loadOps.Clear();
			waiting.Clear();
			reported.Clear();
			Errors.Clear();
			pendingLevel = null;
			suspended = 0;
			Time.Restart();
			Application.loadedLevelName = "";
			Application.hasQuit = false;
			Physics.Restart();
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			Input.Reset();
			PlayerPrefs.Reload();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Prefab templates are GameObjects kept out of the scene: not found, not run, inactive in hierarchy.
		// Register them before adding components so their scripts are not awoken.
		public static void RegisterAsset(string path, Object asset)
		{
			assets[path] = asset;
			if (string.IsNullOrEmpty(asset.name)) asset.name = path.Substring(path.LastIndexOf('/') + 1);
			GameObject go = asset as GameObject;
			if ((object)go == null) return;
			bool was = go.activeInHierarchy;
			MarkAsset(go);
			if (was) Deactivated(go);
		}

		internal static Object LoadAsset(string path)
		{
			Object o;
			return assets.TryGetValue(path, out o) ? o : null;
		}

		// Application.LoadLevel: takes effect at the end of the frame under way (or of the next one, called between frames).
		public static void LoadLevel(string name) { pendingLevel = name; }

		// Host side: loads the scene at once (e.g. the first scene before the first frame).
		public static void LoadLevelNow(string name)
		{
			pendingLevel = name;
			DoLoad();
		}

		public static GameObject[] Roots
		{
			get
			{
				List<GameObject> list = new List<GameObject>();
				foreach (GameObject go in objects) if ((object)go.transform.parentTransform == null) list.Add(go);
				return list.ToArray();
			}
		}

		// "a/b/c" as GameObject.Find walks it (from a root named a first), inactive objects included.
		public static GameObject FindPath(string path) { return Find(path, true); }

		// One frame of 1/60 s.
		public static void Frame()
		{
			Time.Advance();
			List<MonoBehaviour> scripts = Behaviours();
			RunStarts(scripts);
			// FixedUpdate runs exactly once per frame here, on the same step as Update; Unity runs
			// it zero or more times per frame on its own fixed step.
			Tick(scripts, 0);
			Physics.Step(Time.deltaTime);
			scripts = Behaviours();
			RunStarts(scripts);
			Tick(scripts, 1);
			RunCoroutines(false);
			RunInvokes();
			Tick(scripts, 2);
			GUILayout.NewFrame();
			// OnGUI is called once per frame here; Unity calls it once for each GUI event, so at
			// least twice a frame (layout, then repaint).
			Tick(scripts, 3);
			Animation.StepAll(Time.deltaTime);
			AudioSource.StepAll(Time.deltaTime);
			RunCoroutines(true);
			RunDestroys();
			if (pendingLevel != null) DoLoad();
			Input.EndFrame();
		}

		// OnTriggerEnter/OnTriggerStay/OnTriggerExit(Collider): to the scripts of target (and of its rigidbody's object),
		// and with target's collider to the scripts of other's object. Disabled colliders take no part.
		public static void Trigger(GameObject target, Collider other, string message)
		{
			if (!target || !CollidersOn(target)) return;
			if ((object)other != null && (!other || !other.enabled)) return;
			Collider mine = EnabledCollider(target);
			foreach (GameObject receiver in Receivers(target)) DeliverAll(receiver, message, other);
			if (other && IsScene(other.go))
				foreach (GameObject receiver in Receivers(other.go)) DeliverAll(receiver, message, mine);
		}

		// OnCollisionEnter(Collision) to both sides, each seeing the other.
		public static void Collide(GameObject target, GameObject other, Vector3 relativeVelocity)
		{
			if (!target || !CollidersOn(target)) return;
			if (other && !CollidersOn(other)) return;
			Collision toTarget = MakeCollision(target, other, relativeVelocity);
			foreach (GameObject receiver in Receivers(target)) DeliverAll(receiver, "OnCollisionEnter", toTarget);
			if (other && IsScene(other))
			{
				Collision toOther = MakeCollision(other, target, -relativeVelocity);
				foreach (GameObject receiver in Receivers(other)) DeliverAll(receiver, "OnCollisionEnter", toOther);
			}
		}

		// ---- scene objects ----

		internal static void AddObject(GameObject go) { objects.Add(go); }

		internal static List<GameObject> SceneObjects() { return new List<GameObject>(objects); }

		static bool IsScene(GameObject go) { return go && !go.isAsset; }

		static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			RemoveRef(objects, go);
			foreach (Transform c in go.transform.children) MarkAsset(c.go);
		}

		static void MarkDead(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) { c.destroyed = true; c.live = false; }
		}

		static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}

		// "a/b" walks down from an object named a (roots first); "/a/b" from a root only.
		internal static GameObject Find(string name, bool includeInactive)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in objects) if (go.name == name && (includeInactive || go.activeInHierarchy)) return go;
				return null;
			}
			bool rootOnly = name[0] == '/';
			string[] parts = name.Trim('/').Split('/');
			for (int pass = 0; pass < (rootOnly ? 1 : 2); pass++)
				foreach (GameObject go in objects)
				{
					if (((object)go.transform.parentTransform == null) != (pass == 0) || go.name != parts[0]) continue;
					GameObject hit = Walk(go.transform, parts, 1, includeInactive);
					if ((object)hit != null) return hit;
				}
			return null;
		}

		static GameObject Walk(Transform t, string[] parts, int i, bool includeInactive)
		{
			if (i == parts.Length) return includeInactive || t.go.activeInHierarchy ? t.go : null;
			foreach (Transform c in t.children)
			{
				if (c.go.name != parts[i]) continue;
				GameObject hit = Walk(c, parts, i + 1, includeInactive);
				if ((object)hit != null) return hit;
			}
			return null;
		}

		// Every script in the scene, in the order they were added (live: enabled on an active object).
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in comps)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb.destroyed) list.Add(mb);
			}
			return list;
		}

		// The enabled components of type T on active objects.
		internal static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in comps) if (c.live && !c.destroyed && c is T) list.Add((T)c);
			return list;
		}

		// ---- lifecycle ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.transform;
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent: " + type + " is not a component type");
			Component c = (Component)Activator.CreateInstance(type, true);
			if (c is MonoBehaviour) SerializedDefaults(c, 0);
			c.go = go;
			go.components.Add(c);
			comps.Add(c);
			RequestActivation(c);
			return c;
		}

		// As Unity's serializer does for a new script: no public string, array or List<> field is left null,
		// and a [Serializable] class field gets an instance.
		static void SerializedDefaults(object o, int depth)
		{
			if (depth > 7) return;
			for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					// Only public fields get defaults here; Unity's serializer also fills private
					// fields marked [SerializeField], which this stub leaves null.
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(o) != null) continue;
					Type ft = f.FieldType;
					object v = null;
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray && ft.GetArrayRank() == 1 && Serialized(ft.GetElementType())) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Serialized(ft.GetGenericArguments()[0])) v = Activator.CreateInstance(ft);
					else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && Serialized(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						v = Activator.CreateInstance(ft);
						SerializedDefaults(v, depth + 1);
					}
					if (v != null) f.SetValue(o, v);
				}
		}

		static bool Serialized(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray || t.IsGenericType || t.IsInterface || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
			return (t.IsValueType && t.Namespace == "UnityEngine") || Attribute.IsDefined(t, typeof(SerializableAttribute), false);
		}

		// Awake and OnEnable run at once, or after the scene build / copy that is under way.
		static void RequestActivation(Component c)
		{
			if (suspended > 0) waiting.Add(c);
			else Activate(c);
		}

		static void Suspend() { suspended++; }

		static void Resume()
		{
			if (--suspended > 0) return;
			Component[] list = waiting.ToArray();
			waiting.Clear();
			foreach (Component c in list) Activate(c);
		}

		static void Activate(Component c)
		{
			if (c.destroyed || !c.go.activeInHierarchy) return;
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour) CallLifecycle((MonoBehaviour)c, "Awake");
				if (c.destroyed || !c.go.activeInHierarchy) return;
			}
			Behaviour b = c as Behaviour;
			if (((object)b != null && !b.on) || c.live) return;
			c.live = true;
			if (c is MonoBehaviour) CallLifecycle((MonoBehaviour)c, "OnEnable");
			else Guard(c, "OnEnable", () => c.OnEngineEnable());
		}

		static void Deactivate(Component c, bool objectOff)
		{
			if (c.live)
			{
				c.live = false;
				if (c is MonoBehaviour) CallLifecycle((MonoBehaviour)c, "OnDisable");
				else Guard(c, "OnDisable", () => c.OnEngineDisable());
			}
			if (objectOff && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null, null);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.on == value) return;
			b.on = value;
			if ((object)b.go == null || b.destroyed) return;
			if (value) RequestActivation(b);
			else Deactivate(b, false);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.self == value) return;
			bool was = go.activeInHierarchy;
			go.self = value;
			if (was == go.activeInHierarchy) return;
			if (value) Activated(go);
			else Deactivated(go);
		}

		internal static void SetParent(Transform t, Transform parent)
		{
			if ((object)parent != null && parent.IsChildOf(t)) return;
			bool was = t.go.activeInHierarchy;
			t.Attach(parent);
			if ((object)parent != null && parent.go.isAsset && !t.go.isAsset)
			{
				MarkAsset(t.go);
				if (was) Deactivated(t.go);
				return;
			}
			bool now = t.go.activeInHierarchy;
			if (was && !now) Deactivated(t.go);
			if (!was && now) Activated(t.go);
		}

		// The object became active in the hierarchy: its components and its active children's are awoken/enabled.
		static void Activated(GameObject go)
		{
			Suspend();
			Visit(go, RequestActivation);
			Resume();
		}

		static void Deactivated(GameObject go)
		{
			Visit(go, c => Deactivate(c, true));
		}

		static void Visit(GameObject go, Action<Component> act)
		{
			foreach (Component c in go.components.ToArray()) act(c);
			foreach (Transform child in go.transform.children.ToArray()) if (child.go.self) Visit(child.go, act);
		}

		static readonly string[] loopNames = { "FixedUpdate", "Update", "LateUpdate", "OnGUI" };
		static readonly Dictionary<Type, MethodInfo[]> loopCache = new Dictionary<Type, MethodInfo[]>();

		// FixedUpdate (0), Update (1), LateUpdate (2) or OnGUI (3) of the started scripts that are live.
		static void Tick(List<MonoBehaviour> scripts, int which)
		{
			foreach (MonoBehaviour mb in scripts)
			{
				if (!mb.live || !mb.started) continue;
				if (mb.loop == null && !loopCache.TryGetValue(mb.GetType(), out mb.loop))
					loopCache[mb.GetType()] = mb.loop = Array.ConvertAll(loopNames, n => NoArgMethod(mb.GetType(), n));
				if (mb.loop[which] != null) Call(mb, mb.loop[which], null);
			}
		}

		static void RunStarts(List<MonoBehaviour> scripts)
		{
			foreach (MonoBehaviour mb in scripts)
			{
				if (mb.started || !mb.live) continue;
				mb.started = true;
				CallLifecycle(mb, "Start");
			}
		}

		// ---- reflection: script methods by name, private ones included, cached per type ----

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			HashSet<MethodInfo> seen = new HashSet<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && typeof(MonoBehaviour).IsAssignableFrom(t); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && seen.Add(m.GetBaseDefinition())) list.Add(m);
			return byName[name] = list.ToArray();
		}

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> noArgCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		static MethodInfo NoArgMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!noArgCache.TryGetValue(type, out byName)) noArgCache[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			foreach (MethodInfo m in Methods(type, name)) if (m.GetParameters().Length == 0) { found = m; break; }
			return byName[name] = found;
		}

		// Awake, Start, Update...: a method returning IEnumerator is started as a coroutine.
		static void CallLifecycle(MonoBehaviour mb, string name)
		{
			MethodInfo m = NoArgMethod(mb.GetType(), name);
			if (m == null) return;
			object r = Call(mb, m, null);
			if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, name);
		}

		static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(mb.GetType().Name + "." + m.Name, e.InnerException ?? e); }
			catch (Exception e) { Report(mb.GetType().Name + "." + m.Name, e); }
			return null;
		}

		static void Guard(Object o, string what, Action act)
		{
			try { act(); }
			catch (Exception e) { Report(o.GetType().Name + "." + what, e); }
		}

		static void Report(string where, Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message + " (in " + where + ")";
			Errors.Add(text + "\n" + e.StackTrace);
			if (reported.Add(text)) Console.Error.WriteLine(text + "\n" + e.StackTrace);
		}

		// SendMessage to one script: 0 or 1 parameter as Unity does. False when the script has no such method.
		static bool Deliver(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo[] ms = Methods(mb.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo pick = null;
			object[] args = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				object value;
				if (hasArg && ps.Length == 1 && Fits(ps[0].ParameterType, arg, out value)) { pick = m; args = new[] { value }; break; }
				if (!hasArg && ps.Length == 0) { pick = m; break; }
			}
			if (pick == null)
			{
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (hasArg && ps.Length == 0) { pick = m; break; }
					// Sent with no argument, a method that takes one parameter gets that type's
					// default value here; Unity reports that the function requires a parameter
					// instead of calling it.
					if (!hasArg && ps.Length == 1) { pick = m; args = new[] { Default(ps[0].ParameterType) }; break; }
				}
			}
			if (pick == null)
			{
				Console.Error.WriteLine("SendMessage " + name + ": " + mb.GetType().Name + " takes another parameter type than " + arg.GetType().Name);
				return true;
			}
			object r = Call(mb, pick, args);
			if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, name);
			return true;
		}

		static bool Fits(Type type, object arg, out object value)
		{
			value = arg;
			if (arg == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
			if (type.IsInstanceOfType(arg)) return true;
			if (arg is IConvertible && (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)))
			{
				try { value = Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture); return true; }
				catch (Exception) { return false; }
			}
			return false;
		}

		static object Default(Type type) { return type.IsValueType ? Activator.CreateInstance(type) : null; }

		static bool DeliverAll(GameObject go, string name, object arg)
		{
			bool found = false;
			if (!go.activeInHierarchy) return false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb.destroyed) found |= Deliver(mb, name, arg, true);
			}
			return found;
		}

		static bool SendTo(GameObject go, string name, object arg, bool hasArg)
		{
			bool found = false;
			if (!go || !go.activeInHierarchy) return false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb.destroyed) found |= Deliver(mb, name, arg, hasArg);
			}
			return found;
		}

		static void NoReceiver(bool found, string name, SendMessageOptions options)
		{
			if (!found && options == SendMessageOptions.RequireReceiver) Console.Error.WriteLine("SendMessage " + name + " has no receiver!");
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (!go.activeInHierarchy) return;
			NoReceiver(SendTo(go, name, arg, hasArg), name, options);
		}

		internal static void SendUpwards(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (!go.activeInHierarchy) return;
			bool found = false;
			for (Transform t = go.transform; (object)t != null; t = t.parentTransform) found |= SendTo(t.go, name, arg, hasArg);
			NoReceiver(found, name, options);
		}

		internal static void Broadcast(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (!go.activeInHierarchy) return;
			NoReceiver(BroadcastTo(go, name, arg, hasArg), name, options);
		}

		static bool BroadcastTo(GameObject go, string name, object arg, bool hasArg)
		{
			bool found = SendTo(go, name, arg, hasArg);
			foreach (Transform c in go.transform.children.ToArray()) if (c.go.activeInHierarchy) found |= BroadcastTo(c.go, name, arg, hasArg);
			return found;
		}

		// An animation event: the receiver's parameter type picks the event's parameter, as Unity does.
		internal static void SendEvent(GameObject go, AnimationEvent e)
		{
			bool found = false;
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed) continue;
				foreach (MethodInfo m in Methods(mb.GetType(), e.functionName))
				{
					ParameterInfo[] ps = m.GetParameters();
					object[] args = null;
					if (ps.Length == 1)
					{
						Type t = ps[0].ParameterType;
						object v = t == typeof(string) ? e.stringParameter : t == typeof(float) ? e.floatParameter : t == typeof(int) ? e.intParameter
							: t == typeof(AnimationEvent) ? e : t.IsInstanceOfType(e.objectReferenceParameter) ? (object)e.objectReferenceParameter : Default(t);
						args = new[] { v };
					}
					found = true;
					object r = Call(mb, m, args);
					if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, e.functionName);
					break;
				}
			}
			if (!found) Console.Error.WriteLine("AnimationEvent " + e.functionName + " on " + go.name + " has no receiver!");
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null || !owner) return null;
			if ((object)owner.go == null || !owner.go.activeInHierarchy)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value, bool hasArg)
		{
			MethodInfo pick = null;
			foreach (MethodInfo m in Methods(owner.GetType(), methodName))
			{
				if (m.GetParameters().Length == (hasArg ? 1 : 0)) { pick = m; break; }
				if (pick == null) pick = m;
			}
			if (pick == null)
			{
				Console.Error.WriteLine("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			ParameterInfo[] ps = pick.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				object v;
				args = new[] { hasArg && Fits(ps[0].ParameterType, value, out v) ? v : Default(ps[0].ParameterType) };
			}
			IEnumerator routine = Call(owner, pick, args) as IEnumerator;
			return StartCoroutine(owner, routine, methodName);
		}

		static void Step(Coroutine c)
		{
			while (true)
			{
				bool more;
				try { more = c.routine.MoveNext(); }
				catch (Exception e)
				{
					// As in Unity, a coroutine that threw is over and whoever waits on it waits for ever.
					Report(c.owner.GetType().Name + " coroutine " + (c.methodName ?? c.routine.GetType().Name), e);
					c.stopped = true;
					RemoveRef(coroutines, c);
					return;
				}
				if (c.stopped) return;
				if (!more) { Finish(c); return; }
				object y = c.routine.Current;
				c.wait = y;
				c.frame = Time.frameCount;
				if (y is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)y).seconds;
				Coroutine inner = y as Coroutine;
				if ((object)inner == null || !inner.done) return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			RemoveRef(coroutines, c);
			foreach (Coroutine w in coroutines.ToArray())
				if (ReferenceEquals(w.wait, c) && !w.stopped && !w.done) Step(w);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object y = c.wait;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || c.frame >= Time.frameCount) return false;
			if (y is WaitForSeconds) return Time.time >= c.until;
			if (y is WWW) return ((WWW)y).isDone;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			if (y is Coroutine) return ((Coroutine)y).done;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.stopped && !c.done && Ready(c, endOfFrame)) Step(c);
		}

		// By method name: only those started by that name, as Unity 4 does.
		internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!ReferenceEquals(c.owner, owner)) continue;
				if (methodName != null && c.methodName != methodName) continue;
				if (routine != null && !ReferenceEquals(c.routine, routine)) continue;
				c.stopped = true;
				RemoveRef(coroutines, c);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, name = name, due = Time.time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return invokes.Exists(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name));
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (!inv.owner.go.activeInHierarchy || Time.time < inv.due) continue;
				if (inv.rate < 0f) invokes.Remove(inv);
				else inv.due = Math.Max(inv.due + inv.rate, Time.time + 1e-6f);
				MethodInfo m = null;
				foreach (MethodInfo x in Methods(inv.owner.GetType(), inv.name)) { m = x; if (x.GetParameters().Length == 0) break; }
				if (m == null) { Console.Error.WriteLine("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called."); continue; }
				ParameterInfo[] ps = m.GetParameters();
				object r = Call(inv.owner, m, ps.Length == 0 ? null : new[] { Default(ps[0].ParameterType) });
				if (r is IEnumerator) StartCoroutine(inv.owner, (IEnumerator)r, inv.name);
			}
		}

		// ---- Destroy ----

		internal static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void RunDestroys()
		{
			comps.RemoveAll(c => c.destroyed);
			for (int round = 0; round < 100; round++)
			{
				List<Object> due = new List<Object>();
				for (int i = 0; i < doomed.Count; i++)
				{
					if (doomed[i].Value > Time.time) continue;
					due.Add(doomed[i].Key);
					doomed.RemoveAt(i--);
				}
				if (due.Count == 0) break;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if ((object)go != null)
			{
				if (go.isAsset && assets.ContainsValue(go)) { Console.Error.WriteLine("Destroying assets is not permitted: " + go.name); return; }
				if (go.activeInHierarchy) Deactivated(go);
				List<GameObject> tree = new List<GameObject>();
				Tree(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c.awoken && c is MonoBehaviour) { c.awoken = false; CallLifecycle((MonoBehaviour)c, "OnDestroy"); }
				if ((object)go.transform.parentTransform != null) RemoveRef(go.transform.parentTransform.children, go.transform);
				HashSet<GameObject> dead = new HashSet<GameObject>(tree, ReferenceEqualityComparer.Instance);
				objects.RemoveAll(g => dead.Contains(g));
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components) Forget(c);
					MarkDead(g);
				}
			}
			else if ((object)comp != null)
			{
				if (comp is Transform) { Console.Error.WriteLine("Can't destroy Transform component of " + comp.name); return; }
				Deactivate(comp, true);
				if (comp.awoken && comp is MonoBehaviour) { comp.awoken = false; CallLifecycle((MonoBehaviour)comp, "OnDestroy"); }
				if ((object)comp.go != null) RemoveRef(comp.go.components, comp);
				Forget(comp);
				comp.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null) return;
			StopCoroutines(mb, null, null);
			CancelInvoke(mb, null);
		}

		static void Tree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.transform.children) Tree(c.go, list);
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).go;
			if ((object)go != null) go.transform.root.go.keepOnLoad = true;
		}

		// ---- scenes ----

		internal static AsyncOperation RequestLoad(string name)
		{
			pendingLevel = name;
			AsyncOperation op = new AsyncOperation();
			loadOps.Add(op);
			return op;
		}

		internal static bool LoadPending { get { return pendingLevel != null; } }

		static void DoLoad()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject root in Roots) if (!root.keepOnLoad) DestroyNow(root);
			Console.Out.WriteLine("scene: " + name);
			Application.loadedLevelName = name;
			Time.LevelLoaded();
			Action build;
			if (scenes.TryGetValue(name, out build))
			{
				Suspend();
				try { build(); }
				catch (Exception e) { Report("scene " + name, e); }
				Resume();
			}
			else Console.Out.WriteLine("scene " + name + " has no content yet");
			// An async load finishes in the same single end-of-frame step as LoadLevel, with
			// nothing spread over later frames as in Unity.
			foreach (AsyncOperation op in loadOps) op.done = true;
			loadOps.Clear();
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject source = (object)comp != null ? comp.go : original as GameObject;
			if ((object)source == null)
			{
				Object copy = original.CloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Suspend();
			GameObject root = CopyTree(source, null, map);
			root.name = source.name + "(Clone)";
			// A clone of a registered prefab is always made active here, even if the template's
			// root was set inactive; in Unity the instance keeps the prefab root's active state.
			if (source.isAsset) root.self = true;
			root.transform.localScale = source.transform.localScale;
			root.transform.position = placed ? position : source.transform.position;
			root.transform.rotation = placed ? rotation : source.transform.rotation;
			foreach (object o in map.Values) if (o is Component && !(o is Transform)) Remap((Component)o, map);
			foreach (object o in map.Values) if (o is Component && !(o is Transform)) RequestActivation((Component)o);
			Resume();
			return (object)comp != null ? (Object)map[comp] : root;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.self = source.self;
			Transform st = source.transform, ct = copy.transform;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			if ((object)parent != null) ct.AttachLocal(parent);
			map[source] = copy;
			map[st] = ct;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)c.CloneObject();
				cc.go = copy;
				cc.awoken = cc.live = cc.started = false;
				copy.components.Add(cc);
				comps.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.children) CopyTree(child.go, ct, map);
			return copy;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] found;
			if (fieldCache.TryGetValue(type, out found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsValueType && f.FieldType != typeof(string)) list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		// References into the copied hierarchy are pointed at the copies (also in arrays, List<> and delegates).
		static void Remap(Component c, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				object v = f.GetValue(c);
				if (v == null) continue;
				object nv = RemapValue(v, map);
				if (!ReferenceEquals(nv, v)) f.SetValue(c, nv);
			}
		}

		static object RemapValue(object v, Dictionary<object, object> map)
		{
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (a.Rank == 1 && !a.GetType().GetElementType().IsPrimitive)
					for (int i = 0; i < a.Length; i++) { object e = a.GetValue(i); if (e is Object && map.TryGetValue(e, out mapped)) a.SetValue(mapped, i); }
				return a;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t, v);
				for (int i = 0; i < copy.Count; i++) { object e = copy[i]; if (e is Object && map.TryGetValue(e, out mapped)) copy[i] = mapped; }
				return copy;
			}
			if (v is Delegate)
			{
				Delegate result = null;
				foreach (Delegate d in ((Delegate)v).GetInvocationList())
				{
					Delegate nd = d;
					if (d.Target != null && map.TryGetValue(d.Target, out mapped)) nd = Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
					result = Delegate.Combine(result, nd);
				}
				return result;
			}
			return v;
		}

		// ---- triggers and collisions ----

		static bool CollidersOn(GameObject go)
		{
			Collider[] all = go.GetComponents<Collider>();
			if (all.Length == 0) return true;
			foreach (Collider c in all) if (c.enabled) return true;
			return false;
		}

		static Collider EnabledCollider(GameObject go)
		{
			foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) return c;
			return null;
		}

		// The collider's object, and the object of the rigidbody it belongs to.
		static List<GameObject> Receivers(GameObject go)
		{
			List<GameObject> list = new List<GameObject> { go };
			Rigidbody body = Collider.FindBody(go);
			if (body && !ReferenceEquals(body.go, go)) list.Add(body.go);
			return list;
		}

		static Collision MakeCollision(GameObject self, GameObject other, Vector3 relativeVelocity)
		{
			Collision c = new Collision();
			c.relativeVelocity = relativeVelocity;
			Vector3 a = self.transform.position;
			if (other)
			{
				c.collider = EnabledCollider(other);
				c.rigidbody = Collider.FindBody(other);
				c.gameObject = c.rigidbody ? c.rigidbody.go : other;
				Vector3 b = other.transform.position;
				Vector3 n = a - b;
				c.contacts = new[] { new ContactPoint((a + b) * 0.5f, n.sqrMagnitude > 0f ? n.normalized : Vector3.up, EnabledCollider(self), c.collider) };
			}
			else c.contacts = new[] { new ContactPoint(a, Vector3.up, EnabledCollider(self), null) };
			return c;
		}
	}
}
