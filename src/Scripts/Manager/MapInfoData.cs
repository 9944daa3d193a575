using UnityEngine;

// The running level's figures: its score range and par time from DataManager's level table, and what the player did in it.
[AddComponentMenu("- Enigma -/System/Map Info Data")]
public class MapInfoData : MonoBehaviour
{
	public int minMapScore;
	public int maxMapScore;
	public int parMapTimeSeconds;
	public int maxNumItemsToCollect;

	internal long challengeMapScore;
	internal int challengeNumStars;
	internal float mapTimeSeconds;
	internal int numRespawns;
	internal int numCollectedItems;
	internal int numHighValueCollectedItems;

	void Awake()
	{
		Globals.mapInfoData = this;
	}

	void Start()
	{
		GameObject obj = GameObject.Find("DataManager");
		if (obj != null)
		{
			DataManager dManager = obj.GetComponent<DataManager>();
			int idRaw = dManager.GetCurrentRawLevel();
			if (idRaw >= 0)
			{
				minMapScore = dManager.fixedData.GetMinMapScores(idRaw);
				maxMapScore = dManager.fixedData.GetMaxMapScores(idRaw);
				parMapTimeSeconds = dManager.fixedData.GetparMapTimeSeconds(idRaw);
			}
		}
	}

	void Update()
	{
		mapTimeSeconds += Time.deltaTime;
	}
}
