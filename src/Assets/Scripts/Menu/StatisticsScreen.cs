/*
 * Drives the end-of-level statistics window. On Start it reads the current level from the data
 * manager and checks its own GameObject name against the raw level index. That decides whether
 * this instance serves the level and which layout (standard, tutorial, tutorial 5 or final) it
 * uses. ShowWindow must come first: it moves HUD objects off-screen, computes scores and stars,
 * saves them to the data manager, fills the child texts and stars under "Elements", starts the
 * Spidy animation and pauses the game. Update then waits for the intro animation, shows the
 * buttons and turns pad input into next-level, restart, exit or in-game-screen actions. Public
 * methods start and poll a friends leaderboard read, and Minimize and Maximize park the window
 * off-screen and bring it back.
 */
using System;
using UnityEngine;

[AddComponentMenu("- Enigma -/UI/Statistics screen")]
public class StatisticsScreen : MonoBehaviour
{
	/// <summary>
	/// Layout of the window, picked in WindowTypeCheck from this object's name; every Render method
	/// branches on it to decide which elements to fill or skip.
	/// </summary>
	private enum EChallengeType
	{
		STANDARD,
		TUTORIAL,
		TUTORIAL5,
		FINAL
	}

	/// <summary>
	/// Mood picked in PlaySpidyAnimation; each value maps to one animation name prefix.
	/// </summary>
	private enum SpidyAnimType
	{
		Failed,
		Completed,
		VeryGood
	}

	/// <summary>
	/// Assigned to the audio source in ShowWindow; this class only sets the clip and does not start
	/// playback itself.
	/// </summary>
	public AudioClip statisticsWindowAudioClip;

	private StatisticsScreen.EChallengeType m_windowType;

	/// <summary>
	/// Slots 0 to 3 hold Button(A), Button(B), Button(Y) and ButtonsStart when those children
	/// exist; missing ones stay null and HideButtons and ShowButtons skip them.
	/// </summary>
	private GameObject[] m_Screenbuttons = new GameObject[4];

	/// <summary>
	/// Set by ShowWindow and not cleared anywhere in this class, so a second ShowWindow call does
	/// nothing; IsMinimized also requires it.
	/// </summary>
	private bool m_swActive;

	/// <summary>
	/// True when WindowTypeCheck rejected this instance for the current level; ShowWindow then
	/// returns at once.
	/// </summary>
	private bool m_swNotValidWindow;

	/// <summary>
	/// Score parts shown in the standard layout; UpdateWindowData overwrites the values set in
	/// Start before anything is drawn, storing the time and respawn parts as negatives.
	/// </summary>
	private long m_PickupsScore;

	private long m_TimeScore;

	private long m_RespawnsScore;

	/// <summary>
	/// Score range of the map, used both to turn a score into stars and to find the score a given
	/// star count needs.
	/// </summary>
	private long m_MinScore;

	private long m_MaxScore;

	private long m_HighScore;

	/// <summary>
	/// Stored high score of this level, raised to this run's high score in UpdateWindowData when
	/// that is larger.
	/// </summary>
	private long m_CampaignHighScore;

	private long m_Score;

	/// <summary>
	/// Best friends score from the leaderboard read, or 0; UpdateWindowData raises it to at least
	/// the campaign high score when a data manager exists.
	/// </summary>
	private long m_FriendsHighScore;

	private int m_numStarsScored;

	/// <summary>
	/// True when the stored star count was 0 at the moment UpdateWindowData read it, which is
	/// before this run's stars are written.
	/// </summary>
	private bool m_isFirstPlayedMap;

	private bool m_isChallengeAccomplished;

	private GameObject m_totalScoreObj;

	private Transform m_ElementsObj;

	private Transform m_ChallengeAccomplishedTR;

	private GameObject m_spidyStatistics;

	private GameScoreInfo m_gsi;

	private DataManager m_dManager;

	private DataManager.ENVIRONMENT m_currentEnv;

	private int m_currentIdLevel = 5;

	/// <summary>
	/// Stays 5 without a data manager, which makes only the object named StatisticsScreen valid, as
	/// a standard window.
	/// </summary>
	private int m_currentIdRawLevel = 5;

	/// <summary>
	/// Empty until PlaySpidyAnimation picks a clip; a non-empty value makes later calls return, so
	/// the clip is chosen once per instance.
	/// </summary>
	private string m_currentAnimation = string.Empty;

	/// <summary>
	/// True while the window is in front and reading input; Minimize clears it and Maximize sets it
	/// again.
	/// </summary>
	private bool m_swFirstPlane;

	private bool m_swIsMaximizing;

	/// <summary>
	/// Real seconds since ShowWindow; Update compares it with m_animLength before showing buttons
	/// or reading input.
	/// </summary>
	private float m_currentTime;

	private float m_animLength;

	/// <summary>
	/// Set once the buttons have been revealed after the intro wait, so ShowButtons runs only once.
	/// </summary>
	private bool buttonsActivated;

	/// <summary>
	/// True while a friends read started by QueryFriendsDataSearch has not yet been collected by
	/// RetrieveFriendsData.
	/// </summary>
	private bool m_bUpdatingLeaderBoards;

	private LeaderBoardScript m_leaderBoards;

	/// <summary>
	/// Counts the extra query launched from RetrieveFriendsData; at 0 one more read is started,
	/// after that none.
	/// </summary>
	private int m_idq;

	private bool m_swSearchFriendsLaunched;

	/// <summary>
	/// Position saved by Minimize and restored by Maximize; it is Vector3.zero until Minimize has
	/// run.
	/// </summary>
	private Vector3 oldpos;

	private void Start()
	{
		this.m_PickupsScore = 2112L;
		this.m_TimeScore = 211L;
		this.m_RespawnsScore = 233L;
		this.m_MinScore = (long)Globals.mapInfoData.minMapScore;
		this.m_MaxScore = (long)Globals.mapInfoData.maxMapScore;
		this.m_HighScore = 0L;
		this.m_CampaignHighScore = Globals.game.GetDataManagerHighScore();
		this.m_gsi = Globals.game.gameScoreInfo;
		this.m_dManager = Globals.game.dManager;
		// The lookups below need an Elements child holding ChallengeAccomplished and
		// SpidyStatistics, and throw when one is missing, while missing buttons are tolerated.
		this.m_ElementsObj = base.transform.Find("Elements");
		this.m_ChallengeAccomplishedTR = this.m_ElementsObj.transform.Find("ChallengeAccomplished");
		this.m_spidyStatistics = this.m_ElementsObj.transform.Find("SpidyStatistics").gameObject;
		Transform button = this.m_ElementsObj.transform.Find("Button(A)");
		if (button != null)
		{
			this.m_Screenbuttons[0] = button.gameObject;
		}
		button = this.m_ElementsObj.transform.Find("Button(B)");
		if (button != null)
		{
			this.m_Screenbuttons[1] = button.gameObject;
		}
		button = this.m_ElementsObj.transform.Find("Button(Y)");
		if (button != null)
		{
			this.m_Screenbuttons[2] = button.gameObject;
		}
		button = this.m_ElementsObj.transform.Find("ButtonsStart");
		if (button != null)
		{
			this.m_Screenbuttons[3] = button.gameObject;
		}
		// The whole window starts hidden; UpdateWindowObjects reactivates it when ShowWindow runs.
		base.gameObject.SetActiveRecursively(false);
		// The intro wait is this object's animation clip length capped at 7 seconds: a 9.5 s clip
		// gives 7 s, a 4 s clip stays 4 s.
		this.m_animLength = base.animation.clip.length;
		if (this.m_animLength > 7f)
		{
			this.m_animLength = 7f;
		}
		this.m_currentTime = 0f;
		// Without a data manager the default level fields are kept, so WindowTypeCheck sees raw
		// level 5.
		if (this.m_dManager != null)
		{
			this.m_currentEnv = this.m_dManager.GetCurrentEnv();
			this.m_currentIdLevel = this.m_dManager.GetCurrentEnvLevel();
			this.m_currentIdRawLevel = this.m_dManager.GetCurrentRawLevel();
		}
		// Each instance checks whether its name fits the current level; a failing one marks itself
		// invalid and ignores ShowWindow from then on.
		if (!this.WindowTypeCheck())
		{
			this.m_swNotValidWindow = true;
			return;
		}
		this.m_swNotValidWindow = false;
	}

    /// <summary>
    /// Opens the window once: the two flags make rejected or repeated calls return before any HUD
    /// or saved data is touched.
    /// </summary>
    public void ShowWindow()
    {
        if (m_swNotValidWindow)
        {
            return;
        }
        if (m_swActive)
        {
            return;
        }

        // HUD pieces are moved far off-screen rather than deactivated; ActivePowerUp and
        // TotalScore are looked up under this window's parent and EnergyBar by global name, and
        // each must exist.
        Transform tr = base.transform.parent.Find("ActivePowerUp");
		tr.position = new Vector3(-10000f, -10000f, -10000f);
		tr = base.transform.parent.Find("TotalScore");
		tr.position = new Vector3(-10000f, -10000f, -10000f);
        tr = GameObject.Find("EnergyBar").transform;

        tr.position = new Vector3(-10000f, -10000f, -10000f);
        this.m_currentTime = 0f;
		// The pad switches to UI input before the data is computed; UpdateWindowData sets it again
		// at its end.
		Globals.game.GetPad().SetUIMode();
		// Data must be computed before the objects are filled, because every Render method reads
		// the scores and flags set here.
		this.UpdateWindowData();
		this.UpdateWindowObjects();
		this.m_swActive = true;
		// From here on Update counts the intro wait and, after it, reads input.
		this.m_swFirstPlane = true;
		base.audio.clip = this.statisticsWindowAudioClip;
		GC.Collect();
		// Pauses only when the game is not already paused, and then rescales this window's child
		// animations for pause mode.
		if (!Globals.game.IsGamePaused())
		{
			Globals.game.PauseGame();
			Globals.game.ScaleAllChildObjectsAnimationsToPauseMode(base.gameObject);
		}
	}

	/// <summary>
	/// Turns off the cameras of Render BG_00 to BG_05 and Render Water by deactivating their
	/// objects and destroys Stage_BackGround, skipping any object that is not found.
	/// </summary>
	private void PreDestroySceneObjects1()
	{
		GameObject renderObject = null;
		renderObject = GameObject.Find("Render BG_00");
		if (renderObject != null)
		{
			renderObject.camera.gameObject.active = false;
		}
		renderObject = GameObject.Find("Render BG_01");
		if (renderObject != null)
		{
			renderObject.camera.gameObject.active = false;
		}
		renderObject = GameObject.Find("Render BG_02");
		if (renderObject != null)
		{
			renderObject.camera.gameObject.active = false;
		}
		renderObject = GameObject.Find("Render BG_03");
		if (renderObject != null)
		{
			renderObject.camera.gameObject.active = false;
		}
		renderObject = GameObject.Find("Render BG_04");
		if (renderObject != null)
		{
			renderObject.camera.gameObject.active = false;
		}
		renderObject = GameObject.Find("Render BG_05");
		if (renderObject != null)
		{
			renderObject.camera.gameObject.active = false;
		}
		renderObject = GameObject.Find("Render Water");
		if (renderObject != null)
		{
			renderObject.camera.gameObject.active = false;
		}
		GameObject stageBackground = GameObject.Find("Stage_BackGround");
		if (stageBackground != null)
		{
			UnityEngine.Object.DestroyObject(stageBackground.gameObject);
		}
		GC.Collect();
	}

	/// <summary>
	/// Frees scene content around the window: the player, the Game Interface children other than
	/// this window, the Game child of Scenary_Base, and small far-off renderers in Stage_Scenary,
	/// collecting garbage between steps.
	/// </summary>
	private void PreDestroySceneObjects()
	{
		GameObject playerSpidy = GameObject.Find("Player Spidy");
		if (playerSpidy != null)
		{
			UnityEngine.Object.DestroyObject(playerSpidy.gameObject);
		}
		GC.Collect();
		GameObject scenaryBase = GameObject.Find("Scenary_Base");
		if (scenaryBase != null)
		{
			Transform gameInterface = scenaryBase.transform.FindChild("Game Interface");
			if (gameInterface)
			{
				int childCount = gameInterface.GetChildCount();
				for (int i = 0; i < childCount; i++)
				{
					// Children are compared by name with this window so the window itself
					// survives; Destroy takes effect at the end of the frame, so child indices
					// stay valid through the loop.
					if (gameInterface.GetChild(i).name != base.name)
					{
						UnityEngine.Object.Destroy(gameInterface.GetChild(i).gameObject);
					}
				}
			}
            Transform gameChild = scenaryBase.transform.FindChild("Game");
            if (gameChild != null)
			{
				UnityEngine.Object.DestroyObject(gameChild.gameObject);
			}
		}
		GC.Collect();
		GameObject gameCamera = GameObject.Find("GameCamera");
		// Only x and y are compared, so depth plays no part in the distance test; GameCamera must
		// exist or this line throws.
		Vector2 cameraPosition = new Vector2(gameCamera.transform.position.x, gameCamera.transform.position.y);
		GameObject stageScenary = GameObject.Find("Stage_Scenary");
		if (stageScenary != null)
		{
			// The array includes stageScenary's own transform. An object is destroyed only if it
			// has a renderer, both local scales under 2 and a 2D distance over 220 from the
			// camera: scale (1,1) at (300,0) with the camera at the origin is removed, the same
			// object at (100,50) is about 112 away and stays.
			Transform[] componentsInChildren = stageScenary.GetComponentsInChildren<Transform>();
			for (int j = 0; j < componentsInChildren.Length; j++)
			{
				Transform child = componentsInChildren[j];
				if (child.gameObject.renderer != null)
				{
					if (child.localScale.x < 2f)
					{
						if (child.localScale.y < 2f)
						{
							if (Vector2.Distance(new Vector2(child.position.x, child.position.y), cameraPosition) > 220f)
							{
								UnityEngine.Object.DestroyObject(child.gameObject);
							}
						}
					}
				}
			}
		}
		GC.Collect();
		GC.WaitForPendingFinalizers();
	}

	/// <summary>
	/// Follows the same path as the Y button: parks this window off-screen and shows the in-game
	/// screen.
	/// </summary>
	private void OnSignedInAfterClosingSignInDialog()
	{
		this.Minimize();
		Globals.game.inGameScreen.ShowWindow();
	}

    /// <summary>
    /// Per-frame driver: waits out the intro, reveals the buttons once, then handles at most one
    /// pad action per frame, checked in the order OK, Start/backspace, exit/B, Y.
    /// </summary>
    private void Update()
    {
        // Dividing by timeScale turns scaled frame time back into real seconds, so the intro wait
        // is not stretched while the game runs at a reduced time scale.
        m_currentTime += Time.deltaTime / Time.timeScale;
		if (m_currentTime < m_animLength)
		{
			return;
		}
		if (!buttonsActivated)
		{
			ShowButtons();
			buttonsActivated = true;
		}
		// A minimized window keeps counting time but reads no input.
		if (!m_swFirstPlane)
		{
			return;
		}

		// While any window-manager dialog is open, such as the confirmations below, this window
		// ignores the pad.
		if (m_dManager != null && m_dManager.GetWindowManager().IsWindowEnabled())
		{
			return;
		}

        // OK loads the next level straight away, with no confirmation.
        if (Globals.game.GetPad().GetUIOk())
        {
            Globals.game.GetInGameScreen().PlayAcceptSound();
            Globals.game.ResumeGame();
            Globals.game.ResumeGame();
            Globals.game.LoadNextLevel();
        }
        else
        {
            if (Globals.game.GetPad().GetSPStartButton() || Globals.game.GetPad().GetSPUIBackSpace())
            {
                Globals.game.GetInGameScreen().PlayAcceptSound();
                // With a data manager the restart goes through a confirmation dialog whose accept
                // callback is OnRestart; without one it restarts at once.
                if (m_dManager != null)
                {
                    m_dManager.GetPad().ResetInputAxes();
                    m_dManager.GetComponent<SaveDataManager>().OpenMessageDialog(SaveDataManager.ReturnCode.RestartLevelConfirmation2, false, new WindowManager.OnAcceptCB(OnRestart));
                }
                else
                {
                    OnRestart();
                }
            }
            else
            {

                // Exit or B asks for confirmation and calls OnExitLevel on accept; with no data
                // manager it resumes and leaves to the menu directly.
                if (Globals.game.GetPad().GetSPUIExit() || Globals.game.GetPad().GetSPUIBButton())
                {
                    if (m_dManager != null)
                    {
                        m_dManager.GetPad().ResetInputAxes();
                        m_dManager.GetComponent<SaveDataManager>().OpenMessageDialog(SaveDataManager.ReturnCode.BackFromGameStatistics, false, new WindowManager.OnAcceptCB(OnExitLevel));
                    }
                    else
                    {
                        Globals.game.ResumeGame();
                        Globals.game.ExitToMenu();
                    }
                }
                else
                {
                    // Y opens the in-game screen only when the swSteamInitialized flag is set, the
                    // game state is Full or a Dlc state, the raw level is above 4 and the user is
                    // online; an offline user gets the sign-out handling and the window stays.
                    if (Globals.game.GetPad().GetUIY())
                    {
                        if (Globals.game.dManager != null)
                        {
                            if (!Globals.game.dManager.swSteamInitialized)
                            {
                                return;
                            }
                            if (Globals.game.dManager.gameState == DataManager.GameState.Full || Globals.game.dManager.gameState == DataManager.GameState.Dlc1 || Globals.game.dManager.gameState == DataManager.GameState.Dlc2 || Globals.game.dManager.gameState == DataManager.GameState.DlcAll)
                            {
                                int currentRawLevel = Globals.game.dManager.GetCurrentRawLevel();
                                if (currentRawLevel > 4)
                                {
                                    if (!Globals.game.dManager.CurrentUserIsOnline())
                                    {
                                        Globals.game.dManager.GetComponent<DRM_Manager>().EvaluateSignOutEvent();
                                        return;
                                    }
                                    this.Minimize();
                                    Globals.game.inGameScreen.ShowWindow();
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no input, PauseGame is called on every frame in which this object's
                        // animation is not playing.
                        if (!base.animation.isPlaying)
                        {
                            Globals.game.PauseGame();
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Accept callback of the restart dialog: hides the window, unpauses and restarts the level.
	/// </summary>
	private void OnRestart()
	{
		this.Minimize();
		Globals.game.ResumeGame();
		Globals.game.RestartLevel();
	}

	/// <summary>
	/// Matches this object's name against the raw level: StatisticsScreenTraining accepts 3 and
	/// below, StatisticsScreenTraining5 only 4, StatisticsScreenFinal only 24, 49 and 74, and
	/// StatisticsScreen 5 and up except those three. Raw level 49 passes only for the final window,
	/// raw level 2 only for the training one. A name matching none of the four returns true with
	/// m_windowType left at its default, STANDARD.
	/// </summary>
	private bool WindowTypeCheck()
	{
		if (base.name.Equals("StatisticsScreenTraining"))
		{
			if (this.m_currentIdRawLevel > 3)
			{
				return false;
			}
			this.m_windowType = StatisticsScreen.EChallengeType.TUTORIAL;
		}
		else
		{
			if (base.name.Equals("StatisticsScreenTraining5"))
			{
				if (this.m_currentIdRawLevel != 4)
				{
					return false;
				}
				this.m_windowType = StatisticsScreen.EChallengeType.TUTORIAL5;
			}
			else
			{
				if (base.name.Equals("StatisticsScreenFinal"))
				{
					if (this.m_currentIdRawLevel != 24 && this.m_currentIdRawLevel != 49 && this.m_currentIdRawLevel != 74)
					{
						return false;
					}
					this.m_windowType = StatisticsScreen.EChallengeType.FINAL;
				}
				else
				{
					if (base.name.Equals("StatisticsScreen"))
					{
						if (this.m_currentIdRawLevel < 5)
						{
							return false;
						}
						if (this.m_currentIdRawLevel == 24 || this.m_currentIdRawLevel == 49 || this.m_currentIdRawLevel == 74)
						{
							return false;
						}
						this.m_windowType = StatisticsScreen.EChallengeType.STANDARD;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Computes this run's scores, stars and flags, then saves them through UpdateDataManager;
	/// m_isFirstPlayedMap must be read before that call, because UpdateDataManager writes the new
	/// star count.
	/// </summary>
	private void UpdateWindowData()
	{
        Globals.game.bIsLevelCompleted = true;
		this.m_HighScore = Globals.game.gameScoreInfo.GetHighScore();
		if (this.m_HighScore > this.m_CampaignHighScore)
		{
			this.m_CampaignHighScore = this.m_HighScore;
		}
		this.m_Score = Globals.game.gameScoreInfo.GetScore();
		// Lowers the shared respawn count by two; RenderRespawns and UpdateDataManager both read
		// the lowered value.
		Globals.mapInfoData.numRespawns -= 2;
		// Time and respawn parts are stored as negatives and the pickup part is what remains of
		// the score. Score 5000, 90 s at 10 points a second and a respawn cost of 300 give time
		// -900, respawns -300 and pickups 5000 + 900 + 300 = 6200. Elapsed time is cast to int
		// first, so 90.8 s counts as 90.
		this.m_TimeScore = -(long)((int)Globals.mapInfoData.mapTimeSeconds * Globals.game.gameScoreInfo.scoreLostBySecond);
		this.m_RespawnsScore = -(long)Globals.game.gameScoreInfo.scoreRespawnCost;
		this.m_PickupsScore = this.m_Score - this.m_TimeScore - this.m_RespawnsScore;
		// Stars come from where the score lies within the map's min to max range.
		this.m_numStarsScored = this.m_gsi.ComputeNumStars(this.m_MinScore, this.m_MaxScore, this.m_Score);
		this.m_isChallengeAccomplished = true;
		if (this.m_numStarsScored == 1)
		{
			this.m_isChallengeAccomplished = false;
		}
		this.m_isFirstPlayedMap = (Globals.game.GetDataManagerStarsNumber() == 0);
		// The challenge counts only with at least the map's challenge star count and more than one
		// star, so a single star never accomplishes it.
		this.m_isChallengeAccomplished = (this.m_numStarsScored >= Globals.mapInfoData.challengeNumStars && this.m_numStarsScored > 1);
		if (this.m_dManager != null && this.m_FriendsHighScore < this.m_CampaignHighScore)
		{
			this.m_FriendsHighScore = this.m_CampaignHighScore;
		}
		this.UpdateDataManager();
		if (this.m_dManager != null)
		{
			// The leaderboard write comes after UpdateDataManager has saved the new score and star
			// count.
			this.m_dManager.WriteCurrentMapLeaderBoards();
		}
		Globals.game.GetPad().SetUIMode();
	}

    /// <summary>
    /// Activates every child first, so Render methods that only hide elements start from a fully
    /// visible window. PlaySpidyAnimation must follow RenderChallengeTexts because it reads which
    /// challenge texts are active, and SetActivate runs last to reapply platform visibility over
    /// the reactivated children.
    /// </summary>
    private void UpdateWindowObjects()
    {
        base.gameObject.SetActiveRecursively(true);
        this.RenderEnvironmentIcons();
        this.RenderLevelName();
        this.RenderChallenge();
        this.RenderNextChallenge();
        this.RenderItems();
        this.RenderLevelTime();
        this.RenderRespawns();
        this.RenderMainScore();
        this.RenderHighScores();
        this.RenderChallengeTexts();
        this.RenderEnvironmentData();
        this.RenderSpecialLevelUnlocked();
        this.HideButtons();
        if (!this.m_swIsMaximizing)
        {
            this.PlaySpidyAnimation();
        }
        this.SetActivate(base.gameObject, true);
    }

    /// <summary>
    /// Only standard and final layouts show environment icons. The current environment turns on its
    /// level-name and progress icons, turns off the other two pairs and picks the localized name
    /// key: POND gives MENU_ENV_AMBIENTNAME1. Any other environment leaves the icons unchanged and
    /// assigns an empty key.
    /// </summary>
    private void RenderEnvironmentIcons()
    {
        if ((this.m_windowType != StatisticsScreen.EChallengeType.STANDARD) && 
            (this.m_windowType != StatisticsScreen.EChallengeType.FINAL))
        {
            return;
        }
        Transform levelNameIcoForest = this.m_ElementsObj.Find("LevelNameIcoForest");
        Transform levelNameIcoPonds = this.m_ElementsObj.Find("LevelNameIcoPonds");
        Transform levelNameIcoCaves = this.m_ElementsObj.Find("LevelNameIcoCaves");
        Transform progressIcoForest = this.m_ElementsObj.Find("ProgressIcoForest");
        Transform progressIcoPonds = this.m_ElementsObj.Find("ProgressIcoPonds");
        Transform progressIcoCaves = this.m_ElementsObj.Find("ProgressIcoCaves");
        string text = string.Empty;
        switch (this.m_currentEnv)
        {
            case DataManager.ENVIRONMENT.FOREST:
                levelNameIcoForest.gameObject.active = true;
                levelNameIcoPonds.gameObject.active = false;
                levelNameIcoCaves.gameObject.active = false;
                progressIcoForest.gameObject.active = true;
                progressIcoPonds.gameObject.active = false;
                progressIcoCaves.gameObject.active = false;
                text = "MENU_ENV_AMBIENTNAME0";
                break;
            case DataManager.ENVIRONMENT.POND:
                levelNameIcoForest.gameObject.active = false;
                levelNameIcoPonds.gameObject.active = true;
                levelNameIcoCaves.gameObject.active = false;
                progressIcoForest.gameObject.active = false;
                progressIcoPonds.gameObject.active = true;
                progressIcoCaves.gameObject.active = false;
                text = "MENU_ENV_AMBIENTNAME1";
                break;
            case DataManager.ENVIRONMENT.CAVES:
                levelNameIcoForest.gameObject.active = false;
                levelNameIcoPonds.gameObject.active = false;
                levelNameIcoCaves.gameObject.active = true;
                progressIcoForest.gameObject.active = false;
                progressIcoPonds.gameObject.active = false;
                progressIcoCaves.gameObject.active = true;
                text = "MENU_ENV_AMBIENTNAME2";
                break;
        }
        this.m_ElementsObj.Find("Progress").Find("ProgressLevelVALUE").GetComponent<MenuText>().AssignLocalizedText(text);
    }

    private void RenderLevelName()
    {
        // Raw levels count from 0 and the name keys from 1: raw level 5 shows the text for
        // LEVELNAME6.
        string newText = "LEVELNAME" + (this.m_currentIdRawLevel + 1).ToString();
        this.m_ElementsObj.Find("LevelNameTXT").Find("LevelNameVALUE").GetComponent<MenuText>().AssignLocalizedText(newText);
    }

    private void RenderChallenge()
    {
        // Standard layout only: shows the map's challenge star count and the score that challenge
        // needs.
        if (this.m_windowType == StatisticsScreen.EChallengeType.STANDARD)
        {
            this.UpdateStarObjects(Globals.mapInfoData.challengeNumStars, "ScoreDifferenceStarsCenterPosition01", false);
            this.m_ElementsObj.Find("ScoreDifference").Find("ScoreDifferenceVALUE").GetComponent<MenuText>().AssignValue(Globals.mapInfoData.challengeMapScore);
        }
    }

    /// <summary>
    /// Standard layout only: the pickup score derived in UpdateWindowData and a collected / total
    /// count such as 12 / 20.
    /// </summary>
    private void RenderItems()
    {
        if (this.m_windowType == StatisticsScreen.EChallengeType.STANDARD)
        {
            this.m_ElementsObj.Find("PickupsScore").Find("PickupsScoreVALUE").GetComponent<MenuText>().AssignValue(this.m_PickupsScore);
            string newText = Globals.mapInfoData.numCollectedItems.ToString() + " / " + Globals.mapInfoData.maxNumItemsToCollect.ToString();
            this.m_ElementsObj.Find("Pickups").Find("PickupsVALUE").GetComponent<MenuText>().AssignText(newText);
        }
    }

    /// <summary>
    /// Targets one star above the best known result, the larger of this run's stars and the stored
    /// count, which UpdateDataManager has already written. Scoring 3 with a stored 4 gives best 4,
    /// so five stars and the score for the fifth are shown; with a best of 5 there is no next
    /// target and the Next elements are hidden.
    /// </summary>
    private void RenderNextChallenge()
    {
        if (this.m_windowType == StatisticsScreen.EChallengeType.STANDARD)
        {
            int bestNumStars = this.m_numStarsScored;
            if (bestNumStars < Globals.game.GetDataManagerStarsNumber())
            {
                bestNumStars = Globals.game.GetDataManagerStarsNumber();
            }
            if (bestNumStars < 5)
            {
                this.UpdateStarObjects(bestNumStars + 1, "NextChallengeStarsCenterPosition", true);
                long challengeScoreStar = this.m_gsi.GetChallengeScoreStar(this.m_MinScore, this.m_MaxScore, bestNumStars + 1);
                this.m_ElementsObj.Find("NextChallengeScore").Find("NextChallengeScoreVALUE").GetComponent<MenuText>().AssignValue(challengeScoreStar);
            }
            else
            {
                this.m_ElementsObj.Find("NextChallengeScore").Find("NextChallengeScoreVALUE").gameObject.SetActiveRecursively(false);
                this.m_ElementsObj.Find("NextTXT").gameObject.SetActiveRecursively(false);
                this.m_ElementsObj.Find("NextChallengeStarsCenterPosition").gameObject.SetActiveRecursively(false);
            }
        }
    }

    private void RenderLevelTime()
    {
        if (this.m_windowType == StatisticsScreen.EChallengeType.STANDARD)
        {
            int parMapTimeSeconds = Globals.mapInfoData.parMapTimeSeconds;
            int parMinutes = parMapTimeSeconds / 60;
            int parSeconds = parMapTimeSeconds - parMinutes * 60;
            // Elapsed time is truncated to whole seconds and shown as minutes:seconds with
            // two-digit seconds: 125.6 s gives 2:05.
            int timeSeconds = (int)Globals.mapInfoData.mapTimeSeconds;
            int minutes = timeSeconds / 60;
            int seconds = timeSeconds - minutes * 60;
            string text = minutes.ToString() + ":";
            if (seconds < 10)
            {
                text += "0";
            }
            text += seconds.ToString();
            this.m_ElementsObj.Find("Time").Find("TimeVALUE").GetComponent<MenuText>().AssignText(text);
            this.m_ElementsObj.Find("TimeScore").Find("TimeScoreVALUE").GetComponent<MenuText>().AssignValue(this.m_TimeScore);
        }
    }

    private void RenderRespawns()
    {
        if (this.m_windowType == StatisticsScreen.EChallengeType.STANDARD)
        {
            // Shows the negative respawn score and the respawn count as lowered in
            // UpdateWindowData.
            this.m_ElementsObj.Find("RespawnsScore").Find("RespawnsScoreVALUE").GetComponent<MenuText>().AssignValue(this.m_RespawnsScore);
            this.m_ElementsObj.Find("Respawns").Find("RespawnsVALUE").GetComponent<MenuText>().AssignValue((long)Globals.mapInfoData.numRespawns);
        }
    }

    /// <summary>
    /// The tutorial layout has no main score. The final layout shows the environment high score and
    /// average stars, falling back to 0 and this run's stars without a data manager; the other
    /// layouts show this run's score and stars.
    /// </summary>
    private void RenderMainScore()
    {
        if (this.m_windowType == StatisticsScreen.EChallengeType.TUTORIAL)
        {
            return;
        }
        long value = 0L;
        if (this.m_windowType == StatisticsScreen.EChallengeType.FINAL)
        {
            if (this.m_dManager != null)
            {
                value = this.m_dManager.GetHighScore(this.m_currentEnv);
            }
        }
        else
        {
            value = this.m_Score;
        }
        // The big number object is built only once under the Score placeholder, so its value is
        // fixed at the first call.
        if (this.m_totalScoreObj == null)
        {
            // CreateNumberObject sets layer and animation clip again and adds scale and the blue
            // character set; of the values set here it keeps the hidden plus sign and centre
            // alignment.
            NumberFactory.NumberFormat numberFormat = new NumberFactory.NumberFormat();
            numberFormat.layer = Layers.GameInterface;
            numberFormat.animationClipName = "GUI_ScreenNumbers_IN01";
            numberFormat.showPlusCaracter = false;
            numberFormat.alignement = NumberFactory.Alignement.Center;
            this.m_totalScoreObj = this.CreateMetaScoreObject("Score", value, NumberFactory.CharacterSet.Blue, 2.7f, numberFormat);
        }
        int numStars = this.m_numStarsScored;
        if (this.m_windowType == StatisticsScreen.EChallengeType.FINAL)
        {
            if (this.m_dManager != null)
            {
                numStars = this.m_dManager.GetAverageStars(this.m_currentEnv);
            }
            this.UpdateStarObjects(numStars, "StarsCenterPosition", false);
        }
        else
        {
            this.UpdateStarObjects(numStars, "StarsCenterPosition", false);
        }
    }

    /// <summary>
    /// Standard layout shows the friends and campaign high scores; final layout shows the friends
    /// score and the environment high score as plain text, or this run's high score without a data
    /// manager. TUTORIAL returns early and TUTORIAL5 matches neither branch.
    /// </summary>
    private void RenderHighScores()
	{
		if (this.m_windowType == StatisticsScreen.EChallengeType.TUTORIAL)
		{
			return;
		}
		if (this.m_windowType == StatisticsScreen.EChallengeType.STANDARD)
		{
			this.m_ElementsObj.Find("FriendsHighScore").Find("FriendsHighScoreVALUE").GetComponent<MenuText>().AssignValue(this.m_FriendsHighScore);
			this.m_ElementsObj.Find("HighScore").Find("HighScoreVALUE").GetComponent<MenuText>().AssignValue(this.m_CampaignHighScore);
		}
		else
		{
			if (this.m_windowType == StatisticsScreen.EChallengeType.FINAL)
			{
				long highScore = this.m_HighScore;
				if (this.m_dManager != null)
				{
					highScore = this.m_dManager.GetHighScore(this.m_currentEnv);
				}
				this.m_ElementsObj.Find("FriendsHighScore").Find("FriendsHighScoreVALUE").GetComponent<MenuText>().AssignValue(this.m_FriendsHighScore);
				this.m_ElementsObj.Find("HighScore").Find("HighScoreVALUE").GetComponent<MenuText>().AssignText(highScore.ToString());
			}
		}
	}

	/// <summary>
	/// On a first play the standard layout shows LevelFinished for one star and
	/// ChallengeAccomplished for more; on replays it shows ChallengeAccomplished or
	/// ChallengeUnaccomplished from m_isChallengeAccomplished, so three stars against a four-star
	/// challenge shows ChallengeUnaccomplished.
	/// </summary>
	private void RenderChallengeTexts()
	{
		if (this.m_windowType == StatisticsScreen.EChallengeType.STANDARD)
		{
			if (this.m_isFirstPlayedMap)
			{
				this.m_ElementsObj.Find("LevelFinished").gameObject.SetActiveRecursively(this.m_numStarsScored == 1);
				this.m_ElementsObj.Find("ChallengeAccomplished").gameObject.SetActiveRecursively(this.m_numStarsScored > 1);
				this.m_ElementsObj.Find("ChallengeUnaccomplished").gameObject.SetActiveRecursively(false);
			}
			else
			{
				this.m_ElementsObj.Find("LevelFinished").gameObject.SetActiveRecursively(false);
				this.m_ElementsObj.Find("ChallengeAccomplished").gameObject.SetActiveRecursively(this.m_isChallengeAccomplished);
				this.m_ElementsObj.Find("ChallengeUnaccomplished").gameObject.SetActiveRecursively(!this.m_isChallengeAccomplished);
			}
		}
		else
		{
			if (this.m_windowType == StatisticsScreen.EChallengeType.FINAL)
			{
				// The final layout reuses the ChallengeAccomplished text for the environment name,
				// the enum's integer value picking the key, and hides the other two texts.
				string newText = "MENU_ENV_AMBIENTNAME" + ((int)this.m_currentEnv).ToString();
				this.m_ElementsObj.Find("ChallengeAccomplished").Find("ChallengeAccomplishedTXT").Find("TextObject").gameObject.GetComponent<MenuText>().AssignLocalizedText(newText);
				this.m_ElementsObj.Find("LevelFinished").gameObject.SetActiveRecursively(false);
				this.m_ElementsObj.Find("ChallengeUnaccomplished").gameObject.SetActiveRecursively(false);
			}
		}
	}

	private void RenderEnvironmentData()
	{
		if (this.m_windowType == StatisticsScreen.EChallengeType.STANDARD || this.m_windowType == StatisticsScreen.EChallengeType.FINAL)
		{
			if (this.m_dManager != null)
			{
				// Progress is the environment's stars over the stars needed to unlock, truncated
				// to a whole percent: 37 of 50 shows "74% - 37/50".
				int percent = (int)((float)this.m_dManager.GetStarsNumber(this.m_currentEnv) / (float)this.m_dManager.GetEnvStarsToUnlock(this.m_currentEnv) * 100f);
				this.m_ElementsObj.Find("Progress").Find("ProgressVALUE").GetComponent<MenuText>().AssignText(
					percent.ToString() + "% - " + 
					this.m_dManager.GetStarsNumber(this.m_currentEnv).ToString() + "/" + 
					this.m_dManager.GetEnvStarsToUnlock(this.m_currentEnv).ToString());
				if (this.m_windowType == StatisticsScreen.EChallengeType.STANDARD)
				{
					// FinalLevelUnlockedTXT stays visible only when the environment has reached
					// its unlock star count and level 24 of the environment still has no stars;
					// otherwise it is hidden. The final layout leaves it as activated.
					if ((float)this.m_dManager.GetStarsNumber(this.m_currentEnv) < (float)this.m_dManager.GetEnvStarsToUnlock(this.m_currentEnv))
					{
						this.m_ElementsObj.Find("FinalLevelUnlockedTXT").gameObject.SetActiveRecursively(false);
					}
					else
					{
						bool showFinalLevelUnlocked = true;
						if (this.m_dManager.GetStarsNumber(this.m_currentEnv, 24) > 0)
						{
							showFinalLevelUnlocked = false;
						}
						if (!showFinalLevelUnlocked)
						{
							this.m_ElementsObj.Find("FinalLevelUnlockedTXT").gameObject.SetActiveRecursively(false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows SpecialLevelUnlockedTXT when the next raw level exists, is a special level and needs
	/// no more stars than this run scored: a special level needing 3 is announced after a 3-star
	/// run. Without a data manager it is hidden.
	/// </summary>
	private void RenderSpecialLevelUnlocked()
	{
		if (this.m_windowType == StatisticsScreen.EChallengeType.STANDARD || this.m_windowType == StatisticsScreen.EChallengeType.FINAL)
		{
			int nextRawLevel = this.m_currentIdRawLevel;
			nextRawLevel++;
			bool specialLevelUnlocked = false;
			if (nextRawLevel < DataManager.MAX_LEVELS && this.m_dManager != null && this.m_dManager.fixedData.IsAnSpecialLevel(nextRawLevel) && this.m_dManager.fixedData.GetSpecialLevelStars(nextRawLevel) <= this.m_numStarsScored)
			{
				specialLevelUnlocked = true;
			}
			if (specialLevelUnlocked)
			{
				this.m_ElementsObj.Find("SpecialLevelUnlockedTXT").gameObject.SetActiveRecursively(true);
			}
			else
			{
				this.m_ElementsObj.Find("SpecialLevelUnlockedTXT").gameObject.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Hides each present button so none shows until Update's intro wait has passed.
	/// </summary>
	private void HideButtons()
	{
		if (this.m_Screenbuttons[0] != null)
		{
			this.m_Screenbuttons[0].SetActiveRecursively(false);
		}
		if (this.m_Screenbuttons[1] != null)
		{
			this.m_Screenbuttons[1].SetActiveRecursively(false);
		}
		if (this.m_Screenbuttons[2] != null)
		{
			this.m_Screenbuttons[2].SetActiveRecursively(false);
		}
		if (this.m_Screenbuttons[3] != null)
		{
			this.m_Screenbuttons[3].SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Runs once from Update after the intro wait. In standard and final layouts Button(Y) is
	/// hidden for the Trial or None game states and when the swSteamInitialized flag is off; the
	/// present buttons are then shown, slot 2 only outside Trial and None.
	/// </summary>
	private void ShowButtons()
	{
		if (this.m_windowType == StatisticsScreen.EChallengeType.STANDARD || this.m_windowType == StatisticsScreen.EChallengeType.FINAL)
		{
			if (Globals.game.dManager != null)
			{
				if (Globals.game.dManager.gameState == DataManager.GameState.Trial || Globals.game.dManager.gameState == DataManager.GameState.None)
				{
					this.m_ElementsObj.transform.Find("Button(Y)").gameObject.SetActiveRecursively(false);
				}
				if (!Globals.game.dManager.swSteamInitialized)
				{
					this.m_ElementsObj.transform.Find("Button(Y)").gameObject.SetActiveRecursively(false);
				}
			}
		}
		if (this.m_Screenbuttons[0] != null)
		{
			this.m_Screenbuttons[0].SetActiveRecursively(true);
		}
		if (this.m_Screenbuttons[1] != null)
		{
			this.m_Screenbuttons[1].SetActiveRecursively(true);
		}
		if (this.m_Screenbuttons[2] != null && Globals.game.dManager.gameState != DataManager.GameState.Trial && Globals.game.dManager.gameState != DataManager.GameState.None)
		{
			this.m_Screenbuttons[2].SetActiveRecursively(true);
		}
		if (this.m_Screenbuttons[3] != null)
		{
			this.m_Screenbuttons[3].SetActiveRecursively(true);
		}
		// Platform visibility is reapplied because SetActiveRecursively above can turn on
		// platform-specific children.
		this.SetActivate(base.gameObject, true);
	}

	/// <summary>
	/// Picks the Spidy clip from the challenge texts that RenderChallengeTexts turned on; the
	/// checks run in order, so a later active text overrides an earlier one. Non-standard layouts
	/// always use Completed.
	/// </summary>
	private void PlaySpidyAnimation()
	{
		if (this.m_currentAnimation.Length > 0)
		{
			return;
		}
		StatisticsScreen.SpidyAnimType spidyAnimType = StatisticsScreen.SpidyAnimType.Failed;
		if (this.m_windowType == StatisticsScreen.EChallengeType.STANDARD)
		{
			if (this.m_ElementsObj.Find("ChallengeUnaccomplished").gameObject.active)
			{
				spidyAnimType = StatisticsScreen.SpidyAnimType.Failed;
			}
			if (this.m_ElementsObj.Find("LevelFinished").gameObject.active)
			{
				spidyAnimType = StatisticsScreen.SpidyAnimType.Completed;
			}
			if (this.m_ElementsObj.Find("ChallengeAccomplished").gameObject.active)
			{
				spidyAnimType = StatisticsScreen.SpidyAnimType.Completed;
				// The stored count is clamped to 2..5: a stored 1 clamps to 2, so 3 stars gives
				// VeryGood; a stored 4 with 4 stars stays Completed, and 5 stars is always
				// VeryGood.
				int savedNumStars = Globals.game.GetDataManagerStarsNumber();
				savedNumStars = Mathf.Clamp(savedNumStars, 2, 5);
				if (this.m_numStarsScored > savedNumStars || this.m_numStarsScored == 5)
				{
					spidyAnimType = StatisticsScreen.SpidyAnimType.VeryGood;
				}
			}
		}
		else
		{
			spidyAnimType = StatisticsScreen.SpidyAnimType.Completed;
		}
		switch (spidyAnimType)
		{
			case StatisticsScreen.SpidyAnimType.Failed:
				this.m_currentAnimation = "_LevelFailed_0";
				break;
			case StatisticsScreen.SpidyAnimType.Completed:
				this.m_currentAnimation = "_LevelCompleted_0";
				break;
			case StatisticsScreen.SpidyAnimType.VeryGood:
				this.m_currentAnimation = "_LevelPerfect_0";
				break;
		}
		// Integer Random.Range excludes its upper bound, so the variant is 1, 2 or 3, giving names
		// such as _LevelCompleted_02_St; the Spidy animation must contain a state of that name.
		int animVariant = UnityEngine.Random.Range(1, 4);
		Mathf.Clamp(animVariant, 1, 3);
		this.m_currentAnimation = this.m_currentAnimation + animVariant.ToString() + "_St";
		this.m_spidyStatistics.animation.clip = this.m_spidyStatistics.animation[this.m_currentAnimation].clip;
		this.m_spidyStatistics.animation.Play();
	}

	/// <summary>
	/// Only the true case does anything: it reapplies platform visibility on obj and on every
	/// PlatformDependent found in its children.
	/// </summary>
	private void SetActivate(GameObject obj, bool activate)
	{
		if (activate)
		{
			if (obj.GetComponent<PlatformDependent>() != null)
			{
				obj.GetComponent<PlatformDependent>().ApplyPlatformDependentVisibility();
			}
			PlatformDependent[] componentsInChildren = obj.GetComponentsInChildren<PlatformDependent>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				PlatformDependent pl = componentsInChildren[i];
				pl.ApplyPlatformDependentVisibility();
			}
		}
	}

	/// <summary>
	/// Saves this run. With a data manager it marks the level done, adds respawns from env level 5
	/// on, adds stars and score except at env level 24 and forest levels below 5, and counts a play
	/// of the raw level. High score and stars are always passed on, collected items only from env
	/// level 5 with a data manager; trophies are evaluated before the variable data is refreshed
	/// and the leaderboard-write flag set.
	/// </summary>
	private void UpdateDataManager()
	{
        if (this.m_dManager != null)
		{
			this.m_dManager.SetCurrentLevelAccomplish(true);
			if (this.m_dManager.GetCurrentEnvLevel() >= 5)
			{
				this.m_dManager.AddRespawnsToAccumulatedRespawns(Globals.mapInfoData.numRespawns);
			}
			if (this.m_dManager.GetCurrentEnvLevel() != 24 && (this.m_dManager.GetCurrentEnv() != DataManager.ENVIRONMENT.FOREST || this.m_dManager.GetCurrentEnvLevel() >= 5))
			{
				this.m_dManager.AddGlobalAccumulatedLevelStars(this.m_numStarsScored);
				Globals.game.AddScoreToAccumulatedScore(this.m_gsi.GetScore());
			}
			this.m_dManager.AddGlobalLevelTimesPlayed(this.m_dManager.GetCurrentRawLevel());
		}
		Globals.game.SetDataManagerHighScore(this.m_gsi.GetScore());
		Globals.game.SetDataManagerStarsNumber(this.m_numStarsScored);
		if (this.m_dManager != null && this.m_dManager.GetCurrentEnvLevel() >= 5)
		{
			Globals.game.AddCollectedItemsToAccumulatedCollectedItems(Globals.mapInfoData.numCollectedItems);
		}
		Globals.game.SetNumHighValueItemsCollected(Globals.mapInfoData.numHighValueCollectedItems);
		if (Globals.game.trophies != null)
		{
			Globals.game.trophies.EvaluateTrophiesAwarding(true);
		}
		if (this.m_dManager != null)
		{
			this.m_dManager.UpdateVariableData();
			this.m_dManager.bWriteCurrentMapLeaderBoards = true;
		}
	}

	/// <summary>
	/// Hides Star0N children beyond numstars, and with hidebackground also the matching StarOFF0N;
	/// it never turns stars on, relying on UpdateWindowObjects having activated them. For numstars
	/// 3, Star04 and Star05 are hidden; for 0, all five. A missing container is skipped, but a
	/// missing star child throws.
	/// </summary>
	private void UpdateStarObjects(int numstars, string starsContainerString, bool hidebackground)
	{
		Transform starsContainer = this.m_ElementsObj.Find(starsContainerString);
		if (starsContainer != null)
		{
			for (int i = 1; i <= 5; i++)
			{
				string text = "Star0" + i.ToString();
				GameObject star = starsContainer.Find(text).gameObject;
				if (numstars == 0 || i > numstars)
				{
					star.SetActiveRecursively(false);
				}
				if (hidebackground)
				{
					text = "StarOFF0" + i.ToString();
					star = starsContainer.Find(text).gameObject;
					if (numstars == 0 || i > numstars)
					{
						star.SetActiveRecursively(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds a number object at the placeholder child named strName under Elements, gives it the
	/// same name and parents it to the placeholder; the overloads differ only in the value type.
	/// </summary>
	private GameObject CreateMetaScoreObject(string strName, int _value, NumberFactory.CharacterSet charSet, float scale, NumberFactory.NumberFormat format)
	{
		Transform placeholder = this.m_ElementsObj.Find(strName);
		GameObject scoreObject = this.CreateNumberObject(_value, placeholder.transform.position, charSet, scale, format);
		scoreObject.name = strName;
		scoreObject.transform.parent = placeholder.transform;
		return scoreObject;
	}

	private GameObject CreateMetaScoreObject(string strName, long _value, NumberFactory.CharacterSet charSet, float scale, NumberFactory.NumberFormat format)
	{
		Transform placeholder = this.m_ElementsObj.Find(strName);
		GameObject scoreObject = this.CreateNumberObject(_value, placeholder.transform.position, charSet, scale, format);
		scoreObject.name = strName;
		scoreObject.transform.parent = placeholder.transform;
		return scoreObject;
	}

	private GameObject CreateMetaScoreObject(string strName, string strValue, NumberFactory.CharacterSet charSet, float scale, NumberFactory.NumberFormat format)
	{
		Transform placeholder = this.m_ElementsObj.Find(strName);
		GameObject scoreObject = this.CreateStringObject(strValue, placeholder.transform.position, charSet, scale, format);
		scoreObject.name = strName;
		scoreObject.transform.parent = placeholder.transform;
		return scoreObject;
	}

	/// <summary>
	/// Writes scale, layer, character set and animation clip into the given format before the
	/// factory builds the number, then places the result at pos.
	/// </summary>
	private GameObject CreateNumberObject(int newScore, Vector3 pos, NumberFactory.CharacterSet charSet, float scale, NumberFactory.NumberFormat format)
	{
		format.scale = scale;
		format.layer = Layers.GameInterface;
		format.characterSet = charSet;
		format.animationClipName = "GUI_ScreenNumbers_IN01";
		GameObject numberObject = Globals.game.numberFactory.CreateNumberObject(newScore, format);
		numberObject.transform.position = pos;
		return numberObject;
	}

	private GameObject CreateNumberObject(long newScore, Vector3 pos, NumberFactory.CharacterSet charSet, float scale, NumberFactory.NumberFormat format)
	{
		format.scale = scale;
		format.layer = Layers.GameInterface;
		format.characterSet = charSet;
		format.animationClipName = "GUI_ScreenNumbers_IN01";
		GameObject numberObject = Globals.game.numberFactory.CreateNumberObject(newScore, format);
		numberObject.transform.position = pos;
		return numberObject;
	}

	/// <summary>
	/// Works like CreateNumberObject for text, and also turns off the plus sign.
	/// </summary>
	private GameObject CreateStringObject(string str, Vector3 pos, NumberFactory.CharacterSet charSet, float scale, NumberFactory.NumberFormat format)
	{
		format.scale = scale;
		format.layer = Layers.GameInterface;
		format.characterSet = charSet;
		format.animationClipName = "GUI_ScreenNumbers_IN01";
		format.showPlusCaracter = false;
		GameObject stringObject = Globals.game.numberFactory.CreateStringObject(str, format);
		stringObject.transform.position = pos;
		return stringObject;
	}

	/// <summary>
	/// True until QueryFriendsDataSearch has run once.
	/// </summary>
	public bool DoIHaveToSearchFriends()
	{
		return !this.m_swSearchFriendsLaunched;
	}

	/// <summary>
	/// Starts a friends-view read of one entry for the current raw level. With no data manager or
	/// the swSteamInitialized flag off, the friends score is 0 and no read starts; an offline user
	/// gets 0 but the read is still attempted. The raw level is cast straight to MAP_VIEW_ID, so
	/// both numberings must match.
	/// </summary>
	public void QueryFriendsDataSearch()
	{
		this.m_swSearchFriendsLaunched = true;
		if (Globals.game.dManager == null)
		{
			this.m_FriendsHighScore = 0L;
			this.m_bUpdatingLeaderBoards = false;
			return;
		}
		if (!Globals.game.dManager.swSteamInitialized)
		{
			this.m_FriendsHighScore = 0L;
			this.m_bUpdatingLeaderBoards = false;
			return;
		}
		DRM_Manager dRM_Manager = Globals.game.dManager.GetComponent<DRM_Manager>();
		if(!dRM_Manager.IsCurrentUserOnline())
		{
			this.m_FriendsHighScore = 0L;
		}
		this.m_leaderBoards = (UnityEngine.Object.FindObjectOfType(typeof(LeaderBoardScript)) as LeaderBoardScript);
		if (this.m_leaderBoards != null)
		{
			int i = 0;
			i += Globals.game.dManager.GetCurrentRawLevel();
			this.m_leaderBoards.ReadLeaderboard((LeaderBoardScript.MAP_VIEW_ID)i, LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.Friends_View, 1u, 0L);
			this.m_bUpdatingLeaderBoards = true;
		}
		else
		{
			this.m_FriendsHighScore = 0L;
		}
	}

	/// <summary>
	/// Polled: does nothing until the read started by QueryFriendsDataSearch finishes, then takes
	/// the first entry's high score, or 0 when there is none. The first completion launches one
	/// more query, so two reads are made in total; the window only displays what was stored when
	/// UpdateWindowData ran.
	/// </summary>
	public void RetrieveFriendsData()
	{
		if (this.m_bUpdatingLeaderBoards && !this.m_leaderBoards.IsReadingLeaderboards())
		{
			this.m_bUpdatingLeaderBoards = false;
			if (this.m_leaderBoards.GetNumEntries() > 0u)
			{
				LeaderBoardScript.LeaderBoardData[] leaderboardData = this.m_leaderBoards.GetLeaderboardData();
				if (leaderboardData != null && leaderboardData.Length > 0)
				{
					this.m_FriendsHighScore = leaderboardData[0].highScore;
				}
				else
				{
					this.m_FriendsHighScore = 0L;
				}
			}
			else
			{
				this.m_FriendsHighScore = 0L;
			}
			if (this.m_idq == 0)
			{
				this.QueryFriendsDataSearch();
				this.m_idq++;
			}
		}
	}

	/// <summary>
	/// Parks the window far off-screen and stops input handling; m_swActive stays set, so
	/// IsMinimized becomes true.
	/// </summary>
	public void Minimize()
	{
		this.m_swFirstPlane = false;
		this.oldpos = base.gameObject.transform.position;
		base.gameObject.transform.position = new Vector3(-1000f, -1000f, -1000f);
	}

	/// <summary>
	/// Brings a minimized window back: pauses, restores input handling and UI mode, and returns it
	/// to the position Minimize saved.
	/// </summary>
	public void Maximize()
	{
		Globals.game.PauseGame();
		this.m_swFirstPlane = true;
		Globals.game.GetPad().SetUIMode();
		base.gameObject.transform.position = this.oldpos;
	}

	/// <summary>
	/// True only for a window that was shown and is now parked off-screen.
	/// </summary>
	public bool IsMinimized()
	{
		return !this.m_swFirstPlane && this.m_swActive;
	}

	/// <summary>
	/// Accept callback of the exit dialog: hides the window, unpauses and goes to the menu.
	/// </summary>
	private void OnExitLevel()
	{
        this.Minimize();
		Globals.game.ResumeGame();
		Globals.game.ExitToMenu();
	}
}
