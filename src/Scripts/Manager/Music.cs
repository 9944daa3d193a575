using UnityEngine;

// The music of each level and of the menus, chosen in DataManager's level table.
public enum MusicEnum
{
	Menu,
	Forest,
	Pond,
	Caves
}

// The ambient sound of each level, chosen in DataManager's level table.
public enum SFXEnum
{
	Forest,
	Pond,
	Caves
}

// The music player under the DataManager: the current level's track (the menu's outside a level) on its AudioSource,
// at DataManager.MUSIC_MULTIPLIER of the music volume set.
[AddComponentMenu("- Enigma -/System/Music")]
public class Music : MonoBehaviour
{
	public AudioClip[] tracks = new AudioClip[0];	// one a MusicEnum value

	public void PlayCurrentLevelMusic()
	{
		DataManager dManager = transform.parent.GetComponent<DataManager>();
		int idRaw = dManager.GetCurrentRawLevel();
		int track = (int)(idRaw >= 0 ? dManager.GetMusicEnum(idRaw) : MusicEnum.Menu);
		if (track >= tracks.Length)
			return;
		audio.clip = tracks[track];
		audio.loop = true;
		SetVolume(dManager.GetConfigMusicVol());
		audio.Play();
	}

	public void SetVolume(float volume)
	{
		audio.volume = volume * DataManager.MUSIC_MULTIPLIER;
	}

	public void StopMusic()
	{
		audio.Stop();
	}

	public void PauseMusic()
	{
		audio.Pause();
	}

	public void ResumeMusic()
	{
		audio.Play();
	}
}
