using UnityEngine;

[AddComponentMenu("- Enigma -/NPC/Termite Queen Damage sensor")]
public class TermiteQueenDamageSensor : MonoBehaviour {
	
	private TermiteQueenDamageReceiver tqdr;
	
	// Use this for initialization
	void Awake ()
	{
		tqdr = transform.parent.GetComponent<TermiteQueenDamageReceiver>();
	}
	
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Raises the trigger enter event
	/// </summary>
	/// <param name='other'>
	/// Other
	/// </param>
	void OnTriggerEnter(Collider other) {
		
		if( tqdr.IsAlive() )
		{
			if( (other.gameObject.tag == "EnemyHitter") &&
			    (other.gameObject.layer != Layers.IgnoreCollisions) )
			{
				tqdr.OnSensorActivation(other);
			}
		}
	}
}
