/*
 * Shoots, hooks, resizes and breaks the spider's web threads. LaunchSpiderWeb raycasts, optionally
 * through a cone, and builds a SpiderWebMesh that is either hooked to the hit or launched free.
 * When that mesh's OnLaunched event fires, a hooked thread becomes lastWeb and the spider is
 * linked to it, while a free thread starts fading right away. Update advances live webs and
 * deletes finished fades. Start must run first, because it sets the shared ThreadNode settings and
 * creates the pool that launches use.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpiderWebController : MonoBehaviour {
		
	public enum SpidyWebState {
		SpidyWebFree,
		SpidyWebDraged,
		SpidyWebLaunched
	}
	
	private const float WIDTH_HILO = 0.5f;
	

	public float minLimitStart = -1000;
	public float maxLimitStart = 1000;
	public float minLimit = -5;
	public float maxLimit = 5;
	
	public float timeForLaunchWeb = 0.2f;
	
	public float SpiderWebMaxLaunchLength = 75;
	public float SpiderWebMaxLength = 75;
	public float SpiderWebMinLength = 4;
	public float ThreadNodeMass = 1;
	public float ThreadNodeDrag = 0.4f;
	public float SpidyDrag = 0.4f;
	public int SpiderWebShootCone = 40;
	
	/// <summary>
	/// Scales the shoot cone at run time; it is kept out of serialization so it starts at 1.
	/// </summary>
	[System.NonSerialized]
	public float SpiderWebShootConeFactor = 1f;
	
	public GameObject webShotFX;
	GameObject webShot;
	
	public GameObject webBreakFX;
	GameObject webBreak;
	
	public Material headGlowMaterial;
	public Material threadMaterial;
	public Material threadGlowMaterial;
	public Material dropMaterial;
	public Material dropGlowMaterial;
	public Material couplingMaterial;
	
	public bool disableSplitThread = false;
	
	public PhysicMaterial physicMaterial;
	
	public AudioClip LaunchWebAudio;
	public AudioClip BreakWebAudio;
	public AudioClip HookWebAudio;
	
	/// <summary>
	/// Velocity handed to the thread when OnLaunched fires: the caller's vel for hooked threads, or
	/// direction times 60 for free ones.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	private Vector3 linkPoint;
	
	private SpidyWebState state;
	/// <summary>
	/// The thread the spider hangs from. It also stays in webs until it is split or unlinked.
	/// </summary>
	internal SpiderWebMesh lastWeb;
	
	private CapsuleCollider capsuleCollider;
	private Transform boneLeg;
	private float collideCenterY;
	
	OnCollideDummyWeb onCollide;
	
	private List<SpiderWebMesh> webs = new List<SpiderWebMesh>();
	/// <summary>
	/// Broken or released threads that are still fading; each is deleted once FadeMaterials returns
	/// false.
	/// </summary>
	private List<SpiderWebMesh> fadeWebs = new List<SpiderWebMesh>();
	
	private HeadGlow headGlow = new HeadGlow();
	
	public GameObject thread_Obj;
	public GameObject drop_Obj;
	public SpiderWebPool spiderWebPool;
	
	public SpidyWebState State {
		get { return state;}
		set {
			state = value;
		}
	}
	
	void Start() {
		InitCollider();
		
		// ThreadNode settings are static, so every node of every web shares this controller and
		// these physics values.
		ThreadNode.SpiderWebController = this;
		ThreadNode.PhysicMaterial = physicMaterial;
		ThreadNode.NodeDrag = ThreadNodeDrag;
		ThreadNode.NodeMass = ThreadNodeMass;
		
		Singleton<Ground_BhvSpidy>.Instance.timeForLaunchWeb = timeForLaunchWeb;
		
		// The pool is created here, and every launch passes it to LaunchThread.
		spiderWebPool = gameObject.AddComponent<SpiderWebPool>();
		spiderWebPool.Init(thread_Obj, drop_Obj);
	}
	
	void Update () {
		for (int i = 0; i < webs.Count; i++) {
			SpiderWebMesh web = webs[i];
			web.Update(transform);
		}

		// The loop walks backwards so that removing the current entry does not skip the next one.
		for (int i = fadeWebs.Count-1; i >= 0; i--) {
			SpiderWebMesh web = fadeWebs[i];
			if (!web.FadeMaterials()) {
				fadeWebs.Remove(web);
				web.Delete();
			}
		}
		
		
		// At most two threads fade at once, and any extra are deleted from the front, where the
		// oldest sit.
		int MAX_WEBS_FADING = 2;
		while (fadeWebs.Count > MAX_WEBS_FADING) {
			SpiderWebMesh web = fadeWebs[0];
			fadeWebs.Remove(web);
			web.Delete();
		}
		
	}
	
	public void DestroyAllWebs() {
		
		while (fadeWebs.Count > 0) {
			SpiderWebMesh web = fadeWebs[0];
			fadeWebs.Remove(web);
			web.Delete();
		}
		
		while (webs.Count > 0) {
			SpiderWebMesh web = webs[0];
			webs.Remove(web);
			web.Delete();
		}
		
		if (lastWeb != null) {
			lastWeb.Delete();
			lastWeb = null;
		}
	}
	
	public void SplitThread(int nNode, SpiderWebMesh splitWeb) {
		if (disableSplitThread) return;
		
		// Only the thread the spider hangs from is split; cuts on other threads are ignored.
		if (lastWeb == splitWeb) {
			
			webBreak = (GameObject) Instantiate(webBreakFX, splitWeb.GetNode(nNode).transform.position, transform.rotation);
			webBreak.transform.parent = transform;
			
			SplitThread(nNode);
		}
	}
	
	/// <summary>
	/// A negative nNode skips the sound and the vibration. The thread is still moved from webs to
	/// the fading list, split, and unlinked without being deleted.
	/// </summary>
	public void SplitThread(int nNode) {
		
		if (lastWeb != null){
			if( BreakWebAudio != null && audio != null && nNode >= 0 )
			{
				audio.clip = BreakWebAudio;
				audio.Play();
			}

			// Vibration
			if ( nNode>=0)
				Globals.game.GetPad().SetVibration(0.6f, 0.1f);
			
			webs.Remove(lastWeb);
			lastWeb.StartFade();
			fadeWebs.Add(lastWeb);
			lastWeb.SplitThread(nNode);
			// false, because the thread is already fading and its deletion is left to the fade
			// list.
			UnLink(false);
		}
	}
	
	private void InitCollider() {
		
		boneLeg = transform.FindChild("Bip_Spidy/(B) Spidy_LegL_01/(B) Spidy_LegL_02/(B) Spidy_LegL_03/(B) Spidy_LegL_04");
		capsuleCollider = (CapsuleCollider)this.collider;
		collideCenterY = capsuleCollider.center.y;
		
		// The collision relay is added here, so InitCollider must run before Link or UnLink set
		// its Draged flag.
		onCollide = gameObject.AddComponent<OnCollideDummyWeb>();
		onCollide.Spidy = gameObject;
	}
	
	private void SaveState() {

	}
	
	public void UnLink() {
		UnLink(true);
	}

	/// <summary>
	/// removeThread true deletes the hooked thread at once. Either way, rotation is frozen on all
	/// axes again and collisions stop counting as web collisions.
	/// </summary>
	public void UnLink(bool removeThread) {
		if (lastWeb != null) {
			state = SpidyWebState.SpidyWebFree;
			if (removeThread) {
				lastWeb.Delete();
				webs.Remove(lastWeb);
			}
			lastWeb = null;
			
			rigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
			
			onCollide.Draged = false;
		}
	}
	
	/// <summary>
	/// Turns the spider to the z angle of the thread's last node. Freezing only X and Y rotation
	/// lets it swing around z while hanging.
	/// </summary>
	private void Link(SpiderWebMesh tela) {
		state = SpidyWebState.SpidyWebDraged;
		
		float lastAngle = tela.GetAngleLastNode();
		transform.eulerAngles = new Vector3(0,0,lastAngle);
		
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
		rigidbody.angularDrag = SpidyDrag;
		rigidbody.drag = SpidyDrag;
		
		onCollide.Draged = true;
		
		tela.LinkLastNode(gameObject);
	}
	
	public bool IsLinked() {
		if (state == SpidyWebState.SpidyWebDraged) {
			return true;
		}
		return false;
	}
	
	public Vector3 GetThreadVelocity() {
		if (lastWeb != null) {
			return lastWeb.GetVelocity();
		}
		return Vector3.zero;
	}
	
	public SpiderWebMesh GetLastWeb() {
		return lastWeb;
	}
	
	
	/// <summary>
	/// Forces reach the thread scaled down: (3,0,0) arrives as (2,0,0).
	/// </summary>
	public void AddForce(Vector3 fuerza) {
		if (lastWeb != null) {
			lastWeb.AddForce(fuerza/1.5f);
		}
	}
	
	public float GetAngleLastNode() {
		if (lastWeb != null) {
			return lastWeb.GetAngleLastNode();
		}
		return 0;
	}
	
	/// <summary>
	/// Lengthens the thread without passing SpiderWebMaxLength. At length 70 with max 75, an offset
	/// of 10 is clipped to 5; a thread already over the max is left unchanged.
	/// </summary>
	public void Down(float offset) {
		if (lastWeb != null) {
			float length = lastWeb.GetLength();
			if (length > SpiderWebMaxLength) {
				return;
			}
			if (length + offset > SpiderWebMaxLength) {
				offset = SpiderWebMaxLength -length;
			}
			lastWeb.ChangeLength(offset);
		}
	}
	
	/// <summary>
	/// A positive offset shortens the thread and a negative one is handed to Down. Shortening stops
	/// at SpiderWebMinLength: length 5, min 4 and offset 2 give an offset of 1, and if the room
	/// left is 0.03 or less nothing changes.
	/// </summary>
	public void Up(float offset) {
		if (offset == 0) {
			return;
		}
		
		if (offset < 0) { 
			Down(offset * -1);		
			return;
		}
		
		if (lastWeb != null) {
			float length = lastWeb.GetLength();
			if (length <= SpiderWebMinLength) {
				return;
			}
			
			if (length - offset < SpiderWebMinLength) {
				offset = length - SpiderWebMinLength;
				
				if (offset <= 0.03) {
					return;
				}
			}
			lastWeb.ChangeLength(-offset);
		}
	}
	
	
	public void LaunchSpiderWeb(Vector3 direction, Vector3 launchPos, Vector3 vel){
		LaunchSpiderWeb(direction, launchPos, vel, true);
	}
	
	public void LaunchSpiderWeb(Vector3 direction, Vector3 launchPos, Vector3 vel, bool useCone) {
		
		// Launch effect
		webShot = (GameObject)Instantiate(webShotFX, launchPos, transform.rotation);
		webShot.transform.parent = transform;
		      

		// The effect spawns at the given position, but all rays start in the z = 0 plane.
		launchPos.z = 0;
		RaycastHit hit;
		if (Raycast(launchPos, direction, out hit, useCone)) {
			Vector3 endPos = new Vector3(hit.point.x, hit.point.y, hit.point.z);
			if (hit.distance >= SpiderWebMinLength) {
				bool canLink = true;
				
				// A hit is hooked only if both ObjectUtils and HookBehaviour accept it. Otherwise
				// the thread still flies to the hit point, but it is launched free.
				if (!ObjectUtils.CanHook(hit.collider.gameObject)) {
					canLink = false;
				}
				
				if (HookBehaviour.CanHook(hit) == Vector3.zero) {
					canLink = false;
				}
				
				// force physics right at this frame
				if (IsKinematicOnThreadHit(hit.collider.gameObject)) {
					
					if (hit.rigidbody != null && IsKinematicOnThreadHit(hit.rigidbody.gameObject)) {
						hit.rigidbody.isKinematic = false;
						hit.rigidbody.WakeUp();
						hit.rigidbody.gameObject.SendMessage("HittedByThread", SendMessageOptions.DontRequireReceiver);
					}
					
					
					// do not hook fruits
					if (hit.rigidbody != null && hit.rigidbody.gameObject.GetComponent<Fruit>() != null) {
						canLink = false;
					}
				}
				
				if (!canLink) {
					LaunchThreadFree(hit, direction, launchPos, endPos );
				} else {
					
					velocity = vel;
					
					SpiderWebMesh web = LaunchThreadFixed(hit, hit.rigidbody, launchPos, endPos );
					State = SpidyWebState.SpidyWebLaunched;
					// Linking waits for the thread's OnLaunched event; until then the state is
					// SpidyWebLaunched.
					web.OnLaunched += new SpiderWebMesh.OnLaunchedDelegate(ThreadLaunchedFixed);
					webs.Add(web);
					
					if ( HookWebAudio != null && audio != null) {
						audio.clip = HookWebAudio;
						audio.Play();
					}
				}
			}
			return;
		}

		// Reached when no ray found a target at SpiderWebMinLength or farther. If a straight ray
		// hits nothing, a free thread is shot to full range; if it hits something nearer than the
		// minimum, nothing is launched.
		int layerMask = Layers.GetThreadLayerMask();
		if (!Physics.Raycast(launchPos, direction, out hit, SpiderWebMaxLaunchLength, layerMask)) {
			Vector3 endPos = launchPos + direction* SpiderWebMaxLaunchLength;
			LaunchThreadFree(hit, direction, launchPos, endPos);
		}
		return;
	}

	private void LaunchThreadFree(RaycastHit hit, Vector3 direction, Vector3 launchPos, Vector3 endPos) {
		velocity = direction * 60F;
		SpiderWebMesh web = LaunchThreadFixed(hit, null, launchPos, endPos);
		web.OnLaunched += new SpiderWebMesh.OnLaunchedDelegate(ThreadLaunchedFree);
		webs.Add(web);
	}
	
	/// <summary>
	/// Free threads use this too, with linkedTo null, so linkPoint holds the end of the latest
	/// launch whether it hooked or not.
	/// </summary>
	private SpiderWebMesh LaunchThreadFixed(RaycastHit hit, Rigidbody linkedTo, Vector3 launchPos, Vector3 endPos) {
		linkPoint = endPos;
		
		if ( LaunchWebAudio != null && audio != null) {
			audio.clip = LaunchWebAudio;
			audio.Play();
		}
		
		SpiderWebMesh web = new SpiderWebMesh();
		web.SetThreadPrefab(thread_Obj, drop_Obj);
		web.HitInfo = hit;
		web.DummyDraged = gameObject;
		web.LaunchThread(spiderWebPool, headGlowMaterial, threadMaterial, threadGlowMaterial, dropMaterial, dropGlowMaterial, couplingMaterial, launchPos, endPos);
		web.HitRigidbody = linkedTo;
		
		
		return web;
		
	}
	
	/// <summary>
	/// The previous hooked thread is moved to fading and split with -1. UnLink(false) then resets
	/// the state and constraints, so Link starts from a free spider.
	/// </summary>
	private void ThreadLaunchedFixed(SpiderWebMesh thread) {
		if (lastWeb != null) {
			webs.Remove(lastWeb);
			
			lastWeb.StartFade();
			fadeWebs.Add(lastWeb);
			
			lastWeb.SplitThread(-1);
		}
		UnLink(false);
		
		Link(thread);
		
		thread.SetVelocity(velocity);
		
		lastWeb = thread;
	}
	
	/// <summary>
	/// A free thread never links; it starts fading as soon as its launch ends.
	/// </summary>
	private void ThreadLaunchedFree(SpiderWebMesh thread) {
		webs.Remove(thread);
		
		thread.StartFade();
		fadeWebs.Add(thread);
		
		thread.SetVelocity(velocity);
	}
	
	private bool Raycast(Vector3 launchPos, Vector3 direction, out RaycastHit hit, bool useCone) {
		int layerMask = Layers.GetThreadLayerMask();

		// Half the cone in whole degrees. A cone of 40 with factor 1 gives 20, so rays at ±1
		// through ±19 degrees around z are tried after the straight ray.
		int maxCone = (int)(SpiderWebShootCone * SpiderWebShootConeFactor / 2f);

		if (Physics.Raycast(launchPos, direction, out hit, 
				SpiderWebMaxLaunchLength, layerMask)){
			if (hit.distance >= SpiderWebMinLength) {
				return true;
			}
		}
		
		if (!useCone) { // simple raycast (without cone)
			return false;
		}
		
		// cone raycast
		for (int i = 1; i < maxCone; i++){
			
			Quaternion rotDeg = Quaternion.Euler(0,0,i);
			Quaternion rotInvDeg = Quaternion.Euler(0,0,-i);
			
			Vector3 targetDir1 = rotDeg * direction;
			Vector3 targetDir2 = rotInvDeg * direction;
			
			// Of each pair, the ray pointing higher is tried first.
			if (targetDir1.y < targetDir2.y) { // always shoot upper thread first
				Vector3 tmp = new Vector3();
				tmp = targetDir1;
				targetDir1 = targetDir2;
				targetDir2 = tmp;
			}
			
			if (Physics.Raycast(launchPos, targetDir1, out hit, 
					SpiderWebMaxLaunchLength, layerMask)){
				if (hit.distance >= SpiderWebMinLength) {
					return true;
				}
			}
			
			if (Physics.Raycast(launchPos, targetDir2, out hit, 
					SpiderWebMaxLaunchLength, layerMask)){
				if (hit.distance >= SpiderWebMinLength) {
					return true;
				}
			}
		}

		// Resets hit so that a ray which hit nearer than the minimum is not passed back to
		// callers.
		hit = new RaycastHit();

		return false;
	}
	
	private bool IsKinematicOnThreadHit(GameObject go) {
		if (gameObject != null) {
			KinematicOnThreadHit kot = go.GetComponent<KinematicOnThreadHit>();
			if (kot != null) {
				return true;
			}
		}
		return false;
	}
	
	public Vector3 GetLinkPoint() {
		return linkPoint;
	}
	

}
