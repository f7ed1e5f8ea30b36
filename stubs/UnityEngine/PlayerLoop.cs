// Stand-in for the Unity engine: the player loop that the host drives, with the messages,
// coroutines, deferred Destroy and scene loading of the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public const float deltaTime = 1 / 30f;
		/// <summary>The host builds the scene of this build index.</summary>
		public static Action<int> buildScene;
		public static string[] scenes;
		/// <summary>The host tells trigger colliders what they touch, after physics each frame.</summary>
		public static Action triggers;
		public static KeyCode? keyUp;
		public static bool quit;
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroyQueue = new List<GameObject>();
		internal static int activeScene;
		internal static int? pendingScene;
		static int frame;
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int wakeFrame;
			public float wakeAt;
		}

		internal static float time { get { return frame * deltaTime; } }

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.transform.parent == null)
				{
					Kill(g);
				}
			}
			routines.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			keyUp = null;
			quit = false;
			frame = 0;
		}

		/// <summary>
		/// Destroys the scene but the DontDestroyOnLoad objects, builds the new one, wakes it and
		/// fires sceneLoaded.
		/// </summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.transform.parent == null && !g.persistent)
				{
					Kill(g);
				}
			}
			activeScene = index;
			int first = objects.Count;
			buildScene(index);
			foreach (GameObject g in objects.GetRange(first, objects.Count - first))
			{
				if (g.transform.parent == null && g.activeSelf)
				{
					Activate(g, true);
				}
			}
			SceneManager.Loaded();
			EndOfFrame();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / deltaTime) && !quit; i++)
			{
				Frame();
			}
		}

		public static void Frame()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started && Live(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && Live(b))
				{
					Send(b, "Update");
				}
			}
			foreach (GameObject g in objects.ToArray())
			{
				Rigidbody2D rb = g.GetComponent<Rigidbody2D>();
				if (rb != null && g.activeInHierarchy)
				{
					rb.Step();
				}
			}
			if (triggers != null)
			{
				triggers();
			}
			foreach (Routine r in routines.ToArray())
			{
				if (r.wakeFrame <= frame && r.wakeAt <= time + 0.0001f)
				{
					Resume(r);
				}
			}
			keyUp = null;
			frame++;
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (GameObject g in destroyQueue.ToArray())
			{
				Kill(g);
			}
			destroyQueue.Clear();
			if (pendingScene != null)
			{
				int index = pendingScene.Value;
				pendingScene = null;
				LoadScene(index);
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
			{
				if (g.activeInHierarchy)
				{
					foreach (Component c in g.components)
					{
						if (c is MonoBehaviour)
						{
							list.Add((MonoBehaviour)c);
						}
					}
				}
			}
			return list;
		}

		static bool Live(MonoBehaviour b)
		{
			return b.awoken && !b.destroyed && b.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// Awake and OnEnable, or OnDisable, for an object whose activeInHierarchy just changed, and
		/// for its active children.
		/// </summary>
		internal static void Activate(GameObject g, bool on)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null)
				{
					continue;
				}
				if (on && !b.awoken)
				{
					b.awoken = true;
					Send(b, "Awake");
				}
				if (b.awoken)
				{
					Send(b, on ? "OnEnable" : "OnDisable");
				}
			}
			foreach (Transform child in g.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					Activate(child.gameObject, on);
				}
			}
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed)
			{
				return;
			}
			if (g.activeInHierarchy)
			{
				Activate(g, false);
			}
			g.transform.SetParent(null);
			Mark(g);
		}

		static void Mark(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour b && b.awoken)
				{
					Send(c, "OnDestroy");
				}
			}
			foreach (Transform child in g.transform.children)
			{
				Mark(child.gameObject);
			}
		}

		internal static void Run(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps };
			routines.Add(r);
			Resume(r);
		}

		/// <summary>
		/// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its time. It ends
		/// with its object's destruction or deactivation.
		/// </summary>
		static void Resume(Routine r)
		{
			try
			{
				if (r.owner != null && r.owner.gameObject.activeInHierarchy && r.steps.MoveNext())
				{
					WaitForSeconds wait = r.steps.Current as WaitForSeconds;
					r.wakeFrame = frame + 1;
					r.wakeAt = wait == null ? 0 : time + wait.seconds;
					return;
				}
			}
			catch (Exception e)
			{
				Report(e);
			}
			routines.Remove(r);
		}

		/// <summary>
		/// Calls a message such as Awake or Update on a component that has it; an exception is
		/// printed and the frame goes on.
		/// </summary>
		internal static void Send(Component c, string message, params object[] args)
		{
			MethodInfo m;
			if (!methods.TryGetValue((c.GetType(), message), out m))
			{
				methods[(c.GetType(), message)] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		public static void Report(Exception e)
		{
			Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message);
		}
	}
}
