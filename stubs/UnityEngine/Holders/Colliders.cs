// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider and the 2D colliders: shapes held; the 3D ones answer ray tests in world space.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// Local-to-world of this collider's transform (position, rotation, lossy scale).
		internal Matrix4x4 LocalToWorld() { Transform t = transform; return Matrix4x4.TRS(t.position, t.rotation, t.lossyScale); }

		// The distance along the (normalised) ray to where it enters this shape; false when it misses or starts inside.
		internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal) { distance = 0f; normal = Vector3.zero; return false; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f; normal = Vector3.zero;
			Matrix4x4 m = LocalToWorld(), inv = m.inverse;
			if (inv == Matrix4x4.zero) return false;
			// The ray in the box's local space keeps the world parameter t, so t is the world distance.
			Vector3 o = inv.MultiplyPoint3x4(ray.origin), d = inv.MultiplyVector(ray.direction);
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			int axis = -1; float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1E-12f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > tNear) { tNear = t1; axis = i; sign = s; }
				if (t2 < tFar) tFar = t2;
				if (tNear > tFar || tFar < 0f) return false;
			}
			if (axis < 0 || tNear < 0f) return false;
			Vector3 n = Vector3.zero; n[axis] = sign;
			normal = (transform.rotation * n).normalized;
			distance = tNear;
			return true;
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f; normal = Vector3.zero;
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			Vector3 c = LocalToWorld().MultiplyPoint3x4(center), oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
			if (q <= 0f) return false;
			float disc = b * b - q;
			if (disc < 0f) return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0f) return false;
			distance = t;
			normal = (ray.GetPoint(t) - c).normalized;
			return true;
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}
}
