// Stands in for Unity's built-in components (colliders, Rigidbody, renderers, legacy Animation, AudioSource, Camera,
// ParticleEmitter, TextMesh, Canvas) and Cursor/Gizmos: they hold their values; Camera does the projection arithmetic,
// and each frame an enabled renderer whose position comes into the main camera's view, or leaves it, sends
// OnBecameVisible or OnBecameInvisible to the scripts of its object. ParticleEmitter.reach (the stand-in's own, not
// Unity API) is how far its flame goes: Physics sends its hits (OnParticleCollision) each frame while it emits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
	}

	public enum ForceMode
	{
		Impulse = 1
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }

		// No simulation: an impulse changes the held velocity at once (mass 1).
		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity = velocity + force;
		}
	}

	public class Renderer : Component
	{
		Material instanced;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		// As in Unity, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (sharedMaterial == null)
					sharedMaterial = new Material();
				if (!ReferenceEquals(instanced, sharedMaterial))
				{
					Material copy = (Material)Object.Instantiate(sharedMaterial);
					copy.name = sharedMaterial.name + " (Instance)";
					sharedMaterial = copy;
					instanced = copy;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				instanced = value;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
	}

	public class TrackedReference
	{
	}

	public sealed class AnimationState : TrackedReference
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float length { get; } = 1f;
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public int layer { get; set; }

		public void AddMixingTransform(Transform mix)
		{
		}
	}

	// Legacy Animation: a scene or test adds its states with AddClip(clip, name); nothing is animated.
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				return states.TryGetValue(name, out state) ? state : null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { name = newName, clip = clip };
		}

		public bool Play(string animation)
		{
			return states.ContainsKey(animation);
		}

		public void CrossFade(string animation)
		{
		}

		public void Stop(string name)
		{
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	// A camera looking down its forward axis; the viewport is the whole screen.
	public sealed class Camera : Behaviour
	{
		const float nearClipPlane = 0.3f;

		// Renderers in the main camera's view at the last frame.
		static HashSet<Renderer> seen = new HashSet<Renderer>(ReferenceEqualityComparer.Instance);

		const float fieldOfView = 60f; // Unity's default
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (!go.activeInHierarchy || (go.tag != "MainCamera" && go.name != "Main Camera"))
						continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled)
						return cam;
				}
				return null;
			}
		}

		// Half the view's height at distance depth.
		float HalfHeight(float depth)
		{
			return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0) * depth;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			Vector3 r = transform.right, u = transform.up, f = transform.forward;
			float x = d.x * r.x + d.y * r.y + d.z * r.z;
			float y = d.x * u.x + d.y * u.y + d.z * u.z;
			float z = d.x * f.x + d.y * f.y + d.z * f.z;
			float h = HalfHeight(z);
			return new Vector3((x / (h * aspect) + 1f) * 0.5f * pixelWidth, (y / h + 1f) * 0.5f * pixelHeight, z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			float x = (position.x / pixelWidth * 2f - 1f) * h * aspect;
			float y = (position.y / pixelHeight * 2f - 1f) * h;
			return transform.position + transform.right * x + transform.up * y + transform.forward * position.z;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : (origin - transform.position).normalized;
			return new Ray(origin, direction);
		}

		bool Sees(Vector3 position)
		{
			Vector3 p = WorldToScreenPoint(position);
			return p.z >= nearClipPlane && p.x >= 0f && p.x <= pixelWidth && p.y >= 0f && p.y <= pixelHeight;
		}

		// Each frame: an enabled renderer of an active object whose position comes into the main camera's view, or leaves
		// it, sends OnBecameVisible or OnBecameInvisible to the scripts of its object.
		internal static void UpdateVisibility()
		{
			Camera cam = main;
			HashSet<Renderer> now = new HashSet<Renderer>(ReferenceEqualityComparer.Instance);
			foreach (GameObject go in Engine.SceneObjects())
				if (cam != null && go.activeInHierarchy)
					foreach (Renderer r in go.GetComponents<Renderer>())
						if (r.enabled && cam.Sees(r.transform.position))
							now.Add(r);
			HashSet<Renderer> before = seen;
			seen = now;
			foreach (Renderer r in before)
				if (!now.Contains(r) && r && r.gameObject.activeInHierarchy)
					Engine.SendMessage(r.gameObject, "OnBecameInvisible", null, false, SendMessageOptions.DontRequireReceiver);
			foreach (Renderer r in now)
				if (!before.Contains(r))
					Engine.SendMessage(r.gameObject, "OnBecameVisible", null, false, SendMessageOptions.DontRequireReceiver);
		}

		// A deactivated object's renderers leave the view with no message: active again out of view, they send none.
		internal static void Deactivated()
		{
			seen.RemoveWhere(r => !r || !r.gameObject.activeInHierarchy);
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public float minEmission { get; set; }
		public float maxEmission { get; set; }

		/// <summary>How far ahead along its forward its flame reaches colliders (0: nowhere); set by the scene.</summary>
		public float reach;
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public sealed class Canvas : Behaviour
	{
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	// Editor drawing: nothing is drawn.
	public sealed class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawRay(Vector3 from, Vector3 direction)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}
}
