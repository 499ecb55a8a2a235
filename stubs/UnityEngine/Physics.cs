// Stand-in for the Unity engine: plain rigid bodies, sphere colliders, rays, particles, audio and cameras.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag = 0f, angularDrag = 0.05f;
		Vector3 force, torque;

		public void AddRelativeForce(Vector3 relativeForce) => force += transform.rotation * relativeForce;
		public void AddRelativeTorque(Vector3 relativeTorque) => torque += transform.rotation * relativeTorque;

		internal void Step(float dt)
		{
			// No gravity is applied, unlike Unity, where a Rigidbody uses gravity by default.
			velocity = (velocity + force / mass * dt) * Mathf.Clamp01(1f - drag * dt);
			// Torque is divided by mass here, where Unity uses the body's inertia tensor.
			angularVelocity = (angularVelocity + torque / mass * dt) * Mathf.Clamp01(1f - angularDrag * dt);
			force = torque = Vector3.zero;
			transform.position += velocity * dt;
			transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * dt, angularVelocity) * transform.rotation;
		}
	}

	public class SphereCollider : Component
	{
		public float radius = 0.5f;
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public float distance;
		public SphereCollider collider;
	}

	public static class Physics
	{
		static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

		/// <summary>Moves the bodies, then tells both sides of each pair of spheres that has just begun to overlap.</summary>
		internal static void Step()
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) body.Step(Time.fixedDeltaTime);
			SphereCollider[] colliders = Object.FindObjectsOfType<SphereCollider>();
			var now = new HashSet<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					SphereCollider a = colliders[i], b = colliders[j];
					if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
					if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					// Only the messages are sent; the bodies are not pushed apart as Unity's
					// solver would push them.
					Collide(a, b);
					Collide(b, a);
				}
			}
			touching = now;
		}

		static void Collide(SphereCollider self, SphereCollider other)
		{
			var contact = new ContactPoint { normal = (self.transform.position - other.transform.position).normalized };
			Engine.Send(self.gameObject, "OnCollisionEnter", new Collision { contacts = new[] { contact } });
		}

		/// <summary>The nearest sphere along the ray; a sphere that holds the ray's start is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = maxDistance };
			Vector3 d = direction.normalized;
			foreach (SphereCollider sphere in Object.FindObjectsOfType<SphereCollider>())
			{
				Vector3 o = origin - sphere.transform.position;
				float b = Vector3.Dot(o, d), c = Vector3.Dot(o, o) - sphere.radius * sphere.radius;
				if (c <= 0f || b * b < c) continue;
				float distance = -b - System.MathF.Sqrt(b * b - c);
				if (distance < 0f || distance > hitInfo.distance) continue;
				hitInfo = new RaycastHit { distance = distance, collider = sphere };
			}
			return hitInfo.collider != null;
		}
	}

	public static class LayerMask
	{
		static List<string> layers = new List<string>();

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layer in layerNames)
			{
				if (!layers.Contains(layer)) layers.Add(layer);
				mask |= 1 << layers.IndexOf(layer);
			}
			return mask;
		}
	}

	public struct ParticleCollisionEvent
	{
	}

	public class ParticleSystem : Component
	{
		int collidesWith;
		List<GameObject> hits = new List<GameObject>();

		public struct CollisionModule
		{
			internal ParticleSystem system;
			public int collidesWith { get => system.collidesWith; set => system.collidesWith = value; }
		}

		public CollisionModule collision => new CollisionModule { system = this };

		/// <summary>Sends each particle along the system's forward; each object hit hears of it once.</summary>
		public void Emit(int count)
		{
			hits.Clear();
			// Every particle is an instant ray; collidesWith is ignored.
			for (int i = 0; i < count; i++)
			{
				if (Physics.Raycast(transform.position, transform.forward, out RaycastHit hit, float.PositiveInfinity)) hits.Add(hit.collider.gameObject);
			}
			foreach (GameObject target in hits.Distinct().ToList()) Engine.Send(target, "OnParticleCollision", gameObject);
		}

		public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
		{
			collisionEvents.Clear();
			collisionEvents.AddRange(hits.Where(h => h == go).Select(h => new ParticleCollisionEvent()));
			return collisionEvents.Count;
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>No sound device: it keeps its state.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false when the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Camera : Behaviour
	{
	}
}
