// Stand-in for the Unity engine's physics, plain and small: rigidbodies driven by their wheel
// colliders, gravity, axis-aligned box colliders, triggers, collision messages and raycasts.
// Forces make no rotation; the front wheels' steer angle turns the body.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, centerOfMass;
		public float drag, mass = 1;
		internal HashSet<Collider> touching = new HashSet<Collider>(), triggers = new HashSet<Collider>();

		// Changes the velocity only.
		public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity += force / mass * Time.deltaTime; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	// Axis-aligned in the world, whatever the object's rotation.
	public class BoxCollider : Collider
	{
		public Vector3 center, size = new Vector3(1, 1, 1);
		internal Vector3 min { get { return transform.TransformPoint(center) - size / 2; } }
		internal Vector3 max { get { return transform.TransformPoint(center) + size / 2; } }
	}

	public struct WheelHit
	{
		public Vector3 point;
		public float sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, suspensionDistance = 0.3f;
		public float motorTorque, brakeTorque, steerAngle;
		public float rpm { get; internal set; }
		internal bool grounded;
		internal WheelHit hit;

		public bool GetGroundHit(out WheelHit hit) { hit = this.hit; return grounded; }
	}

	public struct ContactPoint
	{
		public Vector3 normal;
		public Collider thisCollider;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public Transform transform;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		const float Gravity = 9.81f, Touch = 0.01f;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, ~0); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, ~0); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Cast(ray, maxDistance, layerMask, null, out hitInfo); }

		static List<BoxCollider> Boxes()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in Player.SceneObjects()) {
				BoxCollider b = go.GetComponent<BoxCollider>();
				if (b != null && !b.isTrigger) boxes.Add(b);
			}
			return boxes;
		}

		// The nearest box along the ray; one that the ray starts inside is not hit.
		static bool Cast(Ray ray, float maxDistance, int layerMask, Rigidbody ignore, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (BoxCollider b in Boxes()) {
				if ((layerMask & (1 << b.gameObject.layer)) == 0 || (ignore != null && Body(b) == ignore)) continue;
				float d;
				Vector3 n;
				if (Enter(ray, b.min, b.max, out d, out n) && d <= maxDistance && d < hitInfo.distance) {
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * d, normal = n, distance = d, collider = b };
				}
			}
			return hitInfo.collider != null;
		}

		static bool Enter(Ray ray, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
		{
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			float near = 0, far = float.MaxValue;
			bool inside = true;
			distance = 0;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++) {
				inside &= o[i] > lo[i] && o[i] < hi[i];
				if (Math.Abs(d[i]) < 1e-9f) {
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (Math.Min(t1, t2) >= near) {
					near = Math.Min(t1, t2);
					normal = Axis(i, d[i] > 0 ? -1 : 1);
				}
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			distance = near;
			return !inside && normal != Vector3.zero;
		}

		static Vector3 Axis(int i, float sign)
		{
			return new Vector3(i == 0 ? sign : 0, i == 1 ? sign : 0, i == 2 ? sign : 0);
		}

		static Rigidbody Body(Component c)
		{
			for (Transform t = c.transform; t != null; t = t.parent) {
				Rigidbody rb = t.GetComponent<Rigidbody>();
				if (rb != null) return rb;
			}
			return null;
		}

		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in Player.SceneObjects()) {
				if (go.GetComponent<Rigidbody>() != null) bodies.Add(go.GetComponent<Rigidbody>());
				if (go.GetComponent<BoxCollider>() != null) boxes.Add(go.GetComponent<BoxCollider>());
			}
			foreach (Rigidbody rb in bodies) {
				if (!rb) continue;
				Drive(rb, dt);
				Collide(rb, boxes);
			}
		}

		static void Drive(Rigidbody rb, float dt)
		{
			Transform t = rb.transform;
			Vector3 forward = t.forward;
			float speed = Vector3.Dot(rb.velocity, forward), push = 0, brake = 0, steer = 0, front = 0, rear = 0;
			int fronts = 0, rears = 0;
			bool grounded = false;
			foreach (WheelCollider w in rb.gameObject.GetComponentsInChildren<WheelCollider>()) {
				Vector3 c = w.transform.TransformPoint(w.center);
				RaycastHit h;
				w.grounded = Cast(new Ray(c, -w.transform.up), w.suspensionDistance + w.radius, ~0, rb, out h);
				w.hit = new WheelHit { point = h.point };
				w.rpm = speed / (2 * (float)Math.PI * w.radius) * 60;
				float z = t.InverseTransformPoint(c).z;
				if (z > 0) { front += z; steer += w.steerAngle; fronts++; } else { rear += z; rears++; }
				if (!w.grounded) continue;
				grounded = true;
				push += w.motorTorque / w.radius;
				brake += w.brakeTorque / w.radius;
			}

			if (!grounded) {
				rb.velocity += Vector3.down * Gravity * dt;
			} else {
				if (rb.velocity.y < 0) rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
				float driven = speed + push / rb.mass * dt, slowing = brake / rb.mass * dt;
				driven = driven > 0 ? Math.Max(0, driven - slowing) : Math.Min(0, driven + slowing);
				rb.velocity += forward * (driven - speed);
				if (fronts > 0 && rears > 0) {
					float yaw = driven * (float)Math.Tan(steer / fronts * Mathf.Deg2Rad) / (front / fronts - rear / rears) * dt;
					t.rotation = Quaternion.AngleAxis(yaw * Mathf.Rad2Deg, t.up) * t.rotation;
				}
				// Grip: the sideways part shrinks by at most g x dt; what is left is the slip.
				Vector3 right = t.rotation * new Vector3(1, 0, 0);
				float side = Vector3.Dot(rb.velocity, right);
				float kept = Math.Sign(side) * Math.Max(0, Math.Abs(side) - Gravity * dt);
				rb.velocity += right * (kept - side);
				foreach (WheelCollider w in rb.gameObject.GetComponentsInChildren<WheelCollider>()) {
					if (w.grounded) w.hit.sidewaysSlip = kept;
				}
			}
			rb.velocity = rb.velocity / (1 + rb.drag * dt);
			t.position += rb.velocity * dt;
		}

		static void Collide(Rigidbody rb, List<BoxCollider> boxes)
		{
			HashSet<Collider> touching = new HashSet<Collider>(), triggers = new HashSet<Collider>();
			Vector3 before = rb.velocity;
			foreach (BoxCollider own in rb.gameObject.GetComponentsInChildren<BoxCollider>()) {
				if (own.isTrigger) continue;
				foreach (BoxCollider other in boxes) {
					if (!other || !other.gameObject.activeInHierarchy || Body(other) == rb) continue;
					Vector3 a0 = own.min, a1 = own.max, b0 = other.min, b1 = other.max;
					float[] depth = { Math.Min(a1.x - b0.x, b1.x - a0.x), Math.Min(a1.y - b0.y, b1.y - a0.y), Math.Min(a1.z - b0.z, b1.z - a0.z) };
					if (depth[0] <= -Touch || depth[1] <= -Touch || depth[2] <= -Touch) continue;
					if (other.isTrigger) {
						if (depth[0] > 0 && depth[1] > 0 && depth[2] > 0) triggers.Add(other);
						continue;
					}
					int axis = depth[0] < depth[1] ? (depth[0] < depth[2] ? 0 : 2) : (depth[1] < depth[2] ? 1 : 2);
					float mine = axis == 0 ? a0.x + a1.x : axis == 1 ? a0.y + a1.y : a0.z + a1.z;
					float theirs = axis == 0 ? b0.x + b1.x : axis == 1 ? b0.y + b1.y : b0.z + b1.z;
					Vector3 normal = Axis(axis, mine >= theirs ? 1 : -1);
					if (depth[axis] > 0) rb.transform.position += normal * depth[axis];
					float into = Vector3.Dot(rb.velocity, normal);
					if (into < 0) rb.velocity -= normal * into;
					Rigidbody otherBody = Body(other);
					Collision collision = new Collision {
						relativeVelocity = before - (otherBody != null ? otherBody.velocity : Vector3.zero),
						transform = other.transform,
						contacts = new[] { new ContactPoint { normal = normal, thisCollider = own } }
					};
					Player.Send(rb.gameObject, rb.touching.Contains(other) ? "OnCollisionStay" : "OnCollisionEnter", collision);
					touching.Add(other);
				}
			}
			foreach (Collider gone in rb.touching) {
				if (!touching.Contains(gone) && gone) {
					Player.Send(rb.gameObject, "OnCollisionExit", new Collision { transform = gone.transform, contacts = new ContactPoint[0] });
				}
			}
			foreach (Collider entered in triggers) {
				if (!rb.triggers.Contains(entered)) Player.Send(rb.gameObject, "OnTriggerEnter", entered);
			}
			rb.touching = touching;
			rb.triggers = triggers;
		}
	}
}
