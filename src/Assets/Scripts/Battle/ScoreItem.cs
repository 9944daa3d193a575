/*
 * Floats a score number upward and fades the item out. SetScoreItemValue builds a number object
 * through the game's number factory at the stored position, and each frame that position rises and
 * the number follows it. If SetScoreItemValue runs before Start, the number sits at the zero
 * vector until the first Update.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/UI/Score item")]
public class ScoreItem : MonoBehaviour {
		
	public int scoreValue = 0;
	Vector3 position;
	GameObject objNumber;
	Color numberColor;
	public float verticalVelocity = 15; // Units per second
	
	// Use this for initialization
	void Start () {
		position = transform.position;
		// Moves the number 20 units toward negative z from the item.
		position.z -= 20.0f;
		if (renderer) numberColor = renderer.material.color;
	}
	
	// Update is called once per frame
	void Update () {
		// At 15 units per second and 60 frames per second, each frame lifts the number by about
		// 0.25 units.
		position.y += Time.deltaTime * verticalVelocity;
		UpdateNumber();
	}
	

	public void SetScoreItemValue(int newValue, float scale) {
		scoreValue = newValue;
		CreateNumber(scoreValue, scale);
	}
	
	void CreateNumber(int newValue, float scale) {
		
		if (Globals.game) {
			
			NumberFactory.NumberFormat format = new NumberFactory.NumberFormat();
			format.scale            = scale;
			format.characterSet     = NumberFactory.CharacterSet.GreenRed;
			format.animationClipName= "GUI_ScreenNumbers";
			format.alignement		= NumberFactory.Alignement.Center;
			
			objNumber = Globals.game.numberFactory.CreateNumberObject(newValue, format);
			
			objNumber.transform.position = position;
		}
		
	}
	
	void UpdateNumber () {
		
		if (objNumber) {
			objNumber.transform.position = position;
		}
		
		if (renderer) {
			// Alpha drops by 5 per second, so an alpha of 1 reaches 0 after 0.2 seconds, and the
			// clamp keeps it from going negative.
			numberColor.a -= Time.deltaTime * 5;
			numberColor.a = Mathf.Max(numberColor.a, 0);
			renderer.material.color = numberColor;
		}
	}
	
	void OnDestroy() {
		if (objNumber) {
			if (objNumber) {
				// If the factory exists, the digits go back to it and the number object is
				// destroyed; otherwise the number is only unlinked.
				if (Globals.game.numberFactory != null) {
					Globals.game.numberFactory.releaseDigits(objNumber);
					Destroy(objNumber.gameObject);
				} else {
					Globals.game.UnlinkChilds(objNumber);
				}
			}
		}
	}
}
