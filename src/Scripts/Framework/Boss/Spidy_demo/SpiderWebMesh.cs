using UnityEngine;
using System.Collections.Generic;

// One thread of web shot by Spidy: a chain of ThreadNodes from the launch point to the hit point.
public class SpiderWebMesh {
	public delegate void OnLaunchedDelegate(SpiderWebMesh thread);

	public event OnLaunchedDelegate OnLaunched;

	private const float SEGMENT_SIZE = 2.5f;
	private const float LAUNCH_SPEED = 200f;
	private const float FADE_TIME = 1f;

	public RaycastHit HitInfo;
	public Rigidbody HitRigidbody;
	public GameObject DummyDraged;
	public bool IsSplited;

	private GameObject threadPrefab;
	private GameObject dropPrefab;
	private SpiderWebPool pool;
	// head glow, thread, thread glow, drop, drop glow, coupling: this thread's own copies, faded with it
	private Material[] materials;

	private Vector3 launchPos;
	private Vector3 endPos;
	private float launchedDistance;
	private GameObject head;

	// node 0 is at the hit point, the last one next to Spidy
	private List<ThreadNode> nodes = new List<ThreadNode>();
	private List<GameObject> children = new List<GameObject>();
	private List<GameObject> threads = new List<GameObject>();
	private List<GameObject> drops = new List<GameObject>();
	private float length;
	private bool linked;
	private int splitNode = -1;
	private float alpha = 1f;

	public void SetThreadPrefab(GameObject thread, GameObject drop) {
		threadPrefab = thread;
		dropPrefab = drop;
	}

	// The head flies from launchPos to endPos; once there the thread is built and OnLaunched fires.
	public void LaunchThread(SpiderWebPool pool, Material headGlowMaterial, Material threadMaterial, Material threadGlowMaterial, Material dropMaterial, Material dropGlowMaterial, Material couplingMaterial, Vector3 launchPos, Vector3 endPos) {
		this.pool = pool;
		materials = new Material[] { headGlowMaterial, threadMaterial, threadGlowMaterial, dropMaterial, dropGlowMaterial, couplingMaterial };
		for (int i = 0; i < materials.Length; i++) {
			// These are copied because fading changes their alpha, and shared materials would fade
			// every thread using them.
			materials[i] = new Material(materials[i]);
		}
		this.launchPos = launchPos;
		this.endPos = endPos;
		head = Take(dropPrefab, materials[0]);
		head.transform.position = launchPos;
	}

	public void AddChild(GameObject child) {
		children.Add(child);
	}

	public void Update(Transform spidy) {
		if (head != null) {
			float distance = Vector3.Distance(launchPos, endPos);
			// The head moves LAUNCH_SPEED units a second, so 50 units take 0.25 s. OnLaunched
			// fires only once, since head is null afterwards.
			launchedDistance += LAUNCH_SPEED * Time.deltaTime;
			head.transform.position = Vector3.Lerp(launchPos, endPos, launchedDistance / distance);
			if (launchedDistance < distance) {
				return;
			}
			pool.Release(dropPrefab, head);
			head = null;
			Build(spidy.position);
			if (OnLaunched != null) {
				OnLaunched(this);
			}
		}
		Place();
	}

	// Nodes every SEGMENT_SIZE from the hit point towards Spidy, the last one one to two segments from him;
	// the first one, in the surface hit, without a collider.
	private void Build(Vector3 spidyPos) {
		Vector3 direction = spidyPos - endPos;
		length = direction.magnitude;
		direction.Normalize();
		// There is at least one node. E.g. length 12 gives 4 nodes, the last one 7.5 from the hit,
		// leaving 4.5 to Spidy.
		int count = Mathf.Max(1, (int)(length / SEGMENT_SIZE));
		for (int i = 0; i < count; i++) {
			AddNode(endPos + direction * SEGMENT_SIZE * i, direction);
		}
	}

	private void AddNode(Vector3 position, Vector3 direction) {
		ThreadNode last = nodes.Count > 0 ? nodes[nodes.Count - 1] : null;
		nodes.Add(ThreadNode.CreateNode(this, last != null, position, SEGMENT_SIZE, Angle(direction), nodes.Count, last));
		threads.Add(Take(threadPrefab, materials[1], materials[2]));
		// The first drop, at the hit point, shows the coupling material.
		drops.Add(nodes.Count == 1 ? Take(dropPrefab, materials[5]) : Take(dropPrefab, materials[3], materials[4]));
	}

	/// <summary>
	/// The node, thread and drop lists are indexed alike and must shrink together.
	/// </summary>
	private void RemoveLastNode() {
		int last = nodes.Count - 1;
		children.Remove(nodes[last].GameObject);
		Object.Destroy(nodes[last].GameObject);
		pool.Release(threadPrefab, threads[last]);
		pool.Release(dropPrefab, drops[last]);
		nodes.RemoveAt(last);
		threads.RemoveAt(last);
		drops.RemoveAt(last);
	}

	private GameObject Take(GameObject prefab, params Material[] objMaterials) {
		GameObject obj = pool.Take(prefab);
		obj.renderer.materials = objMaterials;
		return obj;
	}

	// Each thread piece from its node to the next one (to Spidy from the last node while linked, none across the cut).
	private void Place() {
		for (int i = 0; i < nodes.Count; i++) {
			Vector3 from = nodes[i].GameObject.transform.position;
			Vector3 to = from;
			if (i == nodes.Count - 1) {
				if (linked) {
					to = DummyDraged.transform.position;
				}
			} else if (i != splitNode) {
				to = nodes[i + 1].GameObject.transform.position;
			}
			Transform thread = threads[i].transform;
			thread.position = (from + to) * 0.5f;
			thread.eulerAngles = new Vector3(0, 0, Angle(to - from));
			thread.localScale = new Vector3(1, Vector3.Distance(from, to), 1);
			drops[i].transform.position = from;
		}
	}

	// The z angle that turns the up axis against the direction (0 for a thread hanging straight down).
	private static float Angle(Vector3 direction) {
		return Vector3.Angle(Vector3.down, direction) * Mathf.Sign(direction.x);
	}

	public GameObject GetNode(int nNode) {
		return nodes[nNode].GameObject;
	}

	public Vector3 GetFirstNodePosition() {
		return nodes[0].GameObject.transform.position;
	}

	public float GetAngleLastNode() {
		return Angle(DummyDraged.transform.position - nodes[nodes.Count - 1].GameObject.transform.position);
	}

	// The first node is held at the hit point (moving with the body hit), the last one joined to the dummy.
	public void LinkLastNode(GameObject dummy) {
		DummyDraged = dummy;
		Rigidbody first = nodes[0].GameObject.rigidbody;
		first.isKinematic = true;
		if (HitRigidbody != null) {
			first.transform.parent = HitRigidbody.transform;
		}
		linked = true;
		LinkDummy(DummyDraged.transform.position - nodes[nodes.Count - 1].GameObject.transform.position);
	}

	// Puts the dummy at the rest of the length from the last node, in the direction given, and joins them there.
	private void LinkDummy(Vector3 direction) {
		ThreadNode last = nodes[nodes.Count - 1];
		// This is the rest beyond the nodes, e.g. length 12 with 4 nodes gives 4.5.
		DummyDraged.transform.position = last.GameObject.transform.position + direction.normalized * (length - (nodes.Count - 1) * SEGMENT_SIZE);
		last.AddJoint(last.GameObject, DummyDraged.rigidbody, Vector3.zero, true, ThreadNode.SpiderWebController.minLimit, ThreadNode.SpiderWebController.maxLimit);
	}

	// Cut after node nNode (-1: only from the dummy); the dummy is let go either way.
	public void SplitThread(int nNode) {
		IsSplited = true;
		splitNode = nNode;
		if (nNode >= 0) {
			nodes[nNode].DeleteJoint();
		}
		nodes[nodes.Count - 1].DeleteJoint();
		linked = false;
	}

	public float GetLength() {
		return length;
	}

	// Lengthens (offset > 0) or shortens the thread at the dummy's end, adding or taking away nodes there.
	public void ChangeLength(float offset) {
		length += offset;
		Vector3 direction = (DummyDraged.transform.position - nodes[nodes.Count - 1].GameObject.transform.position).normalized;
		// Keeps the rest between one and two segments. E.g. length 12 with 4 nodes plus 1 gives a
		// rest of 5.5, so a node is added and the rest becomes 3. Node 0 is never removed.
		while (length - (nodes.Count - 1) * SEGMENT_SIZE >= 2 * SEGMENT_SIZE) {
			AddNode(nodes[nodes.Count - 1].GameObject.transform.position + direction * SEGMENT_SIZE, direction);
		}
		while (nodes.Count > 1 && length - (nodes.Count - 1) * SEGMENT_SIZE < SEGMENT_SIZE) {
			RemoveLastNode();
		}
		LinkDummy(direction);
	}

	public Vector3 GetVelocity() {
		return nodes[nodes.Count - 1].GameObject.rigidbody.velocity;
	}

	public void SetVelocity(Vector3 velocity) {
		foreach (ThreadNode node in nodes) {
			node.GameObject.rigidbody.velocity = velocity;
		}
	}

	// The swing's impulse (already scaled by the frame's time) acts on the body hanging from the thread.
	public void AddForce(Vector3 force) {
		DummyDraged.rigidbody.AddForce(force, ForceMode.Impulse);
	}

	public void StartFade() {
		alpha = 1f;
	}

	// Lowers the materials' alpha; false once they are clear.
	public bool FadeMaterials() {
		// With FADE_TIME at one second, a thread clears one second after StartFade.
		alpha -= Time.deltaTime / FADE_TIME;
		foreach (Material material in materials) {
			Color color = material.color;
			color.a = Mathf.Max(alpha, 0);
			material.color = color;
		}
		Place();
		return alpha > 0;
	}

	/// <summary>
	/// Returns pooled objects to the pool and destroys the node objects and this thread's material
	/// copies. Handlers on OnLaunched stay attached.
	/// </summary>
	public void Delete() {
		if (head != null) {
			pool.Release(dropPrefab, head);
			head = null;
		}
		foreach (GameObject obj in threads) {
			pool.Release(threadPrefab, obj);
		}
		foreach (GameObject obj in drops) {
			pool.Release(dropPrefab, obj);
		}
		foreach (GameObject obj in children) {
			Object.Destroy(obj);
		}
		foreach (Material material in materials) {
			Object.Destroy(material);
		}
		threads.Clear();
		drops.Clear();
		children.Clear();
		nodes.Clear();
		linked = false;
	}
}
