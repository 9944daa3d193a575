/*
 * Builds one physics node of a web thread: a GameObject with a rigidbody held to the XY plane, an
 * optional box collider with its collision scripts, and a hinge joint that ties the previous node
 * to this one. CreateNode constructs the node, initializes it and hands its GameObject to the
 * thread through AddChild. The static controller, material, drag and mass are shared by every
 * node, and the controller must be set before CreateNode because InitNode reads its joint limits.
 * Delete removes the node's joint and drops its thread reference but leaves the GameObject in
 * place.
 */
using UnityEngine;

public class ThreadNode {
	private const int SOLVER_ITERATION_COUNT = 10;

	private static SpiderWebController spiderWebController;

	private static float nodeDrag= 10.4f;
	private static float nodeMass= 1.0f;

	public static SpiderWebController SpiderWebController {
		get {
			return spiderWebController;
		}
		set {
			spiderWebController = value;
		}
	}

	private static PhysicMaterial physicMaterial;
	private GameObject node;
	private SpiderWebMesh thread;

	/// <summary>
	/// Stays -1 until CreateNode assigns it; InitNode uses it for the GameObject name and to choose
	/// the joint limits.
	/// </summary>
	private int nNode = -1;

	public static bool IsLastNode = false;

	public SpiderWebMesh Thread {
		get {
			return thread;
		}
		set {
			thread = value;
		}
	}

	public GameObject GameObject {
		get {
			return node;
		}
		set {
			node = value;
		}
	}

	public static PhysicMaterial PhysicMaterial {
		get {
			return physicMaterial;
		}
		set {
			physicMaterial = value;
		}
	}

	public static float NodeDrag {
		get {
			return nodeDrag;
		}
		set {
			nodeDrag = value;
		}
	}

	public static float NodeMass {
		get {
			return nodeMass;
		}
		set {
			nodeMass = value;
		}
	}

	public int NNode {
		get {
			return nNode;
		}
		set {
			nNode = value;
		}
	}
	
	public ThreadNode() {
	}

	/// <summary>
	/// lastNode must be the node created just before this one; when it is null, no rotation and no
	/// joint are set up, so the first node of a thread is not linked to anything.
	/// </summary>
	public static ThreadNode CreateNode(SpiderWebMesh thread, bool addCollider, Vector3 nodePosition, float sizeSegment,  float angleCollider, int nNode, ThreadNode lastNode) {
		ThreadNode node = new ThreadNode();
		node.Thread = thread;
		node.NNode = nNode;
		node.InitNode(addCollider, nodePosition, sizeSegment, angleCollider, lastNode);
		
		thread.AddChild(node.GameObject);


		return node;
	}
	private void AddParent(GameObject parent){
		if (parent != null) {
			node.transform.parent = parent.transform;
		}
	}
	private void InitNode(bool addCollider, Vector3 nodePosition, float sizeSegment, float angleCollider, ThreadNode lastNode){
		// The name is one-based, so node index 0 becomes "SpiderwebNode1".
		node = new GameObject ("SpiderwebNode"+(NNode + 1));

		// The Z rotation also turns the box collider, whose Y size is the segment length.
		if (lastNode != null) {
						node.transform.eulerAngles = new Vector3 (0, 0, angleCollider);
				}

		node.transform.position = nodePosition;
		node.layer = Layers.Spidy;

		ConfigureRigidBody ();

		if (addCollider) {
			AddCollider(sizeSegment);
		}
		
		float minLimit = SpiderWebController.minLimitStart;
		float maxLimit = SpiderWebController.maxLimitStart;
		bool useLimit = true;		

		// Indices 0 and 1 keep the start limits, and every node from index 2 on uses the general
		// limits.
		if (NNode > 1) {
			minLimit = SpiderWebController.minLimit;
			maxLimit = SpiderWebController.maxLimit;
			
		}
		
		if (lastNode != null) {
			// The joint is added to the previous node's GameObject and connected to this node's
			// rigidbody, so each joint lives on the earlier node of a pair.
			AddJoint(lastNode.GameObject, node.rigidbody, Vector3.zero, useLimit, minLimit, maxLimit);			
		}
	}
	
	
	
	private void ConfigureRigidBody(){		
		Rigidbody rigidBody = (Rigidbody)node.AddComponent(typeof(Rigidbody));
		// Only X/Y movement and rotation about Z stay free, which matches the Z axis given to
		// every hinge.
		rigidBody.constraints =  RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		rigidBody.drag = NodeDrag;
		rigidBody.angularDrag = NodeDrag;
		rigidBody.solverIterationCount = SOLVER_ITERATION_COUNT;
		rigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		rigidBody.mass = NodeMass;
		rigidBody.useGravity = true;
			
	}
	
	
	private void AddCollider(float sizeSegment){

			// The collision script receives the controller, the thread and this node's index.
			OnCollideWebNode onCollideWebNode = node.AddComponent<OnCollideWebNode> ();
			onCollideWebNode.SpiderWebController = SpiderWebController;
			onCollideWebNode.Web = thread;
			onCollideWebNode.NNode = NNode;
			
			BoxCollider boxCollider = node.AddComponent<BoxCollider> ();
			// Size is in local space: 0.25 wide, the segment length tall and 1 deep.
			boxCollider.size = new Vector3 (0.25f, sizeSegment, 1);
			boxCollider.material = physicMaterial;

	
			node.AddComponent<OnCollideDummyWeb> ();
		

	}
	

	
	/// <summary>
	/// If the GameObject already has a HingeJoint, its anchor, axis and limits are left as they are
	/// and only connectedBody is replaced. JointLimits is a struct, so the copy is edited and then
	/// assigned back.
	/// </summary>
	public void AddJoint(GameObject node, Rigidbody linkedTo, Vector3 anchor, bool useLimits, float minLimit, float maxLimit){

	
		HingeJoint hj = node.GetComponent<HingeJoint> ();
		if (hj == null) {
			hj = (HingeJoint)node.AddComponent (typeof(HingeJoint));	
			hj.anchor = anchor;
			hj.axis = new Vector3 (0, 0, 1);
			JointLimits limits = hj.limits;
			limits.min = minLimit;
			limits.max = maxLimit;
			
			hj.limits = limits;
			
			hj.useLimits = useLimits;
		

		}
		hj.connectedBody = linkedTo;

	}
	
	public HingeJoint GetJoint(){
		if (node != null) {
			return node.hingeJoint;
		
		}
		
		return null;
	
	}
	
	/// <summary>
	/// The joint on this node links it to the following node, so removing it cuts the chain at that
	/// point.
	/// </summary>
	public void DeleteJoint(){
		
			HingeJoint hj = GetJoint ();
			if(hj != null)
		{
				Object.Destroy(hj);
		
			}
	}
	public void Delete(){
		DeleteJoint ();
		thread = null;
	}
	
	
}
