// Stand-in for Unity's physics (UnityEngine), not the engine: axis-aligned boxes that ignore
// rotation, bodies that fall and take forces, a spring joint, raycasts and contact messages.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public float drag;
		public float angularDrag = 0.05f;
		public Vector3 centerOfMass => Vector3.zero;
		internal Vector3 velocity, force;

		/// <summary>Acts over the next physics step, on a mass of 1.</summary>
		public void AddForce(Vector3 force) => this.force = this.force + force;
	}

	public class SpringJoint : Component
	{
		public Vector3 anchor;
		public float spring, damper, maxDistance;
		public Rigidbody connectedBody;
	}

	/// <summary>A box centred on its object.</summary>
	public class Collider : Component
	{
		public bool isTrigger;
		/// <summary>Stand-in's own: the box's size; the example sets it.</summary>
		public Vector3 size = new Vector3(1, 1, 1);
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new();

		/// <summary>The nearest solid box along the ray; triggers are not hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			foreach (var c in Live().Where(c => !c.isTrigger))
			{
				var lo = (c.transform.position - c.size / 2 - ray.origin).V / ray.direction.V;
				var hi = (c.transform.position + c.size / 2 - ray.origin).V / ray.direction.V;
				var near = N.Vector3.Min(lo, hi);
				var far = N.Vector3.Max(lo, hi);
				float enter = Math.Max(near.X, Math.Max(near.Y, near.Z));
				if (enter >= 0 && enter <= Math.Min(far.X, Math.Min(far.Y, far.Z)) && enter <= maxDistance && (!hitInfo.collider || enter < hitInfo.distance))
					hitInfo = new RaycastHit { point = ray.GetPoint(enter), distance = enter, collider = c, rigidbody = c.attachedRigidbody };
			}
			return hitInfo.collider;
		}

		/// <summary>One step: springs, gravity, forces and drag move the bodies, a body that lands on a
		/// solid box without a body stops there, and contacts that start send their messages.</summary>
		internal static void Simulate(float dt)
		{
			var colliders = Live().ToList();
			var ground = colliders.Where(c => !c.isTrigger && !c.attachedRigidbody).ToList();
			foreach (var joint in Engine.components.OfType<SpringJoint>())
				if (joint && joint.gameObject.activeInHierarchy && joint.connectedBody && joint.connectedBody.gameObject.activeInHierarchy)
				{
					var body = joint.connectedBody;
					var d = joint.transform.position + joint.transform.rotation * joint.anchor - body.transform.position;
					if (d.magnitude > joint.maxDistance)
						body.AddForce(d * (joint.spring * (d.magnitude - joint.maxDistance) / d.magnitude));
					body.AddForce(body.velocity * -joint.damper);
				}
			foreach (var body in Engine.components.OfType<Rigidbody>().Where(b => b && !b.isKinematic && b.gameObject.activeInHierarchy).ToList())
			{
				body.velocity = (body.velocity + (new Vector3(0, -9.81f, 0) + body.force) * dt) * Math.Max(0, 1 - body.drag * dt);
				body.force = Vector3.zero;
				body.transform.position = body.transform.position + body.velocity * dt;
				foreach (var part in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
					foreach (var solid in ground)
						if (Overlap(part, solid, out var push) > 0)
						{
							body.transform.position = body.transform.position + push;
							body.velocity = Vector3.zero;
						}
			}
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int k = i + 1; k < colliders.Count; k++)
				{
					Collider a = colliders[i], b = colliders[k];
					Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
					if (bodyA == bodyB || Overlap(a, b, out _) < -0.001f)
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					string message = a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter";
					Tell(a, bodyA, b, message);
					Tell(b, bodyB, a, message);
				}
			touching = now;
		}

		static IEnumerable<Collider> Live() => Engine.components.OfType<Collider>().Where(c => c && c.gameObject.activeInHierarchy);

		/// <summary>How deep the boxes overlap along the shallowest axis (below 0: apart), and the move
		/// that takes a out of b along it, up where it can.</summary>
		static float Overlap(Collider a, Collider b, out Vector3 push)
		{
			var d = (a.transform.position - b.transform.position).V;
			var depth = ((a.size + b.size) / 2).V - N.Vector3.Abs(d);
			float least = Math.Min(depth.X, Math.Min(depth.Y, depth.Z));
			var axis = least == depth.Y ? N.Vector3.UnitY : least == depth.X ? N.Vector3.UnitX : N.Vector3.UnitZ;
			push = Vector3.From(axis * least * (N.Vector3.Dot(axis, d) < 0 ? -1 : 1));
			return least;
		}

		/// <summary>The message goes to the collider's object and to its body's, as in Unity.</summary>
		static void Tell(Collider self, Rigidbody body, Collider other, string message)
		{
			object arg = message == "OnTriggerEnter" ? other : (object)new Collision { gameObject = other.gameObject };
			foreach (var go in new[] { self.gameObject, body ? body.gameObject : self.gameObject }.Distinct())
				foreach (var c in go.components.ToList())
					Engine.Send(c, message, arg);
		}
	}
}
