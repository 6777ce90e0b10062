// Stand-in for the engine (Unity): plain 2D physics. Each step, every simulated body on an active
// object gains gravity and moves by its velocity; colliders are boxes centred on their objects.
// When a body's box starts to overlap another collider, both objects get OnTriggerEnter2D if
// either is a trigger, else OnCollisionEnter2D; OnTriggerExit2D when they part. There is no
// collision response: the scripts stop their own bodies.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Step(float dt) {
			List<GameObject> active = Engine.SceneObjects().Where(go => go.activeInHierarchy).ToList();
			List<Collider2D> colliders = active.SelectMany(go => go.components.OfType<Collider2D>()).ToList();
			List<Rigidbody2D> bodies = active.SelectMany(go => go.components.OfType<Rigidbody2D>()).Where(b => b.simulated).ToList();
			foreach (Rigidbody2D body in bodies) {
				body.velocity += gravity * body.gravityScale * dt;
				body.transform.position += (Vector3)(body.velocity * dt);
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			foreach (Collider2D a in bodies.SelectMany(b => b.gameObject.components.OfType<Collider2D>())) {
				foreach (Collider2D b in colliders) {
					if (a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds) && !now.Contains((b, a))) {
						now.Add((a, b));
					}
				}
			}
			foreach ((Collider2D a, Collider2D b) in now.Where(p => !touching.Contains(p) && !touching.Contains((p.Item2, p.Item1))).ToList()) {
				if (a.isTrigger || b.isTrigger) {
					Engine.Send(a.gameObject, "OnTriggerEnter2D", true, b);
					Engine.Send(b.gameObject, "OnTriggerEnter2D", true, a);
				} else {
					Engine.Send(a.gameObject, "OnCollisionEnter2D", true, new Collision2D(b));
					Engine.Send(b.gameObject, "OnCollisionEnter2D", true, new Collision2D(a));
				}
			}
			foreach ((Collider2D a, Collider2D b) in touching.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToList()) {
				if (!a.destroyed && !b.destroyed && (a.isTrigger || b.isTrigger)) {
					Engine.Send(a.gameObject, "OnTriggerExit2D", true, b);
					Engine.Send(b.gameObject, "OnTriggerExit2D", true, a);
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool simulated = true;
		public float gravityScale = 1;
	}

	public abstract class Collider2D : Behaviour {
		public bool isTrigger;

		public abstract Bounds bounds { get; }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);

		public override Bounds bounds {
			get { return new Bounds(transform.position, new Vector3(size.x, size.y, 0)); }
		}
	}

	// What a collision message tells: the other object.
	public class Collision2D {
		public Collider2D collider { get; }

		public Collision2D(Collider2D other) {
			collider = other;
		}

		public GameObject gameObject {
			get { return collider.gameObject; }
		}

		public Transform transform {
			get { return collider.transform; }
		}
	}
}
