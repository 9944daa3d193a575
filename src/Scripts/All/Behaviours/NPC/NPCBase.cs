/*
 * Common base for NPC behaviours. Subclasses call OnNPCBaseAwake and OnNPCBaseUpdate from their
 * own Awake and Update, then use the cached sound and animation components. The virtual hooks do
 * nothing by default, and IsReadyToLaunch returns true.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/NPC/Characters/NPCBase")]
public class NPCBase : MonoBehaviour
{	
	internal SoundCatalog soundCatalog;
	internal Animation animationCatalog;

	[HideInInspector]
	public Transform focus;

	#region http://docs.unity3d.com/Documentation/ScriptReference/MonoBehaviour.html

	public void OnNPCBaseAwake()
	{
		this.soundCatalog = GetComponent<SoundCatalog>();
		if (this.soundCatalog == null)
			this.soundCatalog = GetComponentInChildren<SoundCatalog>();
		this.soundCatalog.OnAwake();
		
		// Uses this object's legacy Animation if it has one, or else the first Animation among its
		// children.
		this.animationCatalog = this.animation != null ? this.animation : GetComponentInChildren<Animation>();

		if(focus == null) 
			focus = GameObject.Find ("Player Spidy").transform;


    }

	public void OnNPCBaseUpdate() { }

    #endregion
	
	public void PlaySound(string soundName, bool loop = false)
	{
		soundCatalog.PlaySound(soundName, loop);
	}

	public virtual void Launch()
	{
	}

	public virtual bool IsReadyToLaunch()
	{
		return true;
	}

	public virtual void AwakeNPC(){
	}
	
	public virtual void OnRespawn(){
		
	}

	public virtual void ChangeState(int idState)
	{
	}
}
