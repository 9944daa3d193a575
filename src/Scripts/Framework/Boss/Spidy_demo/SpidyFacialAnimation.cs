/*
 * Plays head-only facial clips over the body animation. Start limits Joy, Shock and Beaten to the
 * head bone and plays them once. The On and Set methods choose a clip and restart its clock, and
 * each BlendAnm call blends that clip and advances its time by hand.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Spidy/Facial animation")]
public class SpidyFacialAnimation : MonoBehaviour {

	/// <summary>
	/// -1 means no clip has been chosen; BlendAnm does nothing until SetAnimation sets this to 0.
	/// </summary>
	private float facialAnmTime = -1;
	private string facialAnmName = string.Empty;
	
	private static SpidyFacialAnimation instance = null;
	public static SpidyFacialAnimation Instance {
		get { return instance; }
	}


	public void Start () {

		// The last instance whose Start runs becomes the static Instance.
		instance = this;

		// Mixin bone
		Transform boneHead = transform.Find("Bip_Spidy/Bip_Spidy Pelvis/Bip_Spidy Spine/Bip_Spidy Neck/Bip_Spidy Head");
		if (boneHead!=null) {
			animation["Joy"].AddMixingTransform(boneHead);
			animation["Joy"].wrapMode = WrapMode.Once;
			
			animation["Shock"].AddMixingTransform(boneHead);
			animation["Shock"].wrapMode = WrapMode.Once;
			
			animation["Beaten"].AddMixingTransform(boneHead);
			animation["Beaten"].wrapMode = WrapMode.Once;
			
		}
	}

	public void BlendAnm(Animation animation) {
		if (facialAnmTime>=0) {
			animation.Blend(facialAnmName);
			animation[facialAnmName].time = facialAnmTime;
			facialAnmTime += Time.deltaTime;
		}
	}

	private void SetAnimation(string anmName) {
		facialAnmTime = 0;
		facialAnmName = anmName;
	}
	public void SetShockAnimation() {
		SetAnimation("Shock");
	}
	
	public void OnJoy() {
		SetJoyAnimation();
	}
	
	public void OnShock() {
		SetShockAnimation();
	}

	public void OnBeaten() {
		SetBeatenAnimation();
	}
	
	public void SetJoyAnimation() {
		SetAnimation("Joy");
	}

	public void SetBeatenAnimation() {
		SetAnimation("Beaten");
	}
}
