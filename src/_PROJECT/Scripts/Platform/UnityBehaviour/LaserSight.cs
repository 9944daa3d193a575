/*
 * Draws a laser line from startPosition to endPosition, which other code sets, with a glow object
 * kept at the end point. Each LineObject owns a new GameObject carrying a two-point world-space
 * LineRenderer. activate and deactivate switch the renderers and glow, and Update redraws while
 * enabled. Start builds the parts only when Awake did not.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Spidy/Gadget/Laser Sight")]
public class LaserSight : MonoBehaviour {
	public Material material0;
	public Material material1;
	public Animation animationEffect;
	/// <summary>
	/// World-space endpoints, read on every Update while enabled.
	/// </summary>
	internal Vector3 startPosition = Vector3.zero;
	internal Vector3 endPosition = Vector3.zero;
	internal bool drawPointOfContact = false;
	bool laserEnabled = false;
	LineObject lineObject0;
	LineObject lineObject1;
	GameObject pointOfContact;


	/// <summary>
	/// The glow prefab is loaded from Resources by name and stays hidden until activate.
	/// </summary>
	public void Awake() {
		lineObject0 = new LineObject(material0, animationEffect);
		lineObject1 = new LineObject(material1, animationEffect);
		pointOfContact = (GameObject)Instantiate(Resources.Load("FX_LasserSight_GlowEnd"));
		pointOfContact.active = false;
		laserEnabled = false;
	}
	
	/// <summary>
	/// A non-null pointOfContact means Awake already built everything.
	/// </summary>
	void Start() {
		if(pointOfContact != null) {
			return;
		}
		lineObject0 = new LineObject(material0, animationEffect);
		lineObject1 = new LineObject(material1, animationEffect);
		pointOfContact = (GameObject)Instantiate(Resources.Load("FX_LasserSight_GlowEnd"));
		pointOfContact.active = false;
		laserEnabled = false;
	}
	
	void Update() {
		if(laserEnabled) {
			// Overrides the glow visibility set in activate on every frame, following
			// drawPointOfContact.
			pointOfContact.active = drawPointOfContact;
			draw();
		}
	}
	void draw() {
		lineObject0.draw(startPosition, endPosition);
		pointOfContact.transform.position = endPosition;
	}
	public void activate() {
		laserEnabled = true;
		lineObject0.line.renderer.enabled = true;
		pointOfContact.active = true;
	}
	public void deactivate() {
		laserEnabled = false;
		lineObject0.line.renderer.enabled = false;
		lineObject1.line.renderer.enabled = false;
		pointOfContact.active = false;
	}
	class LineObject {
		public LineRenderer line;
		GameObject gameObject;
		
		public LineObject(Material material, Animation animationEffect) {
			// Each line gets its own scene object named after its material, with width 0.5 and two
			// vertices, hidden until activate.
			gameObject = new GameObject("laser_" + material.name);
			if(gameObject == null) {
				return;
			}
			line = gameObject.AddComponent<LineRenderer>();
			line.useWorldSpace = true;
			line.SetWidth(0.5f, 0.5f);
			line.SetVertexCount(2);
			line.renderer.enabled = false;
			line.SetColors(Color.white, Color.white);
			line.renderer.material = material;
			Animation anim = gameObject.AddComponent<Animation>();
			anim = animationEffect;
			if(anim != null) {
				anim.Play();
			}
		}
		/// <summary>
		/// Does nothing without a renderer; vertex 0 takes the start point and vertex 1 the end
		/// point.
		/// </summary>
		public void draw(Vector3 start, Vector3 end) {
			if(line == null) {
				return;
			}
			line.SetPosition(0, start);
			line.SetPosition(1, end);
		}
	}
}
