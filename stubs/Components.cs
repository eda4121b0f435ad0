// Stand-in for the Unity engine's built-in components and assets: Camera, Animation, physics, audio,
// renderers and textures. They hold their values; only what the scripts rely on is done for real.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>One perspective projection, 60 degrees high, onto the Screen's pixels.</summary>
	public sealed class Camera : Behaviour
	{
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get { return World.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
		}

		/// <summary>
		/// The field of view is fixed at 60 degrees here. Unity's Camera has a settable
		/// fieldOfView.
		/// </summary>
		float Tan { get { return (float)Math.Tan(30 * Mathf.Deg2Rad); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(0.5f + l.x / (l.z * Tan * Aspect) / 2, 0.5f + l.y / (l.z * Tan) / 2, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 l = new Vector3((v.x * 2 - 1) * v.z * Tan * Aspect, (v.y * 2 - 1) * v.z * Tan, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 v = new Vector3(p.x / Screen.width, p.y / Screen.height, 1);
			return new Ray(transform.position, ViewportToWorldPoint(v) - transform.position);
		}
	}

	public enum AnimationBlendMode { Blend, Additive }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		internal readonly List<AnimationEvent> _events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { _events.Add(e); }
	}

	public sealed class AnimationState
	{
		internal AnimationClip _clip;
		public string name { get { return _clip.name; } }
		public float time, speed = 1, weight;
		public bool enabled;
		public AnimationBlendMode blendMode;
		public float length { get { return _clip.length; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
		public override string ToString()
		{
			return string.Format("{0}({1}, time {2:F2}, normalized {3:F2})", name, enabled ? "playing" : "stopped", time, normalizedTime);
		}
	}

	/// <summary>Plays clips by name: a playing state advances by Time.deltaTime times its speed, sends its events and stops at its end.</summary>
	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		List<AnimationState> _states = new List<AnimationState>();

		/// <summary>
		/// An unknown name throws here, where Unity's indexer gives null.
		/// </summary>
		public AnimationState this[string name] { get { return _states.First(s => s.name == name); } }
		public void AddClip(AnimationClip clip, string newName)
		{
			clip.name = newName;
			_states.Add(new AnimationState { _clip = clip });
		}
		public bool Play(string animation)
		{
			foreach (AnimationState s in _states)
				s.enabled = false;
			AnimationState state = this[animation];
			state.enabled = true;
			state.time = 0;
			state.weight = 1;
			return true;
		}
		/// <summary>
		/// CrossFade switches at once here, while Unity blends the two clips over a fade time.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }

		internal override void OnLive()
		{
			if (playAutomatically && clip != null)
				Play(clip.name);
		}
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in _states.Where(s => s.enabled && s.speed * deltaTime != 0).ToList())
			{
				float from = s.time;
				s.time += s.speed * deltaTime;
				foreach (AnimationEvent e in s._clip._events.Where(e => e.time > Math.Min(from, s.time) && e.time <= Math.Max(from, s.time)))
					gameObject.SendMessage(e.functionName);
				if (s.time >= s.length || s.time < 0)
				{
					s.enabled = false;
					s.time = 0;
				}
			}
		}
		internal override Component Clone(GameObject to)
		{
			Animation a = (Animation)base.Clone(to);
			a._states = _states.Select(s => new AnimationState { _clip = s._clip, speed = s.speed }).ToList();
			return a;
		}
		public override string ToString() { return "Animation[" + string.Join(", ", _states) + "]"; }
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public bool ignoreListenerPause, ignoreListenerVolume, isPlaying;
		/// <summary>The last clip played with PlayOneShot.</summary>
		public AudioClip oneShot;
		/// <summary>
		/// The delay is ignored here. Unity delays the start by that many samples.
		/// </summary>
		public void Play(ulong delay = 0) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { oneShot = clip; }
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal Vector3 Half
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2;
				return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			}
		}
	}

	public sealed class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public enum ForceMode { Impulse }

	public sealed class Rigidbody : Component
	{
		public float mass = 1, drag, angularDrag = 0.05f;
		public Vector3 velocity;
		public bool isKinematic, useGravity = true;

		/// <summary>Pushes the body away from the point, raised by upwardsModifier, as an impulse.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			// Radius and mode are ignored, so the full force applies at any distance. Unity
			// weakens it with distance and gives nothing beyond explosionRadius.
			Vector3 away = (transform.position - explosionPosition + Vector3.up * upwardsModifier).normalized;
			velocity += away * explosionForce / mass;
		}
	}

	/// <summary>Rigidbodies move by their velocity each fixed step; overlapping box colliders get collision messages.</summary>
	public static class Physics
	{
		static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// Only enabled box colliders are tested, and a ray that starts inside a box hits it at
		/// distance 0. Unity tests other shapes too and skips a collider the ray starts in.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (BoxCollider box in Colliders())
			{
				float t = Entry(ray, box.transform.position, box.Half);
				if (t >= 0 && t < hitInfo.distance)
					hitInfo = new RaycastHit { collider = box, distance = t };
			}
			return hitInfo.collider != null;
		}
		static float Entry(Ray ray, Vector3 centre, Vector3 half)
		{
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x - centre.x, ray.origin.y - centre.y, ray.origin.z - centre.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z }, h = { half.x, half.y, half.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (Math.Abs(o[i]) > h[i])
						return -1;
					continue;
				}
				float a = (-h[i] - o[i]) / d[i], b = (h[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			return near <= far ? near : -1;
		}
		static List<BoxCollider> Colliders() { return World.Live<BoxCollider>().Where(c => c.enabled).ToList(); }

		/// <summary>
		/// Boxes are compared without rotation, no OnCollisionExit is sent, and overlapping bodies
		/// are not pushed apart. Unity does all of these.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in World.Live<Rigidbody>().Where(b => !b.isKinematic))
			{
				if (body.useGravity)
					body.velocity += new Vector3(0, -9.81f, 0) * dt;
				body.transform.position += body.velocity * dt;
			}
			List<BoxCollider> boxes = Colliders();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					if (a.transform.root == b.transform.root || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) || !Overlap(a, b))
						continue;
					string message = _touching.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
					touching.Add((a, b));
					a.gameObject.SendMessage(message, new Collision { gameObject = b.gameObject });
					b.gameObject.SendMessage(message, new Collision { gameObject = a.gameObject });
				}
			_touching = touching;
		}
		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 d = a.transform.position - b.transform.position, h = a.Half + b.Half;
			return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y && Math.Abs(d.z) <= h.z;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play(bool withChildren = true) { isPlaying = true; }
	}

	public sealed class Material : Object
	{
		public Color color = Color.white;
	}

	public sealed class MeshRenderer : Component
	{
		public Material material = new Material();
		internal override Component Clone(GameObject to)
		{
			MeshRenderer r = (MeshRenderer)base.Clone(to);
			r.material = new Material { color = material.color };
			return r;
		}
	}

	public sealed class Sprite : Object { }

	public sealed class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Reads a PNG's size; the pixels are not kept, since nothing is rendered.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is accepted here, while Unity's LoadImage also takes JPG.
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
				return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
		public override string ToString() { return name != "" ? name : width + "x" + height; }
	}

	public sealed class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;
	}
}
