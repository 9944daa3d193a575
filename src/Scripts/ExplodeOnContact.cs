using UnityEngine;

// A projectile that bursts where it hits: the explosion its target spawns.
public class ExplodeOnContact : MonoBehaviour
{
	public GameObject explosion;
}
