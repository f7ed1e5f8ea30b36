// Stand-in for the Unity engine: the components and assets that the scripts use, with what a
// person would notice printed one line each.
using System;
using UnityEngine.UI;

namespace UnityEngine
{
	public class Animator : Component
	{
		public void SetTrigger(string name) { Console.WriteLine("[animation] " + gameObject.name + " " + name); }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;

		public void Play() { Console.WriteLine("[particles] " + gameObject.name); }

		public void Stop() { }
	}

	public enum ForceMode2D { Impulse }

	/// <summary>Spins its transform by angularVelocity (degrees a second), slowed down by angularDrag.</summary>
	public class Rigidbody2D : Component
	{
		public float angularVelocity;
		public float angularDrag = 0.05f;

		/// <summary>An impulse on a body of inertia 1: radians a second, turned into degrees.</summary>
		public void AddTorque(float torque, ForceMode2D mode)
		{
			angularVelocity += torque * 57.29578f;
		}

		internal void Step()
		{
			transform.Rotate(0, 0, angularVelocity * Time.deltaTime);
			angularVelocity /= 1 + Time.deltaTime * angularDrag;
		}
	}

	public class Collider2D : Component { }

	public class Camera : Component { }

	public class Canvas : Component
	{
		public Camera worldCamera;
		public float planeDistance;
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { name = texture.name };
		}
	}

	/// <summary>A blank texture.</summary>
	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("[sound] " + clip.name); }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute { }

	public class ExecuteInEditMode : Attribute { }
}
