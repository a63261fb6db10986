// Stand-in for Unity's engine: colliders, rigidbody, renderer, material and camera.
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public abstract Bounds bounds { get; }
		public abstract bool Raycast(Ray ray, out RaycastHit hit, float maxDistance);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Unlike Unity, these bounds ignore the transform's rotation and localScale. The box is
		/// always size in world units, centred at position plus center.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }

		// Slab test against the world box.
		public override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			Bounds b = bounds;
			Vector3 min = b.min, max = b.max, o = ray.origin, d = ray.direction;
			float near = 0, far = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > max[i])
						return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
				if (near > far)
					return false;
			}
			hit.point = ray.GetPoint(near);
			hit.distance = near;
			hit.collider = this;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		Material mat;

		public bool enabled = true;
		public Material material { get { return mat = mat ?? new Material(); } set { mat = value; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Unity returns the first enabled camera tagged MainCamera. This stub has no tags: it
		/// picks an enabled camera named Main Camera, or else any enabled camera.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera[] all = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
				return all.FirstOrDefault(c => c.name == "Main Camera") ?? all.FirstOrDefault();
			}
		}

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// The point at distance p.z in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * TanHalf * aspect, (p.y / Screen.height * 2 - 1) * TanHalf, 1) * p.z;
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(origin, origin - transform.position);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (l.z * TanHalf * aspect) + 1) / 2 * Screen.width, (l.y / (l.z * TanHalf) + 1) / 2 * Screen.height, l.z);
		}
	}
}
