/*
 * Box physics of the engine stand-in: LayerMask, Collider/BoxCollider (world box = position +
 * center, +- size x localScale / 2; no rotation), Physics.Raycast/Linecast against those boxes, and
 * the trigger messages. Own member: internal Physics.SimulateTriggers(), run once a frame by
 * Application.RunFrame after LateUpdate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
		static int nextLayer = 8;

		int mask;

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { LayerMask m; m.mask = i; return m; }

		// Unity's built-in names keep their numbers; any other name gets its own layer from 8 up,
		// the same one every time it is asked for (-1 once all 32 are taken).
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (layers.TryGetValue(layerName, out layer)) return layer;
			if (nextLayer > 31) return -1;
			layers[layerName] = nextLayer;
			return nextLayer++;
		}
	}

	public class Collider : Component
	{
		bool _enabled = true;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal override void OnAdded()
		{
			if (!gameObject.isAsset) Physics.colliders.Add(this);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				Vector3 world = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z));
				return new Bounds(transform.position + center, world);
			}
		}
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;

		public Collider collider { get { return hitCollider; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			Vector3 d = end - start;
			RaycastHit hit;
			return Cast(start, d.normalized, d.magnitude, layerMask, out hit);
		}

		// Every collider put on a live object, in the order they were added (destroyed ones are
		// dropped once a frame); scans keep the enabled ones on objects active in the hierarchy.
		internal static readonly List<Collider> colliders = new List<Collider>();

		static bool Usable(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

		// Nearest box along the ray within maxDistance, in the mask; a box holding the origin is skipped.
		static bool Cast(Vector3 origin, Vector3 dir, float maxDistance, int layerMask, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			bool found = false;
			foreach (Collider c in colliders)
			{
				if (!Usable(c) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				if (origin.x >= lo.x && origin.x <= hi.x && origin.y >= lo.y && origin.y <= hi.y && origin.z >= lo.z && origin.z <= hi.z) continue;
				float t;
				if (!Slab(origin, dir, lo, hi, out t) || t > maxDistance || t >= best) continue;
				best = t;
				hitInfo.hitCollider = c;
				found = true;
			}
			return found;
		}

		static bool Slab(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, out float tEnter)
		{
			tEnter = 0f;
			float tExit = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float la = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z;
				float ha = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
				if (Math.Abs(da) < 1e-9f)
				{
					if (oa < la || oa > ha) return false;
					continue;
				}
				float t1 = (la - oa) / da, t2 = (ha - oa) / da;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > tEnter) tEnter = t1;
				if (t2 < tExit) tExit = t2;
				if (tEnter > tExit) return false;
			}
			return true;
		}

		// A (trigger, other) pair that overlapped on the last simulated frame.
		sealed class Contact
		{
			public Collider trigger;
			public Collider other;
		}

		sealed class PairComparer : IEqualityComparer<Contact>
		{
			public bool Equals(Contact a, Contact b) { return ReferenceEquals(a.trigger, b.trigger) && ReferenceEquals(a.other, b.other); }
			public int GetHashCode(Contact c) { return RuntimeHelpers.GetHashCode(c.trigger) * 31 + RuntimeHelpers.GetHashCode(c.other); }
		}

		static HashSet<Contact> contacts = new HashSet<Contact>(new PairComparer());

		// Each enabled trigger box on an active object against every other enabled box on another
		// active object: OnTriggerExit for pairs that stopped overlapping (or whose collider went
		// away), then OnTriggerEnter for new pairs and OnTriggerStay for kept ones, sent to the
		// trigger's object with the other collider.
		internal static void SimulateTriggers()
		{
			colliders.RemoveAll(c => c.destroyed);
			List<Collider> all = colliders.FindAll(Usable);
			List<Contact> now = new List<Contact>();
			HashSet<Contact> nowSet = new HashSet<Contact>(new PairComparer());
			Bounds[] boxes = new Bounds[all.Count];
			for (int i = 0; i < all.Count; i++) boxes[i] = all[i].bounds;
			for (int i = 0; i < all.Count; i++)
			{
				if (!all[i].isTrigger) continue;
				for (int j = 0; j < all.Count; j++)
				{
					if (i == j || ReferenceEquals(all[i].gameObject, all[j].gameObject)) continue;
					if (!boxes[i].Intersects(boxes[j])) continue;
					Contact c = new Contact { trigger = all[i], other = all[j] };
					now.Add(c);
					nowSet.Add(c);
				}
			}
			List<Contact> gone = new List<Contact>();
			foreach (Contact c in contacts)
				if (!nowSet.Contains(c)) gone.Add(c);
			HashSet<Contact> before = contacts;
			contacts = nowSet;
			// SendMessage skips an object destroyed or made inactive meanwhile.
			foreach (Contact c in gone)
				c.trigger.gameObject.SendMessage("OnTriggerExit", c.other, SendMessageOptions.DontRequireReceiver);
			foreach (Contact c in now)
				c.trigger.gameObject.SendMessage(before.Contains(c) ? "OnTriggerStay" : "OnTriggerEnter", c.other, SendMessageOptions.DontRequireReceiver);
		}
	}
}
