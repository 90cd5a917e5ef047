// Stand-in for the engine's player loop: the object tree's roots, lifecycle calls by name, the
// frame loop in real time, coroutines, delayed calls, destruction at the end of the frame, scenes
// and prefabs built from the tables the host registers, and copying of object trees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	public static class Runtime
	{
		static readonly List<GameObject> _roots = new List<GameObject>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> _prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> _prefabCache = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Func<Object>> _assets = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> _assetCache = new Dictionary<string, Object>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<Invocation> _invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> _toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> _sceneLoads = new List<AsyncOperation>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static readonly Stopwatch _clock = Stopwatch.StartNew();
		static readonly HashSet<string> _keepEmpty = new HashSet<string>();

		// While a scene or prefab is built, or a tree copied, new parts wait here for their lifecycle.
		static List<GameObject> _pendingObjects;
		static List<Component> _pendingComponents;
		static bool _buildingAsset;
		static string _currentScene = "";

		internal static float _time, _deltaTime;
		internal static int _frameCount;

		// ---- the host's side -------------------------------------------------------------------

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

		public static void RegisterPrefab(string path, Func<GameObject> build) { _prefabs[path] = build; }

		// Other assets of the resources (settings objects), built once on their first load.
		public static void RegisterAsset(string path, Func<Object> build) { _assets[path] = build; }

		// Stand-in component types that a scene holds one of for all (a camera, say): a field of such
		// a type gets the scene's one rather than a placeholder of its own.
		public static readonly List<Type> sceneWideTypes = new List<Type>();

		// Runs for each part of a scene or prefab being built, before its empty fields are filled: the
		// host sets there what the editor would have.
		public static Action<Component> beforeFill;

		// The rest of the prefab table as a rule: gives the builder of a path not registered, or null.
		public static Func<string, Func<GameObject>> prefabRule;

		public static bool HasPrefab(string path) { return _prefabs.ContainsKey(path); }

		// Names reference fields that the scene leaves empty, so they get no placeholder.
		public static void KeepEmpty(Type type, params string[] fields)
		{
			foreach (string field in fields) _keepEmpty.Add(type.FullName + "." + field);
		}

		public static IList<GameObject> Roots { get { return _roots.AsReadOnly(); } }

		public static void LoadScene(string name)
		{
			Action build;
			if (!_scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the scene table");
				return;
			}
			string previous = _currentScene;
			_currentScene = name;
			Build(build, false);
			_currentScene = previous == "" ? name : previous;
		}

		// Runs frames until the given real time has passed.
		public static void Run(float seconds)
		{
			float end = Now() + seconds;
			do
			{
				float frameStart = Now();
				Frame();
				int rest = (int)((frameStart + 1f / 60f - Now()) * 1000f);
				if (rest > 0) System.Threading.Thread.Sleep(rest);
			}
			while (Now() < end);
		}

		// Clears the whole object tree and every table, as a fresh start of the program.
		public static void Reset()
		{
			foreach (GameObject go in _roots.ToArray()) DestroyNow(go);
			_roots.Clear();
			_scenes.Clear();
			_prefabs.Clear();
			_prefabCache.Clear();
			_assets.Clear();
			_assetCache.Clear();
			prefabRule = null;
			beforeFill = null;
			_coroutines.Clear();
			_invokes.Clear();
			_toDestroy.Clear();
			_sceneLoads.Clear();
			_keepEmpty.Clear();
			_currentScene = "";
			Input.Reset();
		}

		static float Now() { return (float)_clock.Elapsed.TotalSeconds; }

		public static void Frame()
		{
			float now = Now();
			_deltaTime = _frameCount == 0 ? 0f : Math.Max(now - _time, 0.001f);
			_time = now;

			foreach (AsyncOperation op in _sceneLoads.ToArray())
			{
				_sceneLoads.Remove(op);
				if (op._single)
					foreach (GameObject root in _roots.ToArray())
						if (!KeptOnLoad(root)) DestroyNow(root);
				LoadScene(op._scene);
				op._isDone = true;
			}

			List<Behaviour> live = new List<Behaviour>();
			foreach (GameObject root in _roots.ToArray()) CollectLive(root, live);
			foreach (Behaviour b in live)
			{
				if (b._destroyed || b._started || !IsRunning(b)) continue;
				b._started = true;
				Call(b, "Start", null);
			}
			// FixedUpdate runs exactly once per frame here, just before Update, instead of on
			// Unity's fixed timestep, which can run it zero or several times in one frame.
			foreach (Behaviour b in live) if (b._started && IsRunning(b)) Call(b, "FixedUpdate", null);
			foreach (Behaviour b in live) if (b._started && IsRunning(b)) Call(b, "Update", null);
			RunInvokes();
			StepCoroutines(false);
			foreach (Behaviour b in live) if (b._started && IsRunning(b)) Call(b, "LateUpdate", null);
			StepCoroutines(true);
			RunDestroys();
			Input.EndFrame();
			_frameCount++;
		}

		static void CollectLive(GameObject go, List<Behaviour> list)
		{
			if (!go._activeSelf || go._destroyed) return;
			foreach (Component c in go._components)
			{
				Behaviour b = c as Behaviour;
				if (b != null && b._awoken) list.Add(b);
			}
			foreach (Transform child in go.transform._children.ToArray()) CollectLive(child._gameObject, list);
		}

		static bool KeptOnLoad(GameObject go)
		{
			if (go._keepOnLoad) return true;
			foreach (Transform child in go.transform._children) if (KeptOnLoad(child._gameObject)) return true;
			return false;
		}

		static bool IsRunning(Behaviour b) { return !b._destroyed && b._enabled && b._gameObject.activeInHierarchy; }

		// ---- the object tree -------------------------------------------------------------------

		internal static void OnCreated(GameObject go)
		{
			go._scene = _currentScene;
			if (_buildingAsset) go._isAsset = true;
			else _roots.Add(go);
			if (_pendingObjects != null) _pendingObjects.Add(go);
		}

		internal static void AddRoot(GameObject go) { if (!go._isAsset && !_roots.Contains(go)) _roots.Add(go); }

		internal static void RemoveRoot(GameObject go) { _roots.Remove(go); }

		internal static void SetAsset(GameObject go, bool isAsset)
		{
			go._isAsset = isAsset;
			foreach (Transform child in go.transform._children) SetAsset(child._gameObject, isAsset);
		}

		internal static void OnComponentAdded(Component c)
		{
			Fill(c, c._gameObject, false, null, 0);
			if (_pendingComponents != null) { _pendingComponents.Add(c); return; }
			Behaviour b = c as Behaviour;
			if (b != null && c._gameObject.activeInHierarchy) Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (b._destroyed) return;
			if (!b._awoken)
			{
				b._awoken = true;
				Call(b, "Awake", null);
			}
			if (b._enabled && !b._onEnabled && !b._destroyed && b._gameObject.activeInHierarchy)
			{
				b._onEnabled = true;
				Call(b, "OnEnable", null);
			}
		}

		static void Sleep(Behaviour b)
		{
			if (b._onEnabled)
			{
				b._onEnabled = false;
				Call(b, "OnDisable", null);
			}
		}

		internal static void OnActiveChanged(GameObject go, bool active)
		{
			if (go._isAsset) return;
			List<Behaviour> list = new List<Behaviour>();
			CollectActive(go, list, true);
			foreach (Behaviour b in list)
			{
				if (active) Wake(b);
				else
				{
					Sleep(b);
					StopCoroutines(b as MonoBehaviour, null, null);
				}
			}
		}

		// The behaviours under an object that are (or, for the object just switched, were) active.
		static void CollectActive(GameObject go, List<Behaviour> list, bool switched)
		{
			if (!go._activeSelf && !switched) return;
			foreach (Component c in go._components.ToArray())
				if (c is Behaviour) list.Add((Behaviour)c);
			foreach (Transform child in go.transform._children.ToArray()) CollectActive(child._gameObject, list, false);
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (b._gameObject == null || !b._gameObject.activeInHierarchy || !b._awoken) return;
			if (b._enabled) Wake(b);
			else Sleep(b);
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in _roots)
				{
					if (root.name != parts[0] || !root.activeInHierarchy) continue;
					Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
					if (t != null && t._gameObject.activeInHierarchy) return t._gameObject;
				}
				return null;
			}
			foreach (GameObject root in _roots)
			{
				GameObject found = FindIn(root, name);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject FindIn(GameObject go, string name)
		{
			if (!go._activeSelf) return null;
			if (go.name == name) return go;
			foreach (Transform child in go.transform._children)
			{
				GameObject found = FindIn(child._gameObject, name);
				if (found != null) return found;
			}
			return null;
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject root in _roots)
			{
				Component c = root.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		// ---- destruction -----------------------------------------------------------------------

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			_toDestroy.Add(new KeyValuePair<Object, float>(obj, _time + t));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> pair in _toDestroy.ToArray())
			{
				if (pair.Value > _time) continue;
				_toDestroy.Remove(pair);
				DestroyNow(pair.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				List<Behaviour> list = new List<Behaviour>();
				if (go.activeInHierarchy) CollectActive(go, list, false);
				foreach (Behaviour b in list) Sleep(b);
				DestroyTree(go);
				if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
				_roots.Remove(go);
			}
			else if (c != null)
			{
				// Destroying a Transform is ignored without a message here; Unity logs an error
				// for it.
				if (c is Transform) return;
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					Sleep(b);
					if (b._awoken) Call(b, "OnDestroy", null);
				}
				c._destroyed = true;
				if (c._gameObject != null) c._gameObject._components.Remove(c);
				ForgetScripts(c);
			}
			else obj._destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform._children.ToArray()) DestroyTree(child._gameObject);
			foreach (Component c in go._components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b._awoken && !b._destroyed) Call(b, "OnDestroy", null);
				c._destroyed = true;
				ForgetScripts(c);
			}
			go._destroyed = true;
		}

		static void ForgetScripts(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			StopCoroutines(mb, null, null);
			CancelInvoke(mb, null);
		}

		// ---- calls by name ---------------------------------------------------------------------

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo found;
			if (_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
			_methods[key] = found;
			return found;
		}

		static object Invoke(Component c, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// Calls a lifecycle or message method; a method that returns an enumerator runs as a coroutine.
		static void Call(Behaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return;
			object result = Invoke(b, m, arg);
			IEnumerator routine = result as IEnumerator;
			if (routine != null && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, routine, null);
		}

		internal static bool CallByName(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			object result = Invoke(c, m, arg);
			if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result, null);
			return true;
		}

		internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			return m == null ? null : Invoke(mb, m, arg) as IEnumerator;
		}

		// ---- coroutines ------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner._gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, name);
			_coroutines.Add(co);
			Step(co);
			return co;
		}

		// Runs a coroutine to its next yield and notes what it waits for.
		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co._routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || co._stopped)
			{
				co._done = true;
				_coroutines.Remove(co);
				return;
			}
			object wait = co._routine.Current;
			co._endOfFrame = wait is WaitForEndOfFrame;
			co._resumeAt = wait is WaitForSeconds ? _time + ((WaitForSeconds)wait)._seconds : 0f;
			if (wait is IEnumerator) wait = StartCoroutine(co._owner, (IEnumerator)wait, null);
			co._waitFor = wait;
			co._stepFrame = _frameCount;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co._endOfFrame != endOfFrame) return false;
			object wait = co._waitFor;
			if (wait is Coroutine) return ((Coroutine)wait)._done;
			if (wait is IPolledYield) return ((IPolledYield)wait).isDone;
			if (co._stepFrame == _frameCount && !endOfFrame) return false;
			return _time >= co._resumeAt;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			bool progress = true;
			HashSet<Coroutine> stepped = new HashSet<Coroutine>();
			while (progress)
			{
				progress = false;
				foreach (Coroutine co in _coroutines.ToArray())
				{
					if (co._done || stepped.Contains(co)) continue;
					if (co._stopped || co._owner._destroyed) { co._done = true; _coroutines.Remove(co); progress = true; continue; }
					if (!Ready(co, endOfFrame)) continue;
					stepped.Add(co);
					Step(co);
					progress = true;
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name, IEnumerator routine)
		{
			if (owner == null) return;
			foreach (Coroutine co in _coroutines.ToArray())
			{
				if (!ReferenceEquals(co._owner, owner)) continue;
				if (name != null && co._name != name) continue;
				if (routine != null && co._routine != routine) continue;
				co._stopped = true;
				co._done = true;
				_coroutines.Remove(co);
			}
		}

		// ---- delayed calls ---------------------------------------------------------------------

		class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public float at, rate;
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			_invokes.Add(new Invocation { owner = owner, name = name, at = _time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			_invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return _invokes.Exists(i => ReferenceEquals(i.owner, owner) && i.name == name);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in _invokes.ToArray())
			{
				if (i.at > _time || !_invokes.Contains(i)) continue;
				if (i.rate >= 0f) i.at += Math.Max(i.rate, 0.001f);
				else _invokes.Remove(i);
				if (i.owner._destroyed) { _invokes.Remove(i); continue; }
				CallByName(i.owner, i.name, null);
			}
		}

		// ---- scenes and prefabs ----------------------------------------------------------------

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			AsyncOperation op = new AsyncOperation(name);
			_sceneLoads.Add(op);
			return op;
		}

		internal static void BuildAsset(Action build) { Build(build, true); }

		internal static Object LoadAsset(string path)
		{
			Object asset;
			Func<Object> build;
			if (!_assetCache.TryGetValue(path, out asset) && _assets.TryGetValue(path, out build)) _assetCache[path] = asset = build();
			return asset;
		}

		internal static GameObject LoadPrefab(string path)
		{
			GameObject template;
			if (_prefabCache.TryGetValue(path, out template)) return template;
			Func<GameObject> build;
			if (!_prefabs.TryGetValue(path, out build) && (prefabRule == null || (build = prefabRule(path)) == null)) return null;
			Build(() => template = build(), true);
			_prefabCache[path] = template;
			return template;
		}

		// Builds a scene or a prefab; then each reference field left empty gets the scene's object of
		// its type or a blank placeholder, and the live parts wake.
		static void Build(Action build, bool asset)
		{
			List<GameObject> outerObjects = _pendingObjects;
			List<Component> outerComponents = _pendingComponents;
			bool outerAsset = _buildingAsset;
			_pendingObjects = new List<GameObject>();
			_pendingComponents = new List<Component>();
			_buildingAsset = asset;
			List<Component> built = _pendingComponents;
			try
			{
				build();
				List<Component> scope = new List<Component>(built);
				for (int i = 0; i < built.Count; i++)
				{
					if (beforeFill != null) beforeFill(built[i]);
					Fill(built[i], built[i]._gameObject, true, scope, 0);
				}
			}
			finally
			{
				_pendingObjects = outerObjects;
				_pendingComponents = outerComponents;
				_buildingAsset = outerAsset;
			}
			WakeAll(built);
		}

		static void WakeAll(List<Component> components)
		{
			if (_pendingComponents != null) { _pendingComponents.AddRange(components); return; }
			foreach (Component c in components)
			{
				Behaviour b = c as Behaviour;
				if (b != null && !b._destroyed && c._gameObject.activeInHierarchy) Wake(b);
			}
		}

		static bool IsStandIn(Type t) { return t.Assembly == typeof(Runtime).Assembly; }

		// A part is a plug-in's or the engine's component, or a game class made from one (a button or
		// label of the game's own); the game's scripts come from MonoBehaviour through game classes.
		static bool IsPart(Type t)
		{
			for (Type b = t; b != null && b != typeof(MonoBehaviour); b = b.BaseType)
				if (IsStandIn(b)) return true;
			return false;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (IsStandIn(t)) yield break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
			}
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t != typeof(string) && !t.IsArray && !t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null;
		}

		// Gives a new or loaded object's serialized fields what the engine's loader would: empty arrays,
		// lists and strings, new serializable objects, and (for scenes and prefabs) references.
		static void Fill(object target, GameObject owner, bool references, List<Component> scope, int depth)
		{
			// Nesting stops below depth 4 (the component is depth 0, each nested serializable
			// object adds one), while Unity's serializer goes to depth 10 before it warns.
			if (depth > 4) return;
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				Type ft = f.FieldType;
				object value = f.GetValue(target);
				if (ft.IsArray)
				{
					if (value == null) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					if (value == null) f.SetValue(target, Activator.CreateInstance(ft));
				}
				else if (ft == typeof(string))
				{
					if (value == null) f.SetValue(target, "");
				}
				else if (IsSerializableClass(ft))
				{
					if (value == null) { value = Activator.CreateInstance(ft); f.SetValue(target, value); }
					Fill(value, owner, references, scope, depth + 1);
				}
				else if (references && typeof(Object).IsAssignableFrom(ft) && ReferenceEquals(value, null) && !_keepEmpty.Contains(f.DeclaringType.FullName + "." + f.Name))
				{
					Object reference = Reference(ft, f.Name, owner, scope, depth);
					if (reference != null) f.SetValue(target, reference);
				}
			}
		}

		static Object Reference(Type type, string fieldName, GameObject owner, List<Component> scope, int depth)
		{
			if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
			if (type == typeof(GameObject) || type == typeof(Transform))
			{
				GameObject child = new GameObject(fieldName);
				child._isPlaceholder = true;
				child.transform.SetParent(owner.transform, false);
				return type == typeof(GameObject) ? (Object)child : child.transform;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				// The game's own scripts and the scene-wide parts are looked for in the scene; other
				// parts (widgets, colliders...) each get their own placeholder.
				bool sceneWide = !IsPart(type) || sceneWideTypes.Contains(type);
				foreach (Component c in scope)
					if (type.IsInstanceOfType(c) && !c._destroyed && ((sceneWide && !c._gameObject._isPlaceholder) || depth > 1)) return c;
				if (sceneWide)
					foreach (GameObject root in _roots)
					{
						Component live = FindRegistered(root, type);
						if (live != null) return live;
					}
				GameObject holder = new GameObject(fieldName);
				holder._isPlaceholder = true;
				holder.transform.SetParent(owner.transform, false);
				Component made = holder.AddComponent(type);
				scope.Add(made);
				if (beforeFill != null) beforeFill(made);
				Fill(made, holder, true, scope, depth + 1);
				return made;
			}
			if (type.GetConstructor(Type.EmptyTypes) == null) return null;
			Object blank = (Object)Activator.CreateInstance(type);
			blank.name = fieldName;
			return blank;
		}

		static Component FindRegistered(GameObject go, Type type)
		{
			if (go._isPlaceholder || go._destroyed) return null;
			foreach (Component c in go._components)
				if (type.IsInstanceOfType(c) && !c._destroyed) return c;
			foreach (Transform child in go.transform._children)
			{
				Component found = FindRegistered(child._gameObject, type);
				if (found != null) return found;
			}
			return null;
		}

		// ---- copies ----------------------------------------------------------------------------

		internal static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component == null ? null : ((Component)original)._gameObject);
			if (source == null) return original.Copy();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			List<Component> outer = _pendingComponents;
			bool outerAsset = _buildingAsset;
			_pendingComponents = made;
			_buildingAsset = false;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			finally
			{
				_pendingComponents = outer;
				_buildingAsset = outerAsset;
			}
			WakeAll(made);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy._activeSelf = source._activeSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source._components)
			{
				if (c is Transform || c._destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc._gameObject = copy;
				copy._components.Add(cc);
				_pendingComponents.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform._children)
			{
				GameObject cc = CopyTree(child._gameObject, map);
				cc.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour) || t == typeof(Component) || t == typeof(Object)) continue;
				bool standIn = IsStandIn(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (t == typeof(Behaviour) && f.Name != "_enabled") continue;
					if (!standIn && !IsSerialized(f)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, standIn));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, bool standIn)
		{
			if (value == null) return null;
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map, standIn), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map, standIn));
				return copy;
			}
			if (IsSerializableClass(t))
			{
				object copy = Activator.CreateInstance(t);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}

	// What a coroutine can wait for besides time and other coroutines.
	internal interface IPolledYield
	{
		bool isDone { get; }
	}
}
