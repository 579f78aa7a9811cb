// Stand-in for Unity's UnityEngine.Rigidbody2D and the 2D physics values (PhysicsMaterial2D, RaycastHit2D, Collision2D, ContactPoint2D); Physics2D.Step moves the bodies.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity, gravityScale = 1f, mass = 1f;
		[SerializeField] bool kinematic;
		internal Vector2 force, shift;

		public Rigidbody2D() { Physics2D.bodies.Add(this); Physics2D.epoch++; }
		internal override void OnEngineDestroy() { Physics2D.bodies.Remove(this); Physics2D.epoch++; base.OnEngineDestroy(); }
		internal bool Live { get { return !destroyed && go != null && !go.isAsset && go.activeInHierarchy; } }
		internal bool Dynamic { get { return !kinematic && Live; } }

		// Going kinematic stops the body; the game reads the speeds before and writes them back before going dynamic again.
		public bool isKinematic
		{
			get { return kinematic; }
			set { if (value && !kinematic) { velocity = Vector2.zero; angularVelocity = 0; } kinematic = value; }
		}
		// A force acts over the next fixed step (no torque: rotation is not simulated).
		public void AddForce(Vector2 f) { force += f; }
		public void AddForceAtPosition(Vector2 f, Vector2 position) { force += f; }
	}

	public class PhysicsMaterial2D : Object { }

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float fraction;
	}

	public struct ContactPoint2D
	{
		public Vector2 normal;
	}

	/// <summary>A solid contact as seen by one object: everything here describes the other one.</summary>
	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
	}
}
