// Stand-in for the engine's host side, not part of Unity's API: the scene and asset registry, the
// lifecycle calls, the frame loop and the player's taps, which the example program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static string levelToLoad;
		private static List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
		private static int building;
		private static List<string> sceneOrder = new List<string>();
		private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		public static string sceneName;
		public static int frameCount;
		public static bool quitRequested;

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
				sceneOrder.Add(name);
			scenes[name] = build;
		}

		public static void RegisterAsset(string path, Object asset)
		{
			assets[path] = asset;
		}

		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			assets[path] = new GameObject(build, path.Substring(path.LastIndexOf('/') + 1));
		}

		/// <summary>
		/// Builds objects with their Awake and OnEnable held back until all of them exist and are wired.
		/// </summary>
		public static GameObject Build(Func<GameObject> build)
		{
			GameObject root;
			building++;
			try
			{
				root = build();
			}
			finally
			{
				building--;
			}
			if (building == 0)
			{
				List<MonoBehaviour> queue = awakeQueue;
				awakeQueue = new List<MonoBehaviour>();
				foreach (MonoBehaviour mb in queue)
					if (!mb.destroyed && !mb.awoken)
						Awaken(mb);
			}
			return root;
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToArray())
				Object.DestroyImmediate(go);
			sceneName = name;
			Build(() => { scenes[name](); return null; });
			int index = sceneOrder.IndexOf(name);
			foreach (MonoBehaviour mb in Live())
				Call(mb, "OnLevelWasLoaded", index);
		}

		public static void Frame()
		{
			frameCount++;
			// Each frame adds a fixed step to the clock, 1/30 s when no target frame rate is set,
			// where Unity adds the real time that passed.
			Time.Advance(1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30));
			Input.NextFrame();
			foreach (MonoBehaviour mb in Live())
				if (!mb.started && Running(mb))
				{
					mb.started = true;
					Call(mb, "Start");
				}
			// FixedUpdate and the physics step run exactly once per frame while timeScale is above
			// zero, where Unity runs them as many times as whole fixed steps fit the elapsed time.
			if (Time.timeScale > 0)
			{
				foreach (MonoBehaviour mb in Live())
					if (Running(mb))
						Call(mb, "FixedUpdate");
				Physics.Simulate();
			}
			foreach (MonoBehaviour mb in Live())
				if (Running(mb))
					Call(mb, "Update");
			foreach (var invoke in invokes.Where(i => i.Item3 <= Time.time).ToArray())
			{
				invokes.Remove(invoke);
				if (invoke.Item1 && invoke.Item1.gameObject.activeInHierarchy)
					Call(invoke.Item1, invoke.Item2);
			}
			foreach (Coroutine co in coroutines.Where(c => !(c.wait is WaitForEndOfFrame)).ToArray())
				if (Ready(co))
					Step(co);
			foreach (Coroutine co in coroutines.Where(c => c.wait is WaitForEndOfFrame).ToArray())
				Step(co);
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object obj in queue)
					Object.DestroyImmediate(obj);
			}
			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				LoadScene(name);
			}
		}

		/// <summary>
		/// True while an interface tween (they run on unscaled time) runs, a delayed call waits or a
		/// scene is about to load.
		/// </summary>
		public static bool Busy
		{
			get { return levelToLoad != null || invokes.Count > 0 || Live().Any(b => b is iTween tween && tween.ignoreTimeScale); }
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray())
				Object.DestroyImmediate(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			levelToLoad = null;
			quitRequested = false;
			Time.Reset();
			Application.targetFrameRate = -1;
			PlayerPrefs.DeleteAll();
			Input.touchQueue.Clear();
			Physics.touching.Clear();
		}

		public static bool TakesTaps(GameObject button)
		{
			Button b = button.GetComponent<Button>();
			if (b == null || !b.interactable || !button.activeInHierarchy)
				return false;
			for (Transform t = button.transform; t != null; t = t.parent)
				if (t.GetComponents<CanvasGroup>().Any(g => !g.interactable))
					return false;
			return true;
		}

		public static bool Tap(GameObject button)
		{
			if (!TakesTaps(button))
				return false;
			button.GetComponent<Button>().onClick.Invoke();
			return true;
		}

		public static void PointerEnter(GameObject target)
		{
			foreach (IPointerEnterHandler h in target.GetComponents<IPointerEnterHandler>())
				h.OnPointerEnter(new PointerEventData());
		}

		public static void PointerExit(GameObject target)
		{
			foreach (IPointerExitHandler h in target.GetComponents<IPointerExitHandler>())
				h.OnPointerExit(new PointerEventData());
		}

		public static IEnumerable<GameObject> Objects()
		{
			return objects.ToArray();
		}

		internal static MonoBehaviour[] Live()
		{
			return behaviours.Where(Running).ToArray();
		}

		private static bool Running(MonoBehaviour b)
		{
			return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (building > 0)
			{
				awakeQueue.Add(mb);
				return;
			}
			if (!mb.gameObject.activeInHierarchy)
				return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && mb)
				Call(mb, "OnEnable");
		}

		/// <summary>
		/// Called when an object becomes active in the hierarchy: its behaviours wake or are enabled.
		/// </summary>
		internal static void Wake(GameObject go)
		{
			if (building > 0)
				return;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				if (!mb.awoken)
					Awaken(mb);
				else if (mb.enabled)
					Call(mb, "OnEnable");
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					Wake(child.gameObject);
		}

		/// <summary>
		/// Calls the most derived method of that name, whatever its visibility, if there is one.
		/// </summary>
		internal static void Call(MonoBehaviour mb, string name, object arg = null)
		{
			string key = mb.GetType().FullName + "." + name;
			if (!methods.TryGetValue(key, out MethodInfo[] found))
			{
				found = new MethodInfo[2];
				for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length < 2 && found[m.GetParameters().Length] == null)
							found[m.GetParameters().Length] = m;
				methods[key] = found;
			}
			MethodInfo method = arg != null && found[1] != null ? found[1] : found[0] ?? found[1];
			if (method == null)
				return;
			try
			{
				method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Step(Coroutine co)
		{
			if (!co.owner || !co.owner.gameObject.activeInHierarchy)
			{
				coroutines.Remove(co);
				return;
			}
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				coroutines.Remove(co);
				return;
			}
			co.wait = co.routine.Current;
			co.frame = frameCount;
			if (co.wait is WaitForSeconds w)
				co.until = Time.time + w.seconds;
			if (co.wait is WaitForSecondsRealtime r)
				co.until = Time.unscaledTime + r.seconds;
		}

		private static bool Ready(Coroutine co)
		{
			if (co.wait is WaitForSeconds)
				return Time.time >= co.until;
			if (co.wait is WaitForSecondsRealtime)
				return Time.unscaledTime >= co.until;
			// Any other yielded value, a nested coroutine included, resumes on the next frame,
			// while Unity waits for a yielded coroutine to finish.
			return frameCount > co.frame;
		}
	}
}
