/*
 * Drives the pause menu's main page as one state of the InGameScreen state machine. Enter decides
 * which options can be chosen, caches the option objects found by name under the main screen
 * assets, and highlights the remembered selection. Execute then polls the pad each frame, first
 * for debug cheats and then for navigation and confirmation, and Exit hides the page. Selected,
 * optionAvailable and the cached objects are fields, so they carry over between visits. Execute
 * uses the entity stored by Enter rather than its own argument, so Enter must run first.
 */
using UnityEngine;


namespace Behaviours.InGameScreenStates
{
	///////////////////////////////////////////////////

	/// <summary>
	/// In-game screen main state.
	/// </summary>
	public class InGameScreenMainState : FSMState<InGameScreen>
	{
		/// <summary>
		/// Each value indexes nameObjects, optionAvailable and optObjects, so the order here must
		/// match those arrays; Max is the count (6) and sizes optObjects.
		/// </summary>
		enum EOptions
		{
			Resume = 0,
			ReStart,
			Help,
			Leaderboards,
			Achievements,
			ExitGame,
			Max
		}
		
		/// <summary>
		/// Kept between visits, so reopening the menu highlights the option last moved to.
		/// </summary>
		EOptions Selected = EOptions.Resume;
		/// <summary>
		/// Leaderboards and Achievements start disabled; Enter may enable them, and nothing in this
		/// class sets them back to false once they are true.
		/// </summary>
		bool[] optionAvailable = {true,true,true,false,false,true};  //can select this option, REQUIRES 1 OPTION AVAILABLE ALWAYS 
		string[] nameObjects  = {"OPTResume","OPTReStart","OPTHelp","OPTLeaderboards","OPTAchievements", "OPTExitGame"};
		GameObject[] optObjects = new GameObject[(int) EOptions.Max];
	    GameObject m_currentScreenAssets;
		GameObject m_elements = null;
		InGameScreen entity;

		public void Enter(InGameScreen _entity)
		{
			entity = _entity;
			// This only clears Leaderboards; the edition check below runs afterwards, so in the
			// Full or DLC states Leaderboards ends up enabled whatever the Steam state.
			if (entity.dManager != null && !entity.dManager.swSteamInitialized)
				optionAvailable[(int)EOptions.Leaderboards] = false;
			if (entity.dManager != null)
			{
				if (entity.dManager.gameState == DataManager.GameState.Full ||
					entity.dManager.gameState == DataManager.GameState.Dlc1 ||
					entity.dManager.gameState == DataManager.GameState.Dlc2 ||
					entity.dManager.gameState == DataManager.GameState.DlcAll)
				{
					optionAvailable[(int)EOptions.Leaderboards] = true;
					optionAvailable[(int)EOptions.Achievements] = true;
				}
			}
								
			// The assets and option objects are looked up once and reused on later visits; if a
			// named child is missing, Find returns null and reading .gameObject throws.
			if (m_currentScreenAssets == null)
			{
				m_currentScreenAssets = entity.m_SrcMain;
			}			
			for (var i = EOptions.Resume; i < EOptions.Max; i++)
			{
				if (optObjects[(int)i] == null)
				{
					optObjects[(int)i] = m_currentScreenAssets.transform.Find(nameObjects[(int)i]).gameObject;
				}
			}			
			entity.ShowMenuScreen(InGameScreen.State.Main, true);
		
			// Every option gets its text materials, then only the remembered Selected option is
			// drawn highlighted and the rest are drawn unselected.
			for (var i = EOptions.Resume; i < EOptions.Max; i++)
			{
				MenuText text = optObjects[(int)i].GetComponent<MenuText>();
				entity.AssignTextMaterials(text);
				
				if (Selected == i)
					entity.SelectOption((int)i, true, optionAvailable,optObjects);
				else
					entity.SelectOption((int)i, false, optionAvailable,optObjects);
			}
		}

		/// <summary>
		/// Goes to the leaderboards page with the accept sound, the same result as choosing
		/// Leaderboards while online.
		/// </summary>
		void OnSignedInAfterClosingSignInDialog()
		{
			entity.ChangeState(InGameScreen.State.Leaderboards);
			
			entity.PlayAcceptSound();
		}

		public void Execute(InGameScreen _entity)
		{
			// Debug cheats are read before the open-window check below, so they still act while a
			// confirmation window is up; this one adds 5000 score on each frame its condition
			// holds.
			if (((entity.GetPad().GetUIRightButton()) && (entity.GetPad().GetUILeftButton()) && Application.isEditor) || (entity.GetPad().GetUICheat6()))
			{				
				Globals.game.gameScoreInfo.AddScore(5000);
			}
			
			if (entity.GetPad().GetUICheat1())
			{
				// Each toggled cheat copies its new value into the data manager's debug data when
				// there is one.
				entity.m_SpidyController.godMode = !entity.m_SpidyController.godMode;

                if (entity.dManager != null)
                {
                    entity.dManager.SetDebugDataGodMode(entity.m_SpidyController.godMode);
                }
			}
			
			if (entity.GetPad().GetUICheat2())
			{				
					// Marks the level as finished if that scene object exists, then closes the
					// menu and jumps to the statistics screen.
					GameObject _go = GameObject.Find("LevelCompleted/LevelCompleted");
					
					if(_go)
					{
						LevelCompletedLoad levelFinished = _go.GetComponent<LevelCompletedLoad>();
						if(levelFinished)
						{
							levelFinished.LevelFinished();
							levelFinished.levelFinished = true;
						}
					}

					entity.HideWindow();
					Globals.game.ShowStatisticsScreen();
								
			}
			
			if (entity.GetPad().GetUICheat3())
			{				
				entity.m_swDebugDataInfo = !entity.m_swDebugDataInfo;

                if (entity.dManager != null)
                {
                    entity.dManager.SetDebugDataInfo(entity.m_swDebugDataInfo);
                }
			}
			
			if (entity.GetPad().GetUICheat4())
			{				
			   entity.m_SpidyController.cheatEnableJetPack = !entity.m_SpidyController.cheatEnableJetPack;
			   // Turning the jet pack cheat off also deactivates a jet pack that is in use.
			   if ( entity.m_SpidyController.cheatEnableJetPack == false)
					entity.m_SpidyController.isJetPackActivated = false;

                if (entity.dManager != null)
                {
                    entity.dManager.SetDebugDataJetPack(entity.m_SpidyController.cheatEnableJetPack);
                }
			}

            if (entity.GetPad().GetUICheat5())
            {
                entity.m_SpidyController.CheatNextCheckpoint();
            }

            // While any window is open, menu input is left to that window.
            if (entity.dManager != null && entity.dManager.GetWindowManager().IsWindowEnabled() == true)
            {
                return;
            }

			// Back, up and down are exclusive within a frame; OK is checked separately, so it can
			// fire in the same frame as a move and then acts on the new selection.
			if (entity.GetPad().GetUIBack())
			{
				// Back puts the pad back in game mode, closes the menu and skips the OK check.
				entity.GetPad().SetGameMode();
				entity.HideWindow();
				entity.PlayCancelSound();
				return ;
			}			
			else
			if (entity.GetPad().GetUIUp())
			{
				entity.SelectOption((int)Selected, false, optionAvailable,optObjects);
				Selected=(EOptions)entity.GetPrevOption((int)Selected, (int)EOptions.Max, optionAvailable);
				entity.SelectOption((int)Selected, true, optionAvailable,optObjects);
				entity.PlaySelectSound();
			}
			else
			if (entity.GetPad().GetUIDown())
			{
				entity.SelectOption((int)Selected, false, optionAvailable,optObjects);
				Selected=(EOptions)entity.GetNextOption((int)Selected, (int)EOptions.Max, optionAvailable);
				entity.SelectOption((int)Selected, true, optionAvailable,optObjects);
				entity.PlaySelectSound();
			}
			
			
			if (entity.GetPad().GetUIOk())
			{
				switch(Selected)
				{
				case EOptions.Resume:
					entity.HideWindow();
					entity.PlayAcceptSound();
					break;

				case EOptions.ReStart:
					if (entity.dManager != null)
					{
						// Input axes are reset before the confirmation dialog opens, and OnRestart
						// runs only when the dialog is accepted; without a data manager the
						// restart happens at once.
						entity.GetPad().ResetInputAxes();

						entity.dManager.GetComponent<SaveDataManager>().OpenMessageDialog(SaveDataManager.ReturnCode.RestartLevelConfirmation, false, new WindowManager.OnAcceptCB(OnRestart));
					}
					else
					{
						OnRestart();
					}
					break;

				case EOptions.Help:
					entity.ChangeState(InGameScreen.State.Help);
					entity.PlayAcceptSound();
					break;

				case EOptions.Leaderboards:
					// Online status is checked through Globals.game rather than the entity; when
					// offline, control goes to the DRM manager's sign-out handling and the method
					// returns with no state change or sound.
					if (!(Globals.game.dManager.CurrentUserIsOnline())) 
					{
						Globals.game.dManager.GetComponent<DRM_Manager> ().EvaluateSignOutEvent ();
						return;
					}
					
					entity.ChangeState(InGameScreen.State.Leaderboards);
					entity.PlayAcceptSound();
					break;

				case EOptions.Achievements:
					if (entity.dManager != null)
					{
						Trophies tr = entity.dManager.GetComponent<Trophies> ();
						tr.ShowAchievementsUI ();
						entity.PlayAcceptSound ();
					}
					break;

				case EOptions.ExitGame:
					if (entity.dManager != null)
					{
						entity.GetPad().ResetInputAxes();

                        entity.dManager.GetComponent<SaveDataManager>().OpenMessageDialog(SaveDataManager.ReturnCode.ExitLevelConfirmation, false, new WindowManager.OnAcceptCB(OnExitLevel));
					}
					else
					{
						OnExitLevel();
						entity.PlayAcceptSound();
					}
					break;
				}
			}
		}

		/// <summary>
		/// Hides the main page; the cached objects and the selection stay for the next Enter.
		/// </summary>
		public void Exit(InGameScreen _entity)
		{
			entity.ShowMenuScreen(InGameScreen.State.Main, false);
		}

		public void OnEvent(InGameScreen entity, ESpidyEvent e, object param)
		{
		}

		/// <summary>
		/// Closes the menu before asking the game to restart, so it serves both as the dialog's
		/// accept callback and as the direct path.
		/// </summary>
		void OnRestart()
		{
			entity.HideWindow();
			Globals.game.RestartLevel();
				
		}

		void OnExitLevel()
		{			
			entity.HideWindow();
			Globals.game.ExitToMenu();			
		}
	}
}
