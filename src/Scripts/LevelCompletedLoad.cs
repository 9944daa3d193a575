using UnityEngine;

// The "level completed" banner: it plays its animation when the level is finished.
public class LevelCompletedLoad : MonoBehaviour
{
	public bool levelFinished = false;

	public void LevelFinished()
	{
		levelFinished = true;
		if (animation != null)
			animation.Play();
	}
}
