// Stand-in for the game engine's player loop. A host (the example, a test) plays the engine through this
// class: it advances time and runs frames, serves URLs in process and presses the Android back key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs frames: Start, Update, due invokes, coroutine steps, end-of-frame waits, then pending destroys.
	/// </summary>
	public static class Host
	{
		internal class Invocation
		{
			public MonoBehaviour Owner; public string Method; public float Due, Repeat;
			public Invocation(MonoBehaviour owner, string method, float due, float repeat) { Owner = owner; Method = method; Due = due; Repeat = repeat; }
		}

		internal class Routine
		{
			public MonoBehaviour Owner; public IEnumerator Body; public object Wait; public float Until; public int Frame;
		}

		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Routine> coroutines = new List<Routine>();
		private static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly Dictionary<string, Func<string, Dictionary<string, string>, KeyValuePair<int, string>>> servers =
			new Dictionary<string, Func<string, Dictionary<string, string>, KeyValuePair<int, string>>>();
		private static bool backPending;
		internal static bool backDown;

		/// <summary>Every URL that Application.OpenURL was asked to open, oldest first.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>How many times Application.Quit was called.</summary>
		public static int QuitCount { get; internal set; }

		/// <summary>Forgets every object, pref, coroutine, invoke, served URL, opened URL and the time.</summary>
		public static void Reset()
		{
			foreach (Transform t in AllTransforms().ToList())
				foreach (Component c in t.gameObject.components) { c.destroyed = true; t.gameObject.destroyed = true; }
			roots.Clear(); invokes.Clear(); coroutines.Clear(); pendingDestroy.Clear(); servers.Clear(); OpenedUrls.Clear();
			PlayerPrefs.DeleteAll();
			Caching.Reset();
			Time.time = 0f; Time.frameCount = 0; Localization.language = "en"; Application.version = "1.0.0"; backPending = backDown = false; QuitCount = 0;
			Application.platform = RuntimePlatform.Android;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.systemLanguage = SystemLanguage.English;
			GoogleStore.Reset(); Orca.Reset(); Everyplay.Reset(); GARVONO.JALMEVIOAnalytic.Reset(); GARVONO.FacebookLogin.Reset();
		}

		/// <summary>Serves every WWW request whose URL starts with baseUrl: the function gets the rest of the
		/// URL and the form's fields, and answers a status and a body.</summary>
		public static void Serve(string baseUrl, Func<string, Dictionary<string, string>, KeyValuePair<int, string>> server)
		{
			servers[baseUrl] = server;
		}

		/// <summary>Makes Input.GetKeyDown(KeyCode.Escape) true for the next frame.</summary>
		public static void PressBack() { backPending = true; }

		/// <summary>Advances Time.time by seconds and runs one frame.</summary>
		public static void Frame(float seconds)
		{
			Time.time += seconds;
			Time.frameCount++;
			backDown = backPending;
			backPending = false;
			List<MonoBehaviour> running = Behaviours().ToList();
			foreach (MonoBehaviour b in running.Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
			foreach (MonoBehaviour b in running) if (Alive(b)) Send(b, "Update");
			foreach (Invocation i in invokes.ToList())
			{
				if (!invokes.Contains(i) || Time.time < i.Due || !Alive(i.Owner)) continue;
				if (i.Repeat < 0f) invokes.Remove(i); else i.Due += i.Repeat;
				Send(i.Owner, i.Method);
			}
			Step(r => !(r.Wait is WaitForEndOfFrame) && Due(r));
			Step(r => r.Wait is WaitForEndOfFrame);
			backDown = false;
			DestroyPending();
		}

		/// <summary>Runs frames of the given length until the time has passed.</summary>
		public static void Run(float totalSeconds, float frameSeconds = 0.1f)
		{
			for (float t = 0f; t < totalSeconds - 0.0001f; t += frameSeconds) Frame(frameSeconds);
		}

		internal static IEnumerable<Transform> AllTransforms() { return roots.ToList().SelectMany(r => r.SelfAndDescendants()); }

		private static IEnumerable<MonoBehaviour> Behaviours()
		{
			return AllTransforms().Where(t => t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>().ToList()).Where(b => b.enabled && b.awoken);
		}

		private static bool Alive(Behaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

		/// <summary>Calls the most derived method of that name (private ones of base classes included); a missing one is ignored.</summary>
		internal static bool Send(Component target, string method, params object[] args)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				if (m == null) continue;
				// An exception thrown by the called method is rethrown with its own stack and
				// escapes Frame here. Unity instead logs an exception from a script message and
				// goes on with the other scripts.
				try { m.Invoke(target, args); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				return true;
			}
			return false;
		}

		internal static void Activate(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			if (b.enabled && !b.destroyed) Send(b, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
			{
				if (active) Activate(b);
				else if (b.awoken && b.enabled) Send(b, "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		private static void DestroyPending()
		{
			List<Object> list = pendingDestroy.ToList();
			pendingDestroy.Clear();
			foreach (Object obj in list)
			{
				if (obj.destroyed) continue;
				GameObject go = obj as GameObject;
				bool whole = !ReferenceEquals(go, null);
				List<Component> doomed = whole
					? go.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components).ToList()
					: new List<Component> { (Component)obj };
				foreach (Behaviour b in doomed.OfType<Behaviour>())
				{
					if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
					if (b.awoken) Send(b, "OnDestroy");
				}
				foreach (Component c in doomed) c.destroyed = true;
				if (whole)
				{
					foreach (Transform t in go.transform.SelfAndDescendants()) t.gameObject.destroyed = true;
					if (!ReferenceEquals(go.transform.parentTransform, null)) go.transform.parentTransform.children.Remove(go.transform); else roots.Remove(go.transform);
				}
				else ((Component)obj).gameObject.components.Remove((Component)obj);
				coroutines.RemoveAll(r => r.Owner.destroyed);
				invokes.RemoveAll(i => i.Owner.destroyed);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { Owner = owner, Body = body };
			Advance(r);
			return new Coroutine();
		}

		private static bool Due(Routine r)
		{
			if (r.Wait is WaitForSeconds) return Time.time >= r.Until;
			if (r.Wait is WWW) return ((WWW)r.Wait).isDone;
			// Any other yielded value, null and a Coroutine alike, resumes on the next frame here.
			// Unity instead resumes after a yielded Coroutine has run to its end.
			return Time.frameCount > r.Frame;
		}

		private static void Step(Func<Routine, bool> ready)
		{
			foreach (Routine r in coroutines.ToList())
			{
				if (!coroutines.Contains(r) || !ready(r)) continue;
				coroutines.Remove(r);
				if (Alive(r.Owner)) Advance(r);
			}
		}

		private static void Advance(Routine r)
		{
			if (!r.Body.MoveNext()) return;
			r.Wait = r.Body.Current;
			r.Frame = Time.frameCount;
			WaitForSeconds w = r.Wait as WaitForSeconds;
			if (w != null) r.Until = Time.time + w.seconds;
			coroutines.Add(r);
		}

		/// <summary>Copies a hierarchy; references into it are pointed at the copies, then Awake/OnEnable run.</summary>
		internal static GameObject Clone(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> created = new List<Component>();
			GameObject copy = CopyTree(source, null, map, created);
			copy.name = source.name + "(Clone)";
			foreach (Component c in created)
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, Remap(f.GetValue(c), map));
			// An inactive source gives an active clone here, unlike Unity, where a copy of an
			// inactive object stays inactive.
			if (!copy.activeSelf) copy.SetActive(true);
			else foreach (Component c in created) if (c.gameObject.activeInHierarchy) Activate(c);
			return copy;
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out Object mapped) ? mapped : value;
			IList list = value as IList;
			if (list == null || value is Array || !list.Cast<object>().Any(x => x is Object && map.ContainsKey((Object)x))) return value;
			IList copy = (IList)Activator.CreateInstance(value.GetType());
			foreach (object x in list) copy.Add(Remap(x, map));
			return copy;
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> created)
		{
			GameObject go = new GameObject(source.name);
			go.transform.parent = parent;
			if (!source.activeSelf) go.SetActive(false);
			go.transform.localPosition = source.transform.localPosition;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component copy = (Component)c.ShallowCopy();
				copy.gameObject = go;
				Behaviour b = copy as Behaviour;
				if (b != null) { b.awoken = false; b.started = false; }
				go.components.Add(copy);
				map[c] = copy;
				created.Add(copy);
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map, created);
			return go;
		}
	}
}
