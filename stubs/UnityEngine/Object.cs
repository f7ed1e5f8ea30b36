// Stand-in for the Unity engine: objects, components and the scene hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		internal Object Clone() { return (Object)MemberwiseClone(); }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object o)
		{
			// Only a GameObject can be passed, because the cast throws for a component; Unity's
			// Destroy also takes components.
			PlayerLoop.destroyQueue.Add((GameObject)o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			(o as GameObject ?? ((Component)o).gameObject).persistent = true;
		}

		/// <summary>
		/// Clones the hierarchy with its components; fields that point into the original hierarchy
		/// point into the clone.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = source.Copy(map);
			foreach (Object o in map.Values)
			{
				for (Type t = o.GetType(); t != null; t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = f.GetValue(o) as Object, clone;
						if ((object)value != null && map.TryGetValue(value, out clone))
						{
							f.SetValue(o, clone);
						}
					}
				}
			}
			copy.transform.parentTransform = null;
			if (copy.activeSelf)
			{
				PlayerLoop.Activate(copy, true);
			}
			return (T)map[original];
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		public int layer;
		internal List<Component> components = new List<Component>();
		internal bool persistent;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			// Each new object gets a RectTransform in this stub, where Unity gives a plain
			// Transform.
			transform = AddComponent<RectTransform>();
			PlayerLoop.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy && !destroyed)
			{
				PlayerLoop.Activate(this, value);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				PlayerLoop.Send(c, methodName, value);
			}
		}

		internal GameObject Copy(Dictionary<Object, Object> map)
		{
			GameObject g = (GameObject)MemberwiseClone();
			map[this] = g;
			PlayerLoop.objects.Add(g);
			g.persistent = false;
			g.components = new List<Component>();
			foreach (Component c in components)
			{
				Component k = (Component)c.Clone();
				MonoBehaviour b = k as MonoBehaviour;
				if (b != null)
				{
					b.awoken = b.started = false;
				}
				map[c] = k;
				g.components.Add(k);
			}
			Transform t = (Transform)map[transform];
			t.children = new List<Transform>();
			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy(map);
				t.children.Add((Transform)map[child]);
			}
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time)
		{
			StartCoroutine(InvokeLater(methodName, time));
		}

		IEnumerator InvokeLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			PlayerLoop.Send(this, methodName);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			PlayerLoop.Run(this, routine);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		public int childCount { get { return children.Count; } }

		public void SetParent(Transform p)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = p;
			if (p != null)
			{
				p.children.Add(this);
			}
		}

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Only direct children are matched, by exact name; Unity's Find also walks slash-separated
		/// paths.
		/// </summary>
		public Transform Find(string n) { return children.Find(c => c.name == n); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void Rotate(float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
