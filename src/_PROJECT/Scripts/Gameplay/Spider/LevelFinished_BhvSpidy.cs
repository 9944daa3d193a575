/*
 * Plays the spider's end-of-level sequence. Enter vibrates the pad, removes control, raises the
 * completion flags and stops motion. It then picks an end animation from the star result, points
 * the camera at the spider, unlinks the web, clears rotation and looks up the LevelCompletedLoad
 * component. Execute waits until that animation stops playing, then calls LevelFinished once,
 * which notifies the loader and opens the statistics screen. Because the state is a singleton, its
 * fields outlive each use: Enter resets levelFinished and Exit clears the animation name.
 */
using UnityEngine;

using MessageNamesSpawner = InfSpawner.MessageNames;

public class LevelFinished_BhvSpidy : Singleton<LevelFinished_BhvSpidy>, FSMState<SpidyController> {
	bool levelFinished = false;
	LevelCompletedLoad levelCompletedLoad = null;
	string m_levelCompleteAnim;
	/// <summary>
	/// Set in Enter before PutLevelFinishedAnimation runs, which reads the effect prefab and
	/// position from it.
	/// </summary>
	SpidyController spc;
	
	public void Enter(SpidyController spidy)
	{
		Globals.game.GetPad().SetVibration(1,1);

		spc = spidy;
		levelFinished = false;
		spidy.SetCanControl(false);
		spidy.isLevelFinished = true;
		Globals.game.bIsLevelCompleted = true;
		spidy.GetComponent<Rigidbody>().SetMaxAngularVelocity(0);
		spidy.ResetVelocity ();

		PutLevelFinishedAnimation(spidy);
		ZoomArea (spidy);
		
		SpiderWebController controler = spidy.gameObject.GetComponent<SpiderWebController>();
		if(controler.IsLinked())
			controler.UnLink(true);
		spidy.transform.rotation = Quaternion.identity;
		
		GameObject levelCGO;
		// If the object or the component is missing, Enter returns early; LevelFinished then skips
		// the loader but still shows statistics.
		levelCGO = GameObject.Find("LevelCompleted/LevelCompleted");
		if (levelCGO == null) {
			return;
		}
		
		levelCompletedLoad = levelCGO.GetComponent<LevelCompletedLoad>();
		if (levelCompletedLoad == null) {
			return;
		}
	}
	
	public void Execute(SpidyController spidy)
	{	
	
		bool animationFinished = false;
		// The animation counts as finished as soon as the clip CrossFaded in Enter is no longer
		// playing.
		if(!spidy.animation.IsPlaying(m_levelCompleteAnim))
		{	
			animationFinished = true;
		}		
	
		// The levelFinished guard makes LevelFinished run only once per entry.
		if (animationFinished && levelFinished == false) 
		{
			LevelFinished();
		}
		
		if(levelFinished == true && levelCompletedLoad)
		{
			levelCompletedLoad.levelFinished = true;
		}
	}

	public void Exit(SpidyController spidy)
	{
		m_levelCompleteAnim = string.Empty;
	}
		
	public void OnEvent(SpidyController spidy, ESpidyEvent e, object param)
	{

	}

	public void LevelFinished()
	{
		if (levelCompletedLoad != null)
		{
			levelCompletedLoad.LevelFinished();
			levelCompletedLoad.levelFinished = true;
		}
		
		Globals.game.ShowStatisticsScreen();
		levelFinished = true;
	}

	public void PutLevelFinishedAnimation(SpidyController spidy)
	{
		GameScoreInfo gameScoreInfo = null;
			gameScoreInfo = Globals.game.gameScoreInfo;
		
		
		long score = gameScoreInfo.GetScore();
		int minScore = Globals.mapInfoData.minMapScore;
		int maxScore = Globals.mapInfoData.maxMapScore;
		int numStars = gameScoreInfo.ComputeNumStars(minScore, maxScore, score);
	
		// With no stored star number, the target is 2 and the level counts as finished unless
		// exactly 1 star was earned. Otherwise the target is clamped to 2 to 5, and finishing
		// needs at least the target and more than 1 star. Example: target 3 and 4 stars count as
		// finished, and 4 > 3 picks the Perfect animation.
		bool fail = Globals.game.GetDataManagerStarsNumber() == 0;
		bool finished = true;
		if(numStars == 1) { // Only get star to finish first level
			finished = false;
		}
		int targetNumStars = 2;
		if (Globals.game.GetDataManagerStarsNumber() != 0) {
			targetNumStars = Globals.game.GetDataManagerStarsNumber();
			targetNumStars = Mathf.Clamp(targetNumStars,2,5);
			finished = (numStars >= targetNumStars) && (numStars > 1);
		}
		// The integer Random.Range excludes its upper bound, so num is 1, 2 or 3.
		int num = Random.Range(1,4);
		num = Mathf.Clamp(num, 1, 3);
		// The checks run in order: one star with no stored number plays Completed, an unfinished
		// level plays Failed, beating the target or reaching 5 stars plays Perfect, and anything
		// else plays Completed.
		if(fail && numStars == 1) {
			m_levelCompleteAnim = "_LevelCompleted_0" + num.ToString() + "_InGame";
		}
		else if(!finished) {
			m_levelCompleteAnim = "_LevelFailed_0" + num.ToString() + "_InGame";
		}
		else if(numStars > targetNumStars || numStars == 5) {
			m_levelCompleteAnim = "_LevelPerfect_0" + num.ToString() + "_InGame";
		}
		else {
			m_levelCompleteAnim = "_LevelCompleted_0" + num.ToString() +"_InGame";
		}
		
		// This if's for not showing the perfect fx in the 0 level
		bool isAZeroLevel = false;
		// A raw level index below 5 forces the Completed animation and suppresses the perfect
		// effect below.
		if(Globals.game.dManager != null && Globals.game.dManager.GetCurrentRawLevel() < 5) {
			m_levelCompleteAnim = "_LevelCompleted_0" + num.ToString() + "_InGame";
			isAZeroLevel = true;
		}

		spidy.animation.CrossFade(m_levelCompleteAnim);
		
		// Uses the same condition as the Perfect animation choice.
		if (numStars == 5 || numStars > targetNumStars)
		{
			if (spc.FXPerfectStageEffectPrefab != null && !isAZeroLevel)
			{
				GameObject fxperfect = (GameObject)Object.Instantiate(spc.FXPerfectStageEffectPrefab, spc.perfectStageEffectPos, spc.transform.rotation);
			}
		}
	}
	
	public void ZoomArea(SpidyController spidy)
	{
		// Retargets the scrolling camera onto the spider.
		CameraScrolling camera = Camera.main.gameObject.GetComponent<CameraScrolling>();
		camera.SetTarget(spidy.transform);
	}
}
