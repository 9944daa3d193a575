/*
 * Turns contact with a damage-dealing object into a ReceiveDamageByContact message on this object.
 * The damaging object is removed when it is marked to destroy itself.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Spidy/Damge receiver")]
public class SpidyDamage : MonoBehaviour {

	void Start () {
	
	}
	
	void OnCollisionEnter(Collision collision) {
		InflilctDamageOnContact damageOnContact = collision.collider.GetComponent<InflilctDamageOnContact>();
		if (damageOnContact != null) {
			
			// Touch damage uses the game-wide damageOnTouch value instead of the object's own
			// points.
			int damagePoints = damageOnContact.touchDamage ? Globals.game.damageOnTouch : damageOnContact.damagePoints;
			
			Vector3 normal = transform.position - collision.contacts[0].point;
			DamageInfo damageInfo = new DamageInfo(
				damageOnContact.instantKill, 
				damagePoints, 
				collision.gameObject, 
				normal);
			
			SendMessage("ReceiveDamageByContact", damageInfo);

			if (damageOnContact.destroySelf) {
				damageOnContact.DestroyObject();
				Object.Destroy(collision.collider.gameObject);
			}


		}
	}
}
