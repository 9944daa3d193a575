/*
 * Relays the spider's collisions as messages. A hit by an object with contact damage becomes a
 * ReceiveDamageByContact message carrying a DamageInfo. Otherwise, while dragged, the raw
 * collision goes to OnCollideInWeb.
 */
using UnityEngine;

public class OnCollideDummyWeb : MonoBehaviour {

	private GameObject spidy;
	private bool draged;

	
	public OnCollideDummyWeb(){}
	
	public bool Draged {
		get {
			return draged;
		}
		set {
			draged = value;
		}
	}
	
	public GameObject Spidy {
		get {
			return spidy;
		}
		set {
			spidy = value;
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		
		GameObject collidedWith = collision.collider.gameObject;
		
		// The damage check comes first, so a damaging hit while dragged is not also reported as a
		// web collision.
		if (Spidy != null && collidedWith.GetComponent<InflilctDamageOnContact>()!=null) {
			InflilctDamageOnContact damageOnContact = collidedWith.GetComponent<InflilctDamageOnContact>();
			DamageInfo damageInfo = new DamageInfo(damageOnContact.instantKill, damageOnContact.damagePoints, collidedWith, collision.contacts[0].normal);
			Spidy.SendMessage("ReceiveDamageByContact", damageInfo);
		} else if (Spidy != null && Draged) {
			Spidy.SendMessage("OnCollideInWeb", collision );
		}
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
}
