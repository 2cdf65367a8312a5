// Stand-in for Unity 4's physics (not the real engine): rigidbodies integrate plainly, wheels touch the ground at y = 0, nothing else collides; written for this project's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's rigidbodies, colliders and raycasts with plain arithmetic. Each
	/// Physics.Step first lets every live WheelCollider drive its nearest rigidbody, then
	/// integrates every live Rigidbody under gravity and drag. Forces change the velocity at once
	/// through Change, scaled by fixedDeltaTime and mass, rather than being gathered for the next
	/// simulation step as in Unity. Rays can hit only the plane y = 0, and layer-collision settings
	/// are only stored.
	/// </summary>
	public sealed class Rigidbody : Component
	{
		Vector3 v = Vector3.zero, w = Vector3.zero;
		bool sleeping;

		public Vector3 velocity { get { return v; } set { v = value; sleeping = false; } }
		public Vector3 angularVelocity { get { return w; } set { w = value; sleeping = false; } }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 centerOfMass { get; set; } = Vector3.zero;
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
		public float maxAngularVelocity { get; set; } = 7f;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void Sleep() { sleeping = true; v = w = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 force, ForceMode mode) { velocity = v + Change(force, mode); }
		public void AddRelativeForce(Vector3 force) { AddRelativeForce(force, ForceMode.Force); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		/// <summary>
		/// The position is ignored, so no torque results; in Unity a force applied away from the
		/// center of mass also turns the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }

		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }
		/// <summary>
		/// Torque is divided by mass alone, with no inertia tensor as in Unity, so it acts as an
		/// angular copy of AddForce.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity = w + Change(torque, mode); }
		public void AddRelativeTorque(Vector3 torque) { AddRelativeTorque(torque, ForceMode.Force); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force); }

		// Falls off linearly to the radius (a radius of 0 reaches everywhere).
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 dir = worldCenterOfMass - (explosionPosition - Vector3.up * upwardsModifier);
			float distance = dir.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius) return;
			float f = explosionRadius > 0f ? explosionForce * (1f - distance / explosionRadius) : explosionForce;
			AddForce((distance > 0f ? dir / distance : Vector3.up) * f, mode);
		}

		Vector3 Change(Vector3 f, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: return f * (Time.fixedDeltaTime / m);
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / m;
				default: return f;
			}
		}

		internal void Integrate(float dt)
		{
			if (isKinematic || sleeping) return;
			if (useGravity) v += Physics.gravity * dt;
			v *= Math.Max(0f, 1f - drag * dt);
			transform.position = transform.position + v * dt;
			w *= Math.Max(0f, 1f - angularDrag * dt);
			if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
			float angle = w.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 0f) transform.rotation = Quaternion.AngleAxis(angle, w) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return FindBody(gameObject); } }

		// The nearest rigidbody on the object or up its parents.
		internal static Rigidbody FindBody(GameObject go)
		{
			for (Transform t = go.transform; (object)t != null; t = t.parentTransform)
			{
				Rigidbody body = t.go.GetComponent<Rigidbody>();
				if ((object)body != null) return body;
			}
			return null;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
	}

	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
	}

	public sealed class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}

	// Grounded while at or below y = 0. A grounded wheel holds its rigidbody up, its motor torque pushes it along world x, its brake slows it.
	public sealed class WheelCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float suspensionDistance { get; set; } = 0.3f;
		public float motorTorque { get; set; }
		public float brakeTorque { get; set; }
		/// <summary>
		/// Drive never reads this, so the wheel does not steer the body as a Unity wheel does;
		/// suspensionDistance likewise has no effect.
		/// </summary>
		public float steerAngle { get; set; }

		public bool isGrounded { get { return enabled && gameObject.activeInHierarchy && transform.position.y <= 0f; } }

		public float rpm
		{
			get
			{
				Rigidbody body = attachedRigidbody;
				return (object)body == null ? 0f : body.velocity.x / (2f * Mathf.PI * radius) * 60f;
			}
		}

		public bool GetGroundHit(out WheelHit hit)
		{
			// Here force stays 0 and collider stays null, whereas Unity fills both for a grounded
			// wheel.
			hit = new WheelHit();
			if (!isGrounded) return false;
			Vector3 p = transform.position;
			hit.point = new Vector3(p.x, 0f, p.z);
			hit.normal = Vector3.up;
			return true;
		}

		internal void Drive(float dt)
		{
			Rigidbody body = attachedRigidbody;
			if ((object)body == null || body.isKinematic || !isGrounded || radius <= 0f) return;
			float m = body.mass > 0f ? body.mass : 1f;
			Vector3 v = body.velocity;
			v.x += motorTorque / radius / m * dt;
			float brake = Math.Abs(brakeTorque) / radius / m * dt;
			v.x = v.x > 0f ? Math.Max(0f, v.x - brake) : Math.Min(0f, v.x + brake);
			if (motorTorque != 0f || brakeTorque != 0f || v.y < 0f) body.velocity = new Vector3(v.x, Math.Max(v.y, 0f), v.z);
			// The ground holds the body up: it stops sinking, stands on the wheel at y = 0 and stops spinning,
			// tipping about the wheel back onto its wheels (up toward world up) at most 360 degrees a second.
			body.position -= new Vector3(0f, transform.position.y, 0f);
			if (body.angularVelocity != Vector3.zero) body.angularVelocity = Vector3.zero;
			Vector3 up = body.transform.up;
			body.transform.RotateAround(transform.position, Vector3.Cross(up, Vector3.up), Math.Min(Vector3.Angle(up, Vector3.up), 360f * dt));
		}
	}

	public struct WheelHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float force;
		public Collider collider;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public float breakForce { get; set; } = float.PositiveInfinity;
		public float breakTorque { get; set; } = float.PositiveInfinity;
	}

	public sealed class FixedJoint : Joint { }

	public class Collision
	{
		public Vector3 relativeVelocity { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public Collider collider { get; internal set; }
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject ? gameObject.transform : null; } }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct ContactPoint
	{
		internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			this.point = point;
			this.normal = normal;
			this.thisCollider = thisCollider;
			this.otherCollider = otherCollider;
		}

		public Vector3 point { get; }
		public Vector3 normal { get; }
		public Collider thisCollider { get; }
		public Collider otherCollider { get; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public class Physics
	{
		static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
		static readonly HashSet<long> ignored = new HashSet<long>();

		public static Vector3 gravity { get; set; } = defaultGravity;

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore) { ignored.Add(Key(layer1, layer2)); ignored.Add(Key(layer2, layer1)); }
			else { ignored.Remove(Key(layer1, layer2)); ignored.Remove(Key(layer2, layer1)); }
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored.Contains(Key(layer1, layer2)); }

		static long Key(int a, int b) { return ((long)a << 32) | (uint)b; }

		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit hit; return Raycast(origin, direction, out hit, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit hit; return Raycast(origin, direction, out hit, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity); }

		// The only thing a ray can hit is the ground plane y = 0, from above: the scene's terrain, whose collider is its
		// first enabled mesh collider (none: no collider).
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d.y >= 0f || origin.y < 0f) return false;
			float t = origin.y / -d.y;
			if (t > distance) return false;
			hitInfo.point = origin + d * t;
			hitInfo.normal = Vector3.up;
			hitInfo.distance = t;
			hitInfo.collider = Engine.Live<MeshCollider>().Find(c => c.enabled);
			return true;
		}

		internal static void Restart()
		{
			gravity = defaultGravity;
			ignored.Clear();
		}

		internal static void Step(float dt)
		{
			if (dt <= 0f) return;
			foreach (WheelCollider wheel in Engine.Live<WheelCollider>()) wheel.Drive(dt);
			foreach (Rigidbody body in Engine.Live<Rigidbody>()) body.Integrate(dt);
		}
	}
}
