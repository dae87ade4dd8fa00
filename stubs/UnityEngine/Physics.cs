// Stand-in for the game engine (UnityEngine): raycasts against box colliders, and layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		/// <summary>
		/// Here this is always the collider's transform, while in Unity a hit on a collider with an
		/// attached Rigidbody gives the Rigidbody's transform.
		/// </summary>
		public Transform transform => collider is null ? null : collider.transform;
	}

	public static class Physics
	{

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
			=> Raycast(origin, direction, out hitInfo, maxDistance, ~(1 << 2)); // all but "Ignore Raycast"

		// Nearest hit among enabled, live BoxColliders in the mask, each taken as the world axis-aligned
		// bounds of its 8 corners. A box the origin is strictly inside is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			if (d.x == 0 && d.y == 0 && d.z == 0) return false;
			float best = float.PositiveInfinity;
			foreach (Component c in Engine.comps)
			{
				if (!(c is BoxCollider b) || !b.enabled || (layerMask & (1 << b.go.layer)) == 0 || !b.go.Live) continue;
				// A rotated box is tested by its enlarged world-aligned bounds and never by its
				// oriented shape, unlike Unity, which tests the oriented box and every collider
				// shape, not only boxes.
				Bounds(b, out Vector3 min, out Vector3 max);
				bool inside = true, miss = false;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					float o = Get(origin, i), dd = Get(d, i), lo = Get(min, i), hi = Get(max, i);
					if (!(o > lo && o < hi)) inside = false;
					if (Math.Abs(dd) < 1e-12f)
					{
						miss |= o < lo || o > hi;
						continue;
					}
					float t1 = (lo - o) / dd, t2 = (hi - o) / dd;
					if (t1 > t2) (t1, t2) = (t2, t1);
					tmin = Math.Max(tmin, t1);
					tmax = Math.Min(tmax, t2);
				}
				if (inside || miss || tmin > tmax || tmin < 0 || tmin > maxDistance || tmin >= best) continue;
				best = tmin;
				hitInfo = new RaycastHit { point = origin + d * tmin, distance = tmin, collider = b };
			}
			return best != float.PositiveInfinity;
		}

		static float Get(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

		static void Bounds(BoxCollider b, out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			max = -min;
			Transform t = b.transform;
			Vector3 h = b.size * 0.5f;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = t.TransformPoint(b.center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}
	}

	public static class LayerMask
	{
		/// <summary>
		/// Only these seven names exist here, while Unity takes layer names from the project
		/// settings.
		/// </summary>
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "BG", 8 }, { "Zombie", 9 }
		};
		public static int NameToLayer(string name) => name != null && layers.TryGetValue(name, out int l) ? l : -1;
		public static int GetMask(params string[] names)
		{
			int m = 0;
			foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}
}
