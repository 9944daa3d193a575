/*
 * Component that holds contact-damage settings for an NPC and spawns its destroy effect on
 * request.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/NPC/Inflict damage on contact")]
public class InflilctDamageOnContact : MonoBehaviour
{
	public bool touchDamage = false;
	//Types of death
	   public bool destroySelf = false;


    public int damagePoints = 1;
    public bool instantKill = true;
    public GameObject destroyEffect;

    private GameObject go = null;
    /// <summary>
    /// Spawns destroyEffect at this object's position and rotation, under the game's instances
    /// transform. With no effect set it does nothing.
    /// </summary>
    public void DestroyObject()
    {
        if (this.destroyEffect != null)
        {
            go = (GameObject)Instantiate(this.destroyEffect, this.transform.position, this.transform.rotation);
            go.transform.parent = Globals.game.instancesTransform;
        }
    }


}
