// Stand-in for the Unity engine, written for this project: plain 2D physics (motion, overlaps and their messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1;

		public void AddForce(Vector2 force) => velocity += force / mass * 0.02f;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal abstract (Vector2 min, Vector2 max) Box();

		internal Rigidbody2D Body()
		{
			for (var t = transform; t != null; t = t.parentTransform)
			{
				var body = t.go.GetComponent<Rigidbody2D>();
				if (body != null) return body;
			}
			return null;
		}
	}

	/// <summary>The bounds of its size times the scale, turned by the transform's z rotation: exact for quarter turns.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override (Vector2 min, Vector2 max) Box()
		{
			Vector3 scale = transform.lossyScale;
			float w = Math.Abs(size.x * scale.x), h = Math.Abs(size.y * scale.y);
			double a = transform.rotation.eulerAngles.z * Math.PI / 180;
			float cos = (float)Math.Abs(Math.Cos(a)), sin = (float)Math.Abs(Math.Sin(a));
			Vector2 half = new Vector2(cos * w + sin * h, sin * w + cos * h) / 2;
			Vector2 center = transform.position;
			return (center - half, center + half);
		}
	}

	public class Collision2D
	{
		public Collision2D(Collider2D other) { collider = other; }
		public Collider2D collider { get; }
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public class AreaEffector2D : Behaviour { }

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

		/// <summary>Each name gets its own number, in the order first asked.</summary>
		public static int NameToLayer(string layerName)
		{
			// An unknown name gets the next free number here, unlike Unity, which returns -1 for a
			// layer name that is not defined.
			if (!layers.TryGetValue(layerName, out int layer)) layers[layerName] = layer = layers.Count;
			return layer;
		}
	}

	public static class Physics2D
	{
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignored.Add(key); else ignored.Remove(key);
		}

		/// <summary>With distance 0: the colliders that meet the circle.</summary>
		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance)
		{
			// Direction and distance are ignored here, unlike Unity, which sweeps the circle along
			// the direction for that distance.
			var hits = new List<RaycastHit2D>();
			foreach (var c in Colliders())
			{
				var (min, max) = c.Box();
				var nearest = new Vector2(Math.Clamp(origin.x, min.x, max.x), Math.Clamp(origin.y, min.y, max.y));
				if (Vector2.Distance(nearest, origin) <= radius) hits.Add(new RaycastHit2D { collider = c });
			}
			return hits.ToArray();
		}

		static List<Collider2D> Colliders() => Engine.All<Collider2D>().FindAll(c => c.enabled && !Engine.Dying(c));

		internal static void Clear()
		{
			ignored.Clear();
			contacts.Clear();
		}

		internal static void Step()
		{
			float dt = Time.deltaTime;
			foreach (var body in Engine.All<Rigidbody2D>())
			{
				if (Engine.Dying(body)) continue;
				// Bodies move by their velocity alone here, with no gravity, unlike Unity, which
				// pulls dynamic bodies by gravity.
				body.transform.position += (Vector3)(body.velocity * dt);
				if (body.angularVelocity != 0) body.transform.Rotate(new Vector3(0, 0, body.angularVelocity * dt));
			}
			var colliders = Colliders();
			var now = new Dictionary<(Collider2D, Collider2D), bool>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D bodyA = a.Body(), bodyB = b.Body();
					if (bodyA is null && bodyB is null || ReferenceEquals(bodyA, bodyB)) continue;
					if (ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))) continue;
					var (minA, maxA) = a.Box();
					var (minB, maxB) = b.Box();
					// Overlapping solid colliders are only reported here and are not pushed apart,
					// unlike Unity.
					if (minA.x > maxB.x || minB.x > maxA.x || minA.y > maxB.y || minB.y > maxA.y) continue;
					now[a.id < b.id ? (a, b) : (b, a)] = a.isTrigger || b.isTrigger;
				}
			var before = contacts;
			contacts = now;
			foreach (var pair in now)
			{
				if (!before.ContainsKey(pair.Key)) Tell(pair.Key, pair.Value, "Enter");
				Tell(pair.Key, pair.Value, "Stay");
			}
			foreach (var pair in before)
				if (!now.ContainsKey(pair.Key)) Tell(pair.Key, pair.Value, "Exit");
		}

		static void Tell((Collider2D a, Collider2D b) pair, bool trigger, string phase)
		{
			// OnCollisionStay2D is never sent here, unlike Unity, which sends it every step while
			// solid colliders touch.
			if (!trigger && phase == "Stay") return;
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
			Tell(pair.a, pair.b, trigger, message);
			Tell(pair.b, pair.a, trigger, message);
		}

		static void Tell(Collider2D self, Collider2D other, bool trigger, string message)
		{
			if (self.destroyed || self.go.destroyed) return;
			foreach (var c in self.go.components.ToArray())
				if (c is MonoBehaviour mb) Engine.Send(mb, message, trigger ? other : (object)new Collision2D(other));
		}
	}
}
