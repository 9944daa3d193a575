/*
 * Mosquito that uses the flying-bug base unchanged except for InZone, which zeroes the rigidbody's
 * velocity when told it has left its zone.
 */
using UnityEngine;



[AddComponentMenu("- Enigma -/NPC/Characters/HarmfulMosquito")]
public class HarmfulMosquito : FlyingBugBase
{
    //**** MONOBEHAVIOUR METHODS
    
    public HarmfulMosquito(){
    }

	//**** IAEntity interface 
	override public void InZone(bool swInZone)
	{
		if(!swInZone)
		{
			rigidbody.velocity = new Vector3(0,0,0);
		}
	}
	
}
