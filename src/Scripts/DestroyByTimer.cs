 /*
  * Destroys its game object once the component has been enabled for longer than secondsToDestroy.
  * If destroyEffect is set, it first spawns that effect under the game's instance container. With
  * startDisabled the count waits until EnableComponent is called, because Update runs only while
  * the component is enabled.
  */
 using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Destroy by time")]
public class DestroyByTimer : MonoBehaviour {
	
	public float secondsToDestroy;
	public bool startDisabled;
	public GameObject destroyEffect;
	
	private float timer; 
	
	// Use this for initialization
	void Start () 
	{
	    this.enabled = !startDisabled;
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;
		if(timer > secondsToDestroy)
		{
			DestroyObject();
		}
	}
	
	public void EnableComponent()
	{
		this.enabled = true; 
	}
	
	private void DestroyObject()
	{
		if(destroyEffect != null)
		{
			GameObject go = (GameObject)Instantiate(destroyEffect, transform.position, transform.rotation);
			go.transform.parent = Globals.game.instancesTransform;
		}
		Destroy(this.gameObject);
	}
}
