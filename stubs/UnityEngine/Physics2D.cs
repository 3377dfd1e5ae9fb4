/*
 * Stand-in for the Unity engine, written from the game's calls: plain 2D physics. Bodies fall with
 * gravity and move by their velocity; a falling body lands on top of a solid collider and rests
 * there; nothing else pushes bodies apart. Colliders are boxes that neither turn nor scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Collider2D : Behaviour {
	public bool isTrigger;
	public Rigidbody2D attachedRigidbody {
		get {
			for (Transform t = transform; t != null; t = t.parent) {
				Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
				if (body != null) return body;
			}
			return null;
		}
	}
	internal virtual Vector2 min { get { return transform.position; } }
	internal virtual Vector2 max { get { return transform.position; } }
}

public class BoxCollider2D : Collider2D {
	public Vector2 size = new Vector2(1, 1);
	public Vector2 offset;
	internal override Vector2 min { get { return (Vector2)transform.position + offset - size / 2; } }
	internal override Vector2 max { get { return (Vector2)transform.position + offset + size / 2; } }
}

// Mass 1; a kinematic body ignores gravity and forces.
public class Rigidbody2D : Component {
	public Vector2 velocity;
	public float gravityScale = 1;
	public bool isKinematic;
	public void AddForce(Vector2 force) {
		if (!isKinematic) velocity += force * Physics2D.step;
	}
	/// <summary>
	/// The position is ignored, so no turning is added, unlike Unity, where a force off the centre
	/// of mass also gives torque.
	/// </summary>
	public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForce(force); }
}

public class Collision2D {
	public GameObject gameObject { get; internal set; }
}

public struct RaycastHit2D {
	public Collider2D collider;
	public Vector2 point;
	public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
}

public static class Physics2D {
	internal const float step = 0.02f;
	static readonly Vector2 gravity = new Vector2(0, -9.81f);
	static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

	static IEnumerable<Collider2D> Colliders(int layerMask) {
		return Engine.Active().SelectMany(g => g.components).OfType<Collider2D>()
			.Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);
	}

	// With no direction, the collider under the point that is nearest the camera.
	public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
		// Direction and distance are ignored: only colliders containing the origin match, and
		// point is the origin itself, unlike Unity, which casts along the ray.
		Collider2D hit = Colliders(layerMask)
			.Where(c => c.min.x <= origin.x && origin.x <= c.max.x && c.min.y <= origin.y && origin.y <= c.max.y)
			.OrderBy(c => c.transform.position.z).FirstOrDefault();
		return new RaycastHit2D { collider = hit, point = origin };
	}

	public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) {
		return Colliders(layerMask).FirstOrDefault(c => {
			float dx = Math.Max(Math.Max(c.min.x - point.x, point.x - c.max.x), 0);
			float dy = Math.Max(Math.Max(c.min.y - point.y, point.y - c.max.y), 0);
			return dx * dx + dy * dy <= radius * radius;
		});
	}

	static bool Dynamic(Collider2D c) { Rigidbody2D body = c.attachedRigidbody; return body != null && !body.isKinematic; }
	static bool Touch(Collider2D a, Collider2D b, float slack) {
		return a.min.x < b.max.x + slack && b.min.x < a.max.x + slack && a.min.y < b.max.y + slack && b.min.y < a.max.y + slack;
	}

	// One fixed step: move the bodies, land the falling ones, then send the contact messages.
	internal static void Step() {
		List<Collider2D> colliders = Colliders(~0).ToList();
		foreach (Rigidbody2D body in Engine.Active().SelectMany(g => g.components).OfType<Rigidbody2D>().Where(b => !b.isKinematic).ToList()) {
			body.velocity += gravity * body.gravityScale * step;
			float fall = body.velocity.y * step;
			body.transform.position += (Vector3)(body.velocity * step);
			if (body.velocity.y > 0) continue;
			foreach (Collider2D own in body.gameObject.components.OfType<Collider2D>().Where(c => c.enabled && !c.isTrigger))
				foreach (Collider2D other in colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body))
					if (Touch(own, other, 0) && own.min.y - fall >= other.max.y - 0.01f) {
						body.transform.position += new Vector3(0, other.max.y - own.min.y, 0);
						body.velocity = new Vector2(body.velocity.x, 0);
					}
		}
		var now = new HashSet<(Collider2D, Collider2D)>();
		foreach (Collider2D a in colliders.Where(Dynamic))
			foreach (Collider2D b in colliders)
				if (a.attachedRigidbody != b.attachedRigidbody && !now.Contains((b, a)) && Touch(a, b, 0.001f)) {
					now.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger, began = !touching.Contains((a, b)) && !touching.Contains((b, a));
					// Trigger pairs get only the enter message, and nothing is sent when a contact
					// ends, unlike Unity, which also sends OnTriggerStay2D and the Exit2D
					// messages.
					if (trigger && began) {
						Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
						Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
					} else if (!trigger) {
						string message = began ? "OnCollisionEnter2D" : "OnCollisionStay2D";
						Engine.Send(a.gameObject, message, new Collision2D { gameObject = b.gameObject });
						Engine.Send(b.gameObject, message, new Collision2D { gameObject = a.gameObject });
					}
				}
		touching = now;
	}
}
}
