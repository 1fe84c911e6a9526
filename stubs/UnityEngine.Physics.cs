// Stand-in for the Unity engine (UnityEngine): plain physics in the screen plane. Bodies move under
// their forces and gravity and bounce off solid box colliders; collisions and triggers are reported.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		[NonSerialized] internal Vector3 force;

		public void AddForce(Vector3 force) { this.force += force; }
		/// <summary>
		/// The position is ignored and no torque results, unlike Unity, which also spins the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { this.force += force; }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}

	// A box, axis-aligned in the screen plane.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null)
						return t.gameObject.rigidbody;
				return null;
			}
		}

	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders() { return Engine.LiveObjects().SelectMany(g => g.components).OfType<Collider>().Where(c => c != null).ToList(); }

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Engine.LiveObjects().SelectMany(g => g.components).OfType<Rigidbody>().Where(b => b != null).ToList())
			{
				Vector3 force = body.force;
				ConstantForce constant = body.GetComponent<ConstantForce>();
				if (constant != null && constant.enabled)
					force += constant.force;
				body.velocity += force * dt + (body.useGravity ? gravity * dt : Vector3.zero);
				body.force = Vector3.zero;
				body.transform.position += body.velocity * dt;
			}
			List<Collider> colliders = Colliders();
			List<Action> events = new List<Action>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb)
						continue;
					Vector3 delta = b.transform.position - a.transform.position;
					float dx = (a.size.x + b.size.x) / 2f - Math.Abs(delta.x), dy = (a.size.y + b.size.y) / 2f - Math.Abs(delta.y);
					if (dx <= 0f || dy <= 0f)
						continue;
					now.Add((a, b));
					// Only entering and staying are reported, so no OnTriggerExit, OnCollisionStay
					// or OnCollisionExit is sent, unlike Unity. Two moving bodies that overlap
					// without a trigger get neither a push-out nor a message, whereas Unity
					// collides them.
					bool enter = !touching.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						string message = enter ? "OnTriggerEnter" : "OnTriggerStay";
						events.Add(() => Engine.Send(a.gameObject, message, b));
						events.Add(() => Engine.Send(b.gameObject, message, a));
					}
					else if (ra == null || rb == null)
					{
						// The moving body is pushed out along the shallower axis and bounces.
						Rigidbody moving = ra ?? rb;
						float sign = ra != null ? -1f : 1f;
						Vector3 v = moving.velocity;
						if (dx < dy)
						{
							moving.transform.position += new Vector3(sign * Math.Sign(delta.x) * dx, 0f, 0f);
							if (v.x * delta.x * sign < 0f)
								v.x = -v.x;
						}
						else
						{
							moving.transform.position += new Vector3(0f, sign * Math.Sign(delta.y) * dy, 0f);
							if (v.y * delta.y * sign < 0f)
								v.y = -v.y;
						}
						Vector3 hitVelocity = moving.velocity;
						moving.velocity = v;
						if (enter)
						{
							ContactPoint[] contacts = { new ContactPoint { point = a.transform.position + delta / 2f } };
							Vector3 va = ra != null ? -hitVelocity : hitVelocity;
							events.Add(() => Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, relativeVelocity = va, contacts = contacts }));
							events.Add(() => Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, relativeVelocity = -va, contacts = contacts }));
						}
					}
				}
			touching.Clear();
			touching.UnionWith(now);
			foreach (Action e in events)
				e();
		}

		// The nearest collider on a layer in the mask that the segment crosses.
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			Vector3 d = end - start;
			foreach (Collider c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				float enter = 0f, exit = 1f;
				Vector3 min = c.transform.position - c.size / 2f, max = c.transform.position + c.size / 2f;
				// The z coordinates of the segment and the boxes are ignored, unlike Unity, which
				// tests in three dimensions.
				if (!Slab(start.x, d.x, min.x, max.x, ref enter, ref exit) || !Slab(start.y, d.y, min.y, max.y, ref enter, ref exit) || enter >= best)
					continue;
				best = enter;
				hitInfo = new RaycastHit { collider = c };
			}
			return hitInfo.collider != null;
		}

		static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
		{
			if (Math.Abs(direction) < 1e-6f)
				return origin >= min && origin <= max;
			float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
			enter = Math.Max(enter, Math.Min(t1, t2));
			exit = Math.Min(exit, Math.Max(t1, t2));
			return enter <= exit;
		}
	}
}
