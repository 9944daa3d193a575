/*
 * Lets a thread node be cut. When an object carrying a ThreadCutter touches the node, the cutter
 * is told to cut and the controller splits the web at this node's index.
 */
using UnityEngine;

public class OnCollideWebNode : MonoBehaviour {

	
	private SpiderWebController spiderWebController;
	private SpiderWebMesh web;
	private int nNode = -1;
	
	public OnCollideWebNode(){}
	
	
	public SpiderWebController SpiderWebController {
		get {
			return spiderWebController;
		}
		set {
			spiderWebController = value;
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
	
	
	public SpiderWebMesh Web {
		get {
			return web;
		}
		set {
			web = value;
		}
	}
	
	
	void OnCollisionEnter(Collision collision) {
		 
		 ThreadCutter cutter = collision.collider.gameObject.GetComponent<ThreadCutter>();
		 // NNode stays -1 until it is assigned, so unassigned nodes and webs that are already
		 // split ignore cutters.
		 if (cutter!=null && !web.IsSplited
		  		&& SpiderWebController!=null
				&& NNode != -1) {
				
				cutter.CutThread();
				SpiderWebController.SplitThread(NNode, Web);
			
		 }	

	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
