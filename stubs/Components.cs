// Stand-in for the Unity engine's built-in components: a plain Rigidbody and box trigger overlap,
// the camera, animator, audio, renderer and the canvas parts; state only, nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
	}

	/// <summary>
	/// A box of the given size around its object's position.
	/// </summary>
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;

		internal bool Overlaps(Collider other)
		{
			Vector3 d = transform.position - other.transform.position;
			Vector3 s = (size + other.size) * 0.5f;
			return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
		}
	}

	internal static class Physics
	{
		internal static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		/// <summary>
		/// Moves each body by its velocity on its free axes, then reports first overlaps to both sides.
		/// </summary>
		internal static void Simulate()
		{
			foreach (Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToArray())
			{
				// In this stub only velocity moves a body: there is no gravity, drag or collision
				// response, while Unity's Rigidbody falls under gravity by default.
				Vector3 move = body.velocity * Time.fixedDeltaTime;
				if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) move.x = 0;
				if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) move.y = 0;
				if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) move.z = 0;
				body.transform.position += move;
			}
			Collider[] colliders = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()).ToArray();
			foreach (Collider a in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
				foreach (Collider b in colliders.Where(c => c.gameObject != a.gameObject))
				{
					var pair = Tuple.Create(a, b);
					var back = Tuple.Create(b, a);
					if (!a.Overlaps(b))
						touching.Remove(pair);
					else if (!touching.Contains(pair) && !touching.Contains(back) && a && b)
					{
						touching.Add(pair);
						// Only a first overlap is reported, as OnTriggerEnter; OnTriggerStay and
						// OnTriggerExit never arrive, unlike Unity.
						a.gameObject.SendMessage("OnTriggerEnter", b);
						b.gameObject.SendMessage("OnTriggerEnter", a);
					}
				}
			touching.RemoveWhere(p => !p.Item1 || !p.Item2);
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
	}

	public class Animator : Behaviour
	{
		private bool playback;

		public void StartPlayback()
		{
			playback = true;
		}

		public void StopPlayback()
		{
			playback = false;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		private float level = 1f;
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Kept between 0 and 1, as the engine keeps it.
		/// </summary>
		public float volume
		{
			get { return level; }
			set { level = Mathf.Clamp01(value); }
		}

		public void Play()
		{
			isPlaying = clip != null;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		/// <summary>
		/// Plays nothing here, where Unity plays the clip once at that volume scale.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material(string name)
		{
			this.name = name;
		}
	}

	public class Sprite : Object
	{
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Canvas : Behaviour
	{
		public Rect pixelRect
		{
			get
			{
				// Taken from the RectTransform's size, where Unity gives the canvas's area in
				// screen pixels.
				Vector2 size = ((RectTransform)transform).sizeDelta;
				return new Rect(0, 0, size.x, size.y);
			}
		}
	}

	public class CanvasGroup : Component
	{
		public bool interactable = true;
	}
}
