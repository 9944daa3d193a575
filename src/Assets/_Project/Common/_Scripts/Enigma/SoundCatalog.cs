using UnityEngine;

// Sound Catalog: Lets set a dictionary of sounds names, to be called from code by a label.
[AddComponentMenu("- Enigma -/NPC/SoundCatalog")]
public class SoundCatalog : MonoBehaviour
{
	public AudioClip[] audioClips;
	
	public void OnAwake()
	{
		if(audio == null)
		{
			gameObject.AddComponent("AudioSource");
		}
	}
	
	public void PlaySound(string soundName, bool loop)
	{
		if(audio == null)
		{
			return;
		}
		
		AudioClip playClip = null;
		foreach(AudioClip clip in audioClips)
		{
			if(clip != null && clip.name == soundName)
			{
				playClip = clip;
				break;
			}
		}
		
		if(playClip != null)
		{
			audio.clip = playClip;
			
			if(loop)
			{
				audio.loop = true;		
			}
			else
			{
				audio.loop = false;		
			}
			
			audio.Play();
		}
	}
}
