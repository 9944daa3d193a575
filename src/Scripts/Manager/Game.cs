/*
 * Central scene controller: Awake registers this instance in Globals.game, uses the DataManager
 * when one exists, takes the Pad from it or makes its own, and finds the HUD, score, screen and
 * player objects by name or type. Most calls into DataManager are guarded, so the scene also runs
 * without it; the class then updates the pad itself, loads scenes directly and keeps every
 * statistics and challenge screen. Update ticks the message manager and takes score away once per
 * second through GameScoreInfo. GameScoreInfo keeps the running total, the part earned since the
 * last checkpoint, and the star thresholds derived from a map's minimum and maximum score.
 */
using System;
using UnityEngine;
using Enigma;

[AddComponentMenu("- Enigma -/System/Game")]
public class Game : MonoBehaviour
{
	public string mainMenuScene;
	public string[] gameScenes;
	
	public int damageOnTouch = 34;
	
	public float scoreFibonacciMultiplier = 0.5f;
	public float timeForDisableFibonacci = 0.5f;
	
	private int targetFrameRate = 60;
	
	[NonSerialized] public GameScoreInfo gameScoreInfo;
	public int					currentMapIndex;
	
	/// <summary>
	/// Comes from DataManager when present, otherwise created in Awake; handed out through GetPad.
	/// </summary>
	[NonSerialized] private Pad				pad;
	
	[NonSerialized] public NumberFactory	numberFactory;
	[NonSerialized] public EnergyBar		energyBar;
	[NonSerialized] public InGameScreen		inGameScreen;
	[NonSerialized] public IconicTipScreen	iconicTipScreen;
	[NonSerialized] public TrophyDemoScreen	trophyDemoScreen;

	[NonSerialized] public Transform		instancesTransform;
	[NonSerialized] public SpawnPointManager spawnPointManager;
	[NonSerialized] public bool				SpawnPointManagerOnInitializing = true;
	
	[NonSerialized] public bool				bIsLevelCompleted = false;
	
	
	[NonSerialized] public DataManager		dManager;	
	
	[NonSerialized] public Trophies			trophies;	
	
	[NonSerialized] public RichPresence presence;
	/// <summary>
	/// Time scale saved by PauseGame and put back by ResumeGame.
	/// </summary>
	private float lastTimeScale;
	private bool isGamePaused = false;

	/// <summary>
	/// Awake finds all four statistics variants. With a DataManager, every variant except the one
	/// matching the current raw level is then destroyed. ShowStatisticsScreen and
	/// GetStatisticsScreen repeat the same selection rule.
	/// </summary>
	private StatisticsScreen				statisticsScreen = null;
	private StatisticsScreen				statisticsScreenFinal = null;
	private StatisticsScreen				statisticsScreenTraining = null;
	private StatisticsScreen				statisticsScreenTraining5 = null;
	
	/// <summary>
	/// Awake finds all three challenge variants. With a DataManager, every variant except the one
	/// matching the current raw level is then destroyed.
	/// </summary>
	private ChallengeScreen					challengeScreen = null;
	private ChallengeScreen					challengeScreenTraining = null;
	private ChallengeScreen					challengeScreenFinalLevel = null;
	
	/// Inst manager
	private InstancesManager InstManager;
	
	/// SpidyController
	private SpidyController spidyContr;
	
	/// EnergyBar
	private EnergyBar m_energyBar;

	private	GameObject m_fewEnergy1stWarningEffect;
	private	GameObject m_fewEnergy2ndWarningEffect;
	private	GameObject m_activePowerUp;
	
	/// <summary>
	/// Seconds carried toward the next once-per-second score deduction in Update.
	/// </summary>
	private float accumElapsedTime;
	
	void	Awake()
	{
		Application.targetFrameRate = targetFrameRate;
		
		// Registered before any lookup in Awake, so Globals.game refers to this instance from here
		// on.
		Globals.game = this;		
		
		GameObject	obj;

		obj = GameObject.Find("DataManager");
		if( obj != null )
		{
			dManager = obj.GetComponent<DataManager>();
		}
		
		// Without a DataManager a fresh Pad is made here, and Update drives it each frame.
		if( dManager == null )
			pad = new Pad();
		else
			pad = dManager.GetPad();
			
		pad.SetGameMode();
		
		/// Search for the spawnpoints and store a link on the script
		GameObject SpPointGameObj = GameObject.Find("CheckPoints");
		if( SpPointGameObj )
		{
			spawnPointManager = SpPointGameObj.transform.GetComponent<SpawnPointManager>();
		}
		
		numberFactory = (NumberFactory)FindObjectOfType( typeof(NumberFactory) );			
		energyBar = (EnergyBar)FindObjectOfType( typeof(EnergyBar) );
		
		InitStatisticsScreenLinks();
		InitChallengeScreenLinks();
		
		inGameScreen = (InGameScreen)FindObjectOfType( typeof(InGameScreen) );
		iconicTipScreen = (IconicTipScreen)FindObjectOfType( typeof(IconicTipScreen) );
		trophyDemoScreen = (TrophyDemoScreen)FindObjectOfType( typeof(TrophyDemoScreen) );
		trophies = (Trophies)FindObjectOfType( typeof(Trophies) );
        presence = (RichPresence)FindObjectOfType( typeof(RichPresence) );
		
		
		// A TotalScore object carrying a ScoreInterface must exist, since every score change is
		// written to that component.
		gameScoreInfo = new GameScoreInfo(GameObject.Find("TotalScore"),this);
		GameObject tmpObject = GameObject.Find("Instances");
		GameObject scenaryBase = GameObject.Find("Scenary_Base");
		// When no Instances object exists, one is created under Scenary_Base, which must then be
		// present.
		if (tmpObject == null) {
			// we need to create the instance object
			instancesTransform = new GameObject().transform;
			instancesTransform.name = "Instances";
			instancesTransform.parent = scenaryBase.transform;
		} else {
			instancesTransform = tmpObject.transform;
		}
		
		
		// Starting at 1 means the first Update already passes the one-second threshold and makes
		// the first deduction.
		accumElapsedTime = 1;
		
		// Music, effects volume and vibration come from the DataManager configuration; without it
		// vibration is switched off.
		if (dManager) {
			
			dManager.PlayMusic();
			AudioListener.volume = dManager.GetConfigSFXVol();
			pad.SetVibration(dManager.GetConfigVibration());
		} else {
			pad.SetVibration(false);
		}
		
		// Player Spidy must exist and have children named FX_PowerUpFewEnergy1stWarning and
		// FX_PowerUpFewEnergy2ndWarning, found relative to its transform.
		obj = GameObject.Find("Player Spidy");
		spidyContr = (SpidyController)obj.GetComponent(typeof(SpidyController));
		m_energyBar = (EnergyBar)FindObjectOfType( typeof(EnergyBar) );
		m_activePowerUp = GameObject.Find("ActivePowerUp");
		
		m_fewEnergy1stWarningEffect = spidyContr.transform.Find("FX_PowerUpFewEnergy1stWarning").gameObject;
		m_fewEnergy2ndWarningEffect = spidyContr.transform.Find("FX_PowerUpFewEnergy2ndWarning").gameObject;
		
		// With a DataManager, the PreCaching prefab is instantiated and at once deactivated
		// together with all its children.
		GameObject newObject = dManager ? GameObject.Instantiate(dManager.PreCaching) as GameObject : null;
		if (newObject != null) {
			newObject.SetActiveRecursively(false);
		}
	}
	
	void	Start()
	{
		GameObject obj = GameObject.Find("DebugMenu");
		if( obj != null )
		{
			DestroyImmediate( obj );
		}
		obj = null;
		
		// In the PressDemo state the pad's idle time is reset when the level starts.
		if (dManager != null && dManager.gameState == DataManager.GameState.PressDemo)
		{
			pad.ResetIdleTime();
		}
		
		/// Start instancing manager
		InstManager = this.gameObject.AddComponent("InstancesManager") as InstancesManager;
		
		if (dManager != null) 
		{
			dManager.InitPCPDLevel();			
		}		
	}
	
	/// Returns the instance manager object
	public InstancesManager GetInstancesManager()
	{
		return InstManager;
	}
	
	/// SetupAllAnimations
	public void SetupAllAnimations()
	{	
		// Set all animations to the optimal mode
		Animation[] animations = FindObjectsOfType( typeof( Animation ) ) as Animation[];		
		// Clip-bounds culling lets each animation stop updating when its clip bounds are outside
		// the view.
		foreach( Animation a in animations )
		{
			a.cullingType = AnimationCullingType.BasedOnClipBounds;			
		}
	}

	private	void	OnDrawGizmos()
	{
		// OnDrawGizmos also runs in the editor, so Globals.game is set here outside play mode as
		// well.
		Globals.game = this;
	}
	
	private	void	Update()
	{
		// With a DataManager present the pad is not updated here.
		if (dManager == null) 
		{
			GetPad().Update();
		}
		MessageManager.Instance.Update();
		
		// Subtracting one second instead of resetting keeps the leftover fraction, so 1.02 becomes
		// 0.02 and deductions stay on a one-second rhythm. Nothing is taken at score zero or after
		// level completion, and AddScore clamps the total at zero.
		accumElapsedTime += Time.deltaTime;
		if( accumElapsedTime > 1.0f )
		{
			accumElapsedTime--;
			
			if (gameScoreInfo.GetScore() > 0 && !Globals.game.bIsLevelCompleted)
			{
				gameScoreInfo.AddScore(-Globals.game.gameScoreInfo.scoreLostBySecond);
			}
		}
		
	}
	
	public void LoadCommonDataLevel()
	{
	}
	
	public string GetLevelName(int levelIdx)
	{
		// levelIdx must be a valid index into gameScenes.
		return gameScenes[levelIdx];
	}
	
	/// <summary>
	/// Picks the level after the current one through DataManager; does nothing without it.
	/// </summary>
	public void LoadNextLevel()
	{
		if (dManager != null) {
			if (dManager.GetCurrentEnv() != DataManager.ENVIRONMENT.NONEMAX) {
				int nextLevelIndex = dManager.GetNextLevelIndex(dManager.GetCurrentEnv(), dManager.GetCurrentEnvLevel(), true);
				int rawLevel = dManager.GetRawLevelId(dManager.GetCurrentEnv(), nextLevelIndex);
				// When the next level's raw id is one of the listed values, the step is taken a
				// second time, skipping that level.
				if (rawLevel == 9 || rawLevel == 14 || rawLevel == 21 || rawLevel == 29 || rawLevel == 34 || rawLevel == 40 || rawLevel == 45 || rawLevel == 53 || rawLevel == 58 || rawLevel == 63 || rawLevel == 69 || rawLevel == 73) {
					nextLevelIndex = dManager.GetNextLevelIndex(dManager.GetCurrentEnv(), nextLevelIndex, true);			
				}

				// A next index not greater than the current one means this environment has no
				// later level, so the game state decides where to go.
				if (nextLevelIndex > dManager.GetCurrentEnvLevel()) {
					dManager.LoadLevel(dManager.GetCurrentEnv(), nextLevelIndex);
				} else {
					if (dManager.gameState == DataManager.GameState.Full ||
						dManager.gameState == DataManager.GameState.Dlc1 ||
						dManager.gameState == DataManager.GameState.Dlc2 ||
						dManager.gameState == DataManager.GameState.DlcAll) {
						
						// From environment level 24, FOREST, POND and CAVES continue to scenes 7,
						// 8 and 9. Any other environment at level 24 loads nothing, and any other
						// level returns to the main menu.
						if (dManager.GetCurrentEnvLevel() == 24) {
							switch (dManager.GetCurrentEnv()) {
							case DataManager.ENVIRONMENT.FOREST:
								dManager.LoadLevel(7);
								break;
							case DataManager.ENVIRONMENT.POND:
								dManager.LoadLevel(8);
								break;
							case DataManager.ENVIRONMENT.CAVES:
								dManager.LoadLevel(9);
								break;
							}
						} else {
							dManager.LoadLevel((int)DataManager.MAP.MENU_MAINMENU);
						}
					} else if (dManager.gameState == DataManager.GameState.PressDemo) {
						// PressDemo moves to the next environment enum value and ends at the main
						// menu when that value is NONEMAX. Level 0 is used when available,
						// otherwise the next available index after 0.
						DataManager.ENVIRONMENT nextEnvironment = dManager.GetCurrentEnv() + 1;
						if (nextEnvironment == DataManager.ENVIRONMENT.NONEMAX) {
							dManager.LoadLevel((int)DataManager.MAP.MENU_MAINMENU);
						} else {
							int nextL = 0;
							if (!dManager.IsMapAvailable(nextL, true))
							{
								nextL = dManager.GetNextLevelIndex(nextEnvironment, 0, true);
							}
							dManager.LoadLevel(nextEnvironment, nextL);
						}
					} else if (dManager.gameState == DataManager.GameState.Trial) {
						// The Trial state always continues to scene 10.
						dManager.LoadLevel(10);
					}
				}
			} else {
				dManager.LoadLevel((int)DataManager.MAP.MENU_MAINMENU);
			}
			
		}
	}
	
	public void LoadPrevLevel()
	{
		if (dManager != null) {
		
			if (dManager.GetCurrentEnv() != DataManager.ENVIRONMENT.NONEMAX) {
			
				int prevLevelIndex = dManager.GetPrevLevelIndex(dManager.GetCurrentEnv(), dManager.GetCurrentEnvLevel(), true);
			
				// Mirrors LoadNextLevel: an index not below the current one means no earlier level
				// here. Full and DLC states then go to the menu. Other states step to the previous
				// environment value and use the index GetPrevLevelIndex gives from 0, or the menu
				// when that value is NONEMAX.
				if (prevLevelIndex < dManager.GetCurrentEnvLevel()) {
					dManager.LoadLevel(dManager.GetCurrentEnv(), prevLevelIndex);
				} else {
					if (dManager.gameState == DataManager.GameState.Full ||
						dManager.gameState == DataManager.GameState.Dlc1 ||
						dManager.gameState == DataManager.GameState.Dlc2 ||
						dManager.gameState == DataManager.GameState.DlcAll) {
						
						dManager.LoadLevel((int)DataManager.MAP.MENU_MAINMENU);
					} else {
						DataManager.ENVIRONMENT prevEnvironment = dManager.GetCurrentEnv() - 1;
					
						if (prevEnvironment == DataManager.ENVIRONMENT.NONEMAX) {
							dManager.LoadLevel((int)DataManager.MAP.MENU_MAINMENU);
						} else {
							prevLevelIndex = dManager.GetPrevLevelIndex(prevEnvironment, 0, true);
							dManager.LoadLevel(prevEnvironment, prevLevelIndex );
						}						
					}
				}
			} else {
				dManager.LoadLevel((int)DataManager.MAP.MENU_MAINMENU);
			}
		}
	}
	
	public void RestartLevel()
	{
		
		if (dManager != null) {
		
			// Reloads the current level's scene through DataManager, otherwise the scene Unity has
			// loaded.
			dManager.LoadLevel(dManager.currentLevel.GetScnLevel());
			
		} else {
			
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	public void OnDestroy()
	{
		// MessageManager.Instance is ticked by Update and shut down here together with this Game.
		MessageManager.Instance.OnDestroy();
	}
	
	public void PauseGame()
	{
		// Time scale becomes 1/1000 = 0.001 rather than zero, so time still advances very slowly.
		// The guard keeps a second call from overwriting lastTimeScale with the paused scale. Pad
		// vibration stops on the first call.
		if (!isGamePaused) {
			lastTimeScale = Time.timeScale;
			Time.timeScale = 1 / GetPauseInvScale();
			isGamePaused = true;
			
			if (GetPad() != null) {
				GetPad().SetVibration(0, 0);
			} 
		}
	}
	

	
	public void ScaleAllChildObjectsAnimationsToPauseMode(GameObject obj)
	{
	 	// A speed of 1000 cancels the 0.001 pause time scale, since 1000 × 0.001 = 1, so
	 	// animations under obj keep their normal rate while paused.
	 	float   nPauseScale = GetPauseInvScale();

		Animation[] anims = obj.transform.GetComponentsInChildren<Animation>();
		foreach ( Animation anim in anims )
			foreach ( AnimationState anim2 in anim )
	        			anim2.speed = nPauseScale;
		
	}	
	
	public void ResumeGame()
	{
		// Does nothing unless paused; restores the scale saved by PauseGame.
		if (isGamePaused) {
			Time.timeScale = lastTimeScale;
			isGamePaused = false;
		}
	}
	
	public float GetPauseInvScale()
	{
		return 1000.0f;
	}
	
	public bool IsGamePaused()
	{
		return isGamePaused;
	}

	
	
	public GameObject FindSceneObject(string strName)
	{
		return GameObject.Find( strName );
	}
	

	public long GetDataManagerHighScore()
	{
		// These DataManager wrappers return 0 or do nothing when no DataManager was found.
		if (dManager != null) {
			return dManager.GetInGameHighScore();
		}
		return 0;
	}
	
	public void SetDataManagerHighScore(long hs)
	{
		if (dManager != null) {
			dManager.SetInGameHighScore(hs);
		}
	}
	
	public int GetDataManagerStarsNumber()
	{
		if (dManager != null) {
			return dManager.GetInGameStarsNumber();
		}
		return 0;
	}
	
	public void SetDataManagerStarsNumber(int nStars)
	{
		if (dManager != null) {
			dManager.SetInGameStarsNumber(nStars);
		}
	}

	public void AddScoreToAccumulatedScore(long hs)
	{
		if (dManager != null) {
			dManager.AddScoreToAccumulatedScore(hs);
		}
	}
	
	public void AddCollectedItemsToAccumulatedCollectedItems(long collItems)
	{
		if (dManager != null) {
			dManager.AddCollectedItemsToAccumulatedCollectedItems(collItems);
		}
	}
	
	public void SetNumHighValueItemsCollected(int numVHItemsColl)
	{
		if (dManager != null) {
			dManager.SetNumHighValueItemsCollected(numVHItemsColl);
		}
	}
	
	public void ExitToMenu()
	{
		if (dManager != null) {
			dManager.LoadLevel((int)DataManager.MAP.MENU_MAINMENU);	
		} else {
			// Without a DataManager the scene at build index 1 is loaded.
			Application.LoadLevel(1);
		}
	}

	
	public Pad GetPad()
	{
		return pad;
	}

	public void InitStatisticsScreenLinks() 
	{
		// All four objects must exist, because GetComponent is called on each result of Find.
		statisticsScreen = GameObject.Find("StatisticsScreen").GetComponent<StatisticsScreen>();
		statisticsScreenFinal = GameObject.Find("StatisticsScreenFinal").GetComponent<StatisticsScreen>();
		statisticsScreenTraining = GameObject.Find("StatisticsScreenTraining").GetComponent<StatisticsScreen>();
		statisticsScreenTraining5 = GameObject.Find("StatisticsScreenTraining5").GetComponent<StatisticsScreen>();
		
		if (dManager != null) {
			// Raw level below 4 keeps Training, exactly 4 keeps Training5, and 24, 49 or 74 keep
			// Final. Any other level keeps the standard screen, so raw level 10 destroys Final,
			// Training and Training5. DestroyObject takes effect after the current frame, and the
			// destroyed fields then compare equal to null.
			if (dManager.GetCurrentRawLevel() < 4) {
				DestroyObject(statisticsScreen.gameObject);
				DestroyObject(statisticsScreenFinal.gameObject);
				DestroyObject(statisticsScreenTraining5.gameObject);
			} else if (dManager.GetCurrentRawLevel() == 4) {
				DestroyObject(statisticsScreen.gameObject);
				DestroyObject(statisticsScreenFinal.gameObject);
				DestroyObject(statisticsScreenTraining.gameObject);
			} else if (dManager.GetCurrentRawLevel() == 24 || dManager.GetCurrentRawLevel() == 49 || dManager.GetCurrentRawLevel() == 74) {
				DestroyObject(statisticsScreen.gameObject);
				DestroyObject(statisticsScreenTraining.gameObject);
				DestroyObject(statisticsScreenTraining5.gameObject);
			} else {
				DestroyObject(statisticsScreenFinal.gameObject);
				DestroyObject(statisticsScreenTraining.gameObject);
				DestroyObject(statisticsScreenTraining5.gameObject);
			}
		}
	}
	
	public void InitChallengeScreenLinks() 
	{
		challengeScreen = GameObject.Find("ChallengeScreen").GetComponent<ChallengeScreen>();
		challengeScreenTraining = GameObject.Find("ChallengeScreenTraining").GetComponent<ChallengeScreen>();
		challengeScreenFinalLevel = GameObject.Find("ChallengeScreenFinalLevel").GetComponent<ChallengeScreen>();
		
		if (dManager != null) {
			// Challenge screens split differently: below 5 keeps Training, 24, 49 or 74 keep
			// FinalLevel, any other keeps the standard screen. Raw level 4 thus keeps the training
			// challenge screen while statistics use Training5.
			if (dManager.GetCurrentRawLevel() < 5) {
				DestroyObject(challengeScreenFinalLevel.gameObject);
				DestroyObject(challengeScreen.gameObject);
			} else if (dManager.GetCurrentRawLevel() == 24 || dManager.GetCurrentRawLevel() == 49 || dManager.GetCurrentRawLevel() == 74) {
				DestroyObject(challengeScreenTraining.gameObject);
				DestroyObject(challengeScreen.gameObject);
			} else {
				DestroyObject(challengeScreenTraining.gameObject);
				DestroyObject(challengeScreenFinalLevel.gameObject);
			}
		}
	}
	
	public void DestroyChallengeScreen()
	{
		// Destroy receives the ChallengeScreen components, so only those components are removed
		// and their game objects stay.
		if (challengeScreen != null) {
			Destroy(challengeScreen);
		}
		if (challengeScreenTraining != null) {
			Destroy(challengeScreenTraining);
		}
		if (challengeScreenFinalLevel != null) {
			Destroy(challengeScreenFinalLevel);
		}
	}
	
	public void ShowStatisticsScreen()
	{
		if (dManager != null) {
			// Same selection as InitStatisticsScreenLinks; the null checks skip screens destroyed
			// there. Without a DataManager the standard screen is shown.
			if (dManager.GetCurrentRawLevel() < 4) {
				if (statisticsScreenTraining != null) {
					statisticsScreenTraining.ShowWindow();
				}
			} else if (dManager.GetCurrentRawLevel() == 4) {
				if (statisticsScreenTraining5 != null) {
					statisticsScreenTraining5.ShowWindow();
				}
			} else if (dManager.GetCurrentRawLevel() == 24 || dManager.GetCurrentRawLevel() == 49 || dManager.GetCurrentRawLevel() == 74) {
				if (statisticsScreenFinal != null) {
					statisticsScreenFinal.ShowWindow();
				}
			} else {
				if (statisticsScreen != null) {
					statisticsScreen.ShowWindow();
				}
			}
		} else if (statisticsScreen != null) {
			statisticsScreen.ShowWindow();
		}
	}
	
	public StatisticsScreen GetStatisticsScreen()
	{
		// Returns the screen ShowStatisticsScreen would show, or null when that screen has been
		// destroyed.
		if (dManager != null) {
			if (dManager.GetCurrentRawLevel() < 4) {
				if (statisticsScreenTraining != null) {
					return statisticsScreenTraining;
				}
			} else if (dManager.GetCurrentRawLevel() == 4) {
				if (statisticsScreenTraining5 != null) {
					return statisticsScreenTraining5;
				}
			} else if (dManager.GetCurrentRawLevel() == 24 || dManager.GetCurrentRawLevel() == 49 || dManager.GetCurrentRawLevel() == 74) {
				if (statisticsScreenFinal != null) {
					return statisticsScreenFinal;
				}
			} else {
				if (statisticsScreen != null) {
					return statisticsScreen;
				}
			}
		} else if (statisticsScreen != null) {
			return statisticsScreen;
		}
		return null;
	}

	public bool IsStatisticsScreenActive()
	{
		// A destroyed Unity object converts to false, so destroyed variants are skipped. The
		// result is true if any remaining variant's game object is active.
		if (statisticsScreen && statisticsScreen.gameObject.active) {
			return true;
		}
		if (statisticsScreenFinal && statisticsScreenFinal.gameObject.active) {
			return true;
		}
		if (statisticsScreenTraining && statisticsScreenTraining.gameObject.active) {
			return true;
		}
		if (statisticsScreenTraining5 && statisticsScreenTraining5.gameObject.active) {
			return true;
		}
		return false;
	}

	public bool IsStatisticsScreenMinimized()
	{
		if (statisticsScreen && statisticsScreen.IsMinimized()) {
			return true;
		}
		if (statisticsScreenFinal && statisticsScreenFinal.IsMinimized()) {
			return true;
		}
		if (statisticsScreenTraining && statisticsScreenTraining.IsMinimized()) {
			return true;
		}
		if (statisticsScreenTraining5 && statisticsScreenTraining5.IsMinimized()) {
			return true;
		}
		return false;
	}
	
	public void MaximizeStatisticsScreen()
	{
		// Only the first minimized variant, checked in the order main, Final, Training, Training5,
		// is maximized.
		if (statisticsScreen && statisticsScreen.IsMinimized()) {
			statisticsScreen.Maximize();
			return;
		}
		if (statisticsScreenFinal && statisticsScreenFinal.IsMinimized()) {
			statisticsScreenFinal.Maximize();
			return;
		}
		if (statisticsScreenTraining && statisticsScreenTraining.IsMinimized()) {
			statisticsScreenTraining.Maximize();
			return;
		}
		if (statisticsScreenTraining5 && statisticsScreenTraining5.IsMinimized()) {
			statisticsScreenTraining5.Maximize();
			return;
		}
	}
	
	public bool IsChallengeScreenActive()
	{
		// True as soon as any remaining challenge screen reports itself active.
		if (challengeScreen != null && challengeScreen.IsActive()) return true;
		if (challengeScreenTraining != null && challengeScreenTraining.IsActive()) return true;
		if (challengeScreenFinalLevel != null && challengeScreenFinalLevel.IsActive()) return true;
		
		return false;
	}
	
	/// <summary>
	/// Scratch vector shared by the two distance methods. Only x and y are filled, so differences
	/// in z are ignored.
	/// </summary>
	Vector2 vTemp;
	
	public float GetCuadDistancetoSpidy(Vector3 v)
	{
		// Returns the squared distance, avoiding a square root; offsets of 3 and 4 give 25.
		vTemp.x = v.x - spidyContr.transform.position.x;
		vTemp.y = v.y - spidyContr.transform.position.y;
		return vTemp.sqrMagnitude;
	}
	
	public float GetCuadDistancetoCamera(Vector3 v)
	{
		vTemp.x = v.x - Camera.mainCamera.transform.position.x;
		vTemp.y = v.y - Camera.mainCamera.transform.position.y;
		return vTemp.sqrMagnitude;
	}
	
	public bool IsVisibleByCamera(Vector3 v) {
		// Visible means within three orthographic sizes of the camera in x and y. A size of 5
		// gives 15, compared in squared form as 225.
		float dist = Camera.mainCamera.orthographicSize * 3;
		dist *= dist;
		if (GetCuadDistancetoCamera(v) < dist) {
			return true;
		}
		return false;
	}

	public SpidyController GetSpidyController() {
		return spidyContr;
	}
	
	public InGameScreen GetInGameScreen()
	{
		return inGameScreen;
	}
	
	public GameObject GetActivePowerUp()
	{
		return m_activePowerUp;
	}
	
	public EnergyBar GetEnergyBar()
	{
		return m_energyBar;
	}

	public GameObject GetFewEnergy1stWarningEffect()
	{
		return m_fewEnergy1stWarningEffect;
	}
	
	public GameObject GetFewEnergy2ndWarningEffect()
	{
		return m_fewEnergy2ndWarningEffect;
	}
	
	public void UnlinkChilds(GameObject objNumber) 
	{
		// The child count is read once, and child 0 is taken each time because detaching it shifts
		// the rest down. Each child is deactivated before it is unparented.
		int childCount = objNumber.transform.GetChildCount();
		
		if (childCount == 0) {
			return;
		}
		
		for (int i = 0; i < childCount; ++i) {
			objNumber.transform.GetChild(0).gameObject.active = false;
			objNumber.transform.GetChild(0).parent = null;
		}
	}
}

//=== === === === === === === === === === === === === === === === === === === === ===
[System.Serializable]
public class GameScoreInfo		// Este struct manage del score del juego
{
	public int totalScore;		// Score total
	
	public int scoreLostOnDie = 2500;		// Score perdido al morir
	public int scoreLostBySecond = 100;	// Score perdido cada segundo
	
	/// <summary>
	/// Sum of points charged for respawns by RestoreCurrentCheckPointScore; nothing in this class
	/// resets it.
	/// </summary>
	public int	scoreRespawnCost;
	
	/// <summary>
	/// Points gained since the last ClearCurrentCheckPointScore; AddScore moves it together with
	/// totalScore.
	/// </summary>
	private int currentCheckPointScore;
	
	private int	maximumPointsToWin;

	private ScoreInterface scoreInterface = null;
	
	private Game gameObj;
	
	
    public GameScoreInfo( GameObject totalScoreObj, Game _gameObj )
    {
    	gameObj = _gameObj;
	
		totalScore = 0;
		currentCheckPointScore = 0;
		maximumPointsToWin = 0;

		scoreInterface = totalScoreObj.GetComponent<ScoreInterface>();
    }

	// Add score	
	public void	AddScore( int addedScore )
	{
		// Zero is ignored. A negative amount is cut so the total stops at 0: with a total of 50,
		// adding -100 becomes -50, and the checkpoint score also drops by only 50.
		if( addedScore == 0 )
		{
			return;
		}
		
		int addScore = addedScore;
		if (totalScore + addScore < 0) {
			addScore = -totalScore;
		}
				
		totalScore += addScore;
		currentCheckPointScore += addScore;
			
		scoreInterface.SetNewScore(totalScore);
	}
	
	public int GetMaximumScoreToWin()
	{
		return maximumPointsToWin;
	}
	
	public void SetMaximumScoreToWin(long maxScoreToWin)
	{
		// The stored maximum is never negative.
		maximumPointsToWin = Mathf.Max((int)maxScoreToWin, 0); 
		
		scoreInterface.SetMaximumScoreToWin((int)maxScoreToWin);
	}
	
	// GetScore()
	public long GetScore()
	{
		return totalScore;
	}
	
	/// returns max between totalScore and DataManager in-game score
	public long	GetHighScore()
	{
		// The larger of the current total and the DataManager high score, which is 0 without a
		// DataManager.
		return (long)Mathf.Max( (float)totalScore, (float)Globals.game.GetDataManagerHighScore() );
	}
	
	// GetCurrentCheckPointScore()
	public int GetCurrentCheckPointScore()
	{
		return currentCheckPointScore;
	}
	

	public void	RestoreCurrentCheckPointScore()
	{
		// Points since the checkpoint are removed first, then the death penalty applies. Respawn
		// cost grows by the smaller of scoreLostOnDie and the remaining total, and the total drops
		// by scoreLostOnDie with a floor of zero. A total of 4000 with 1200 since the checkpoint
		// becomes 2800, cost rises by 2500, and the total ends at 300. The penalty bypasses
		// AddScore, so it leaves the checkpoint score unchanged.
		AddScore( -GetCurrentCheckPointScore() );

		if (totalScore >= scoreLostOnDie) {
			scoreRespawnCost += scoreLostOnDie;
		} else {
			scoreRespawnCost += totalScore;
		}
		
		totalScore -= scoreLostOnDie;
					
		totalScore = Mathf.Clamp(totalScore, 0, System.Int32.MaxValue);
		scoreInterface.SetNewScore(totalScore);
	}
	

	public void ClearCurrentCheckPointScore()
	{
		currentCheckPointScore = 0;	
	}

	public float ComputeCompletionPercent(long score, long MinScore, long MaxScore)
	{
		float nPctCompletation = 0f;
		float scorePCT = 0f;
	
		// A zero score, minimum or maximum gives 0. Up to the minimum the result runs from 0 to
		// 50, above it from 50 to 100 across minimum to maximum. With min 10000 and max 40000, a
		// score of 5000 gives 25 and 25000 gives 75; scores past the maximum exceed 100.
		if( score * MinScore * MaxScore == 0 )
			return nPctCompletation;
	
		if( score <= MinScore )
		{
			scorePCT = 1.0f - (float)( MinScore - score ) / (float)MinScore;
			scorePCT *= 0.5f;	//	max 50%		
		}
		else
		{
			scorePCT = (float)(score - MinScore) / (float)(MaxScore - MinScore);
			scorePCT *= 0.5f;	//	max 50%
			scorePCT += 0.5f;	// 50% -> 100%
		}

		// Returned as a whole number of percent held in a float.
		nPctCompletation = (int)Mathf.Round(scorePCT * 100.0f);
		return nPctCompletation;			
	}

	/// it's a special case of rounding (they are mistaken with this in design, so use this function instead)
	public int RoundCypher(int _value)
	{
		int retVal = _value;
		
		// Integer division then multiplication truncates toward zero to a multiple of 1000: 12345
		// gives 12000 and -1500 gives -1000.
		retVal /= 1000;		
		retVal *= 1000;		
		
		return retVal;
	}
	
	/// it's a special case of rounding (they are mistaken with this in design, so use this function instead)
	public long RoundCypher(long _value)
	{
		long retVal = _value;
		
		// Same truncation to thousands for long values.
		retVal /= 1000;		
		retVal *= 1000;		
		
		return retVal;
	}
	
	public int ComputeNumStars(long minScore, long maxScore, long highScore)
	{	
		int retVal = 5;
		// The loop runs from 5 down to 1, so the last match is the lowest star whose threshold is
		// at least highScore, and the result is one less. No match keeps 5, and the floor is 1.
		// With thresholds 5000, 10000, 24000, 33000 and 38000, a score of 30000 gives 3, 39000
		// gives 5 and 4000 gives 1.
		for (int i=5; i>0; --i) {
			if (highScore <= GetChallengeScoreStar(minScore, maxScore, i)) {
				retVal = i - 1;
			}
			
		}
		retVal = Mathf.Max(1, retVal);
		return retVal;
	}
	
	public long GetChallengeScoreStar(long minScore, long maxScore, int numStar)
	{
		// Star 1 is half the minimum and star 2 the minimum. Stars 3, 4 and 5 add 1.4, 2.3 and 2.8
		// thirds of the range, each truncated to thousands. Min 10000 and max 40000 give 5000,
		// 10000, 24000, 33000 and 38000, and other star numbers give 0.
		long stepSize = (maxScore - minScore) / 3;
		
		if (numStar == 1) {
			return RoundCypher(minScore / 2);
		}

		if (numStar == 2) {
			return RoundCypher(minScore);
		}

		if (numStar == 3) {
			return RoundCypher(minScore + (int)(stepSize * 1.4f));
		}

		if (numStar == 4) {
			return RoundCypher(minScore + (int)(stepSize * 2.3f));
		}

		if (numStar == 5) {
			return RoundCypher(minScore + (int)(stepSize * 2.8f));
		}		
		
		return 0;
	}
	
	public long ComputeChallengeScore()
	{
		// Targets one star above the stored count, capped at 5, with a floor of 2. A stored 0 or 1
		// targets 2 and a stored 3 targets the 4-star threshold. The result is also written to
		// Globals.mapInfoData.challengeMapScore.
		int numStars = 2;
		if (Globals.game.GetDataManagerStarsNumber() != 0) {
			numStars = Globals.game.GetDataManagerStarsNumber();
			numStars++;
			numStars = Mathf.Min(numStars, 5);
		}

		numStars = Mathf.Max(numStars, 2);
			
		long challScore = GetChallengeScoreStar(Globals.mapInfoData.minMapScore, Globals.mapInfoData.maxMapScore, numStars);
		Globals.mapInfoData.challengeMapScore = challScore;

		return challScore;
	}
}
