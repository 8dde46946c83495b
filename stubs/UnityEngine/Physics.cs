// Stands in for Unity's Physics: plain geometric queries over the enabled sphere and box colliders of active objects
// (boxes axis-aligned, layer masks), the trigger enter/exit messages, and the particle hits of an emitting
// ParticleEmitter: its flame, a narrow cone along its forward as long as its reach; no simulation.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class Physics
	{
		public const int DefaultRaycastLayers = ~4;

		// The flame's radius at each unit of its length (a cone of 10 degrees each side of its axis).
		const float flameSpread = 0.176f;

		// Trigger pairs overlapping at the last frame.
		static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>(new PairComparer());

		class PairComparer : IEqualityComparer<(Collider, Collider)>
		{
			public bool Equals((Collider, Collider) a, (Collider, Collider) b)
			{
				return (ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2))
					|| (ReferenceEquals(a.Item1, b.Item2) && ReferenceEquals(a.Item2, b.Item1));
			}

			public int GetHashCode((Collider, Collider) p)
			{
				return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
			}
		}

		static List<Collider> Colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
					continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					if (c.enabled && (c is SphereCollider || c is BoxCollider))
						list.Add(c);
				}
			}
			return list;
		}

		static bool Live(Collider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		static Vector3 Mul(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		static float Get(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}

		static Vector3 Centre(Collider c)
		{
			return c.transform.position + Mul(c is SphereCollider ? ((SphereCollider)c).center : ((BoxCollider)c).center, c.transform.lossyScale);
		}

		static void Sphere(SphereCollider s, out Vector3 centre, out float radius)
		{
			Vector3 scale = s.transform.lossyScale;
			centre = Centre(s);
			radius = s.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
		}

		static void Box(BoxCollider b, out Vector3 min, out Vector3 max)
		{
			Vector3 centre = Centre(b);
			Vector3 s = Mul(b.size, b.transform.lossyScale);
			Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
			min = centre - half;
			max = centre + half;
		}

		static float SqrDistanceToBox(Vector3 p, Vector3 min, Vector3 max)
		{
			float dx = Math.Max(Math.Max(min.x - p.x, 0f), p.x - max.x);
			float dy = Math.Max(Math.Max(min.y - p.y, 0f), p.y - max.y);
			float dz = Math.Max(Math.Max(min.z - p.z, 0f), p.z - max.z);
			return dx * dx + dy * dy + dz * dz;
		}

		static bool OverlapsSphere(Collider c, Vector3 position, float radius)
		{
			if (c is SphereCollider)
			{
				Vector3 centre;
				float r;
				Sphere((SphereCollider)c, out centre, out r);
				return (centre - position).sqrMagnitude <= (r + radius) * (r + radius);
			}
			Vector3 min, max;
			Box((BoxCollider)c, out min, out max);
			return SqrDistanceToBox(position, min, max) <= radius * radius;
		}

		static bool Overlaps(Collider a, Collider b)
		{
			if (a is SphereCollider)
			{
				Vector3 centre;
				float r;
				Sphere((SphereCollider)a, out centre, out r);
				return OverlapsSphere(b, centre, r);
			}
			if (b is SphereCollider)
				return Overlaps(b, a);
			Vector3 amin, amax, bmin, bmax;
			Box((BoxCollider)a, out amin, out amax);
			Box((BoxCollider)b, out bmin, out bmax);
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		// A sphere of radius swept from origin along dir (normalized); a zero radius is a ray.
		// Colliders the sweep starts inside are not hit, as in Unity.
		static bool Sweep(Collider c, Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 point, out Vector3 normal)
		{
			distance = 0f;
			point = normal = Vector3.zero;
			if (c is SphereCollider)
			{
				Vector3 centre;
				float r;
				Sphere((SphereCollider)c, out centre, out r);
				float R = r + radius;
				Vector3 oc = origin - centre;
				float cc = oc.sqrMagnitude - R * R;
				if (cc < 0f)
					return false;
				float b = Dot(oc, dir);
				float disc = b * b - cc;
				if (disc < 0f)
					return false;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0f)
					return false;
				Vector3 at = origin + dir * t;
				normal = (at - centre).normalized;
				distance = t;
				point = at - normal * radius;
				return true;
			}
			Vector3 min, max;
			Box((BoxCollider)c, out min, out max);
			Vector3 grow = new Vector3(radius, radius, radius);
			min = min - grow;
			max = max + grow;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axisIn = -1;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = Get(origin, axis), d = Get(dir, axis), lo = Get(min, axis), hi = Get(max, axis);
				if (d == 0f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2)
				{
					float tt = t1;
					t1 = t2;
					t2 = tt;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					axisIn = axis;
				}
				if (t2 < tmax)
					tmax = t2;
			}
			if (axisIn < 0 || tmin > tmax || tmin < 0f)
				return false;
			float sign = -Math.Sign(Get(dir, axisIn));
			normal = new Vector3(axisIn == 0 ? sign : 0f, axisIn == 1 ? sign : 0f, axisIn == 2 ? sign : 0f);
			distance = tmin;
			point = origin + dir * tmin - normal * radius;
			return true;
		}

		static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			if (direction.sqrMagnitude == 0f)
				return false;
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Collider c in Colliders(layerMask))
			{
				float distance;
				Vector3 point, normal;
				if (Sweep(c, origin, dir, radius, out distance, out point, out normal) && distance <= maxDistance && (!found || distance < hitInfo.distance))
				{
					found = true;
					hitInfo.point = point;
					hitInfo.normal = normal;
					hitInfo.distance = distance;
					hitInfo.collider = c;
				}
			}
			return found;
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			foreach (Collider c in Colliders(layerMask))
			{
				if (OverlapsSphere(c, position, radius))
					return true;
			}
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders(layerMask).FindAll(c => OverlapsSphere(c, position, radius)).ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(origin, 0f, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(origin, radius, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask);
		}

		static void SendTrigger(Collider to, Collider other, string message)
		{
			if (to == null)
				return;
			foreach (MonoBehaviour behaviour in to.gameObject.GetComponents<MonoBehaviour>())
				Engine.SendTo(behaviour, message, other, true);
		}

		// Each frame: a pair (one of them a trigger) that begins or stops overlapping sends OnTriggerEnter/OnTriggerExit
		// to the scripts of both objects. A collider that is disabled, deactivated or destroyed sends no exit, as in Unity.
		internal static void UpdateTriggers()
		{
			List<Collider> all = Colliders(~0);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(new PairComparer());
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			List<(Collider, Collider)> exited = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Unity sends trigger messages only when at least one of the two objects has a
					// Rigidbody; this stub checks for no Rigidbody, so any overlapping pair on
					// different objects with at least one trigger counts, including two static
					// colliders.
					if ((!a.isTrigger && !b.isTrigger) || ReferenceEquals(a.gameObject, b.gameObject) || !Overlaps(a, b))
						continue;
					now.Add((a, b));
					if (!triggerPairs.Contains((a, b)))
						entered.Add((a, b));
				}
			}
			foreach ((Collider, Collider) pair in triggerPairs)
			{
				if (!now.Contains(pair) && Live(pair.Item1) && Live(pair.Item2))
					exited.Add(pair);
			}
			triggerPairs = now;
			foreach ((Collider a, Collider b) in exited)
			{
				SendTrigger(a, b, "OnTriggerExit");
				SendTrigger(b, a, "OnTriggerExit");
			}
			foreach ((Collider a, Collider b) in entered)
			{
				SendTrigger(a, b, "OnTriggerEnter");
				SendTrigger(b, a, "OnTriggerEnter");
			}
		}

		// Each frame: an emitting ParticleEmitter sends OnParticleCollision (with its object) to the scripts of each
		// non-trigger collider its flame touches, once a frame.
		internal static void UpdateParticles()
		{
			foreach (ParticleEmitter emitter in Engine.FindAll(typeof(ParticleEmitter), false))
			{
				if (!emitter.emit || emitter.reach <= 0f)
					continue;
				Vector3 origin = emitter.transform.position, dir = emitter.transform.forward;
				foreach (Collider c in Colliders(~0))
				{
					// The flame's cross-section nearest the collider's centre.
					float t = Math.Min(Math.Max(Dot(Centre(c) - origin, dir), 0f), emitter.reach);
					if (!c.isTrigger && Live(c) && OverlapsSphere(c, origin + dir * t, t * flameSpread))
						Engine.SendMessage(c.gameObject, "OnParticleCollision", emitter.gameObject, true, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		internal static void ResetState()
		{
			triggerPairs.Clear();
		}
	}
}
