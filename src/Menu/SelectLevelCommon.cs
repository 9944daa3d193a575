/*
 * Drives one environment's level-select screen from a key map and level count supplied by the
 * caller. commonEnter must run first: it caches the screen, menu entity and data manager, hides
 * the DLC stickers that don't match the game state, fills the environment summary, picks the
 * starting level and draws every level option. commonExecute then runs each frame, handling back,
 * leaderboard, directional and accept input. Whenever the cursor moves it calls SelectOption to
 * redraw the old and new selection. The level index Selected is the state the two share.
 */
using UnityEngine;
using System;

public class SelectLevelCommon
{
	/// <summary>
	/// Index of the highlighted level, used to index both KeyMap and optionName, so it must stay
	/// below numLevels and below 25; a negative value disables navigation and level start in
	/// commonExecute.
	/// </summary>
	private int 		   Selected;
	private ASMenu 		   entity;
	private GameObject 	   OBJSelect;
	private GameObject     menuScreen;
	private DataManager    dManager;
	private DataManager.ENVIRONMENT currentEnv;
	private int            numLevels;
	/// <summary>
	/// One entry per level index giving the neighbour reached by left, right, up and down; supplied
	/// by the environment state.
	/// </summary>
	private ASMenu.TLevelsKeyMap[]  KeyMap;
	/// <summary>
	/// Set from LoadLevel's result on accept; once true, commonExecute ignores all further input.
	/// </summary>
	private bool           swLoading;
	/// <summary>
	/// Scene object names of the level buttons, indexed by level number, so index 0 is OPTLevel01.
	/// </summary>
	private string[]       optionName = new string[]{ "OPTLevel01","OPTLevel02","OPTLevel03",
													  "OPTLevel04","OPTLevel05","OPTLevel06",
													  "OPTLevel07","OPTLevel08","OPTLevel09",
													  "OPTLevel10","OPTLevel11","OPTLevel12",
													  "OPTLevel13","OPTLevel14","OPTLevel15",
													  "OPTLevel16","OPTLevel17",
													  "OPTLevel18","OPTLevel19",
													  "OPTLevel20","OPTLevel21",
													  "OPTLevel22","OPTLevel23",
													  "OPTLevel24","OPTLevel25" };


	public void commonEnter(ASMenu _entity, 
							GameObject _OBJSelect, 
							GameObject _menuScreen, 
							DataManager.ENVIRONMENT _currentEnv , 
							int _numLevels,
							ASMenu.TLevelsKeyMap[] _KeyMap)
	{
		entity = _entity;
		// Overwritten below by the selector found by name under menuScreen.
		OBJSelect = _OBJSelect;
		menuScreen = _menuScreen;
		currentEnv = _currentEnv;
		numLevels  = _numLevels;
		KeyMap     = _KeyMap;

		dManager   = entity.dManager;
		dManager   = entity.dManager;
		// SELECTOR
		OBJSelect = menuScreen.transform.Find("OBJSpidy").gameObject;

		// LEVEL IDENTIFIER / STICKERS
		if(entity.dManager.gameState == DataManager.GameState.Dlc1)
		{
			// Only the sticker matching the owned DLC stays visible: Dlc1 keeps DLC_Sticker1, Dlc2
			// keeps DLC_Sticker2, DlcAll keeps DLC_StickerAll, and any other state hides all
			// three; a sticker missing from the screen is skipped.
			var sticker = menuScreen.transform.Find("DLC_Sticker2");
			if(sticker != null)
			{
				sticker.gameObject.SetActiveRecursively(false);
			}
			sticker = menuScreen.transform.Find("DLC_StickerAll");
			if(sticker != null)
			{
				sticker.gameObject.SetActiveRecursively(false);
			}
		}
		else if(entity.dManager.gameState == DataManager.GameState.Dlc2)
		{
			var sticker = menuScreen.transform.Find("DLC_Sticker1");
			if(sticker != null)
			{
				sticker.gameObject.SetActiveRecursively(false);
			}
			sticker = menuScreen.transform.Find("DLC_StickerAll");
			if(sticker != null)
			{
				sticker.gameObject.SetActiveRecursively(false);
			}
		}
		else if(entity.dManager.gameState == DataManager.GameState.DlcAll)
		{
			var sticker = menuScreen.transform.Find("DLC_Sticker1");
			if(sticker != null)
			{
				sticker.gameObject.SetActiveRecursively(false);
			}
			sticker = menuScreen.transform.Find("DLC_Sticker2");
			if(sticker != null)
			{
				sticker.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			var sticker = menuScreen.transform.Find("DLC_Sticker1");
			if(sticker != null)
			{
				sticker.gameObject.SetActiveRecursively(false);
			}
			sticker = menuScreen.transform.Find("DLC_Sticker2");
			if(sticker != null)
			{
				sticker.gameObject.SetActiveRecursively(false);
			}
			sticker = menuScreen.transform.Find("DLC_StickerAll");
			if(sticker != null)
			{
				sticker.gameObject.SetActiveRecursively(false);
			}
		}

		// Environment-wide figures are filled once on entry; per-level figures are filled by
		// SelectOption.
		UpdateEnvData();
		//Get Last time played level
		if(dManager.GetPrevEnv() == currentEnv)
		{
			// Reopening the environment last played restores its last level; any other environment
			// starts at level 0.
			Selected = dManager.GetPrevEnvLevel();
		}
		else
		{
			Selected = 0;
		}
		if(!dManager.IsMapAvailable(currentEnv,Selected,true))
		{
			// If the starting level is not available, the cursor moves to the level
			// GetNextLevelIndex reports, passing whether the game is still locked.
			Selected = dManager.GetNextLevelIndex(currentEnv, Selected, !dManager.IsGameUnlocked());
		}

		// Draws each level's enabled or disabled icon and its star, highlighting only the Selected
		// index, which also moves the selector and fills the detail panel.
		for(int i=0; i<numLevels; i++)
		{
			int Stars = dManager.GetStarsNumber (currentEnv, i);
			bool swEnabled = dManager.IsMapAvailable(currentEnv,i,true);

			bool swSelect = false;
			if (i == Selected) {
				swSelect = true;
			}
			SelectOption(i, swSelect, swEnabled, Stars, entity);
		}

		// The Y hint is hidden in Trial or Unknown state and whenever Steam is not initialized,
		// the same cases in which commonExecute refuses Y.
		if (entity.dManager.gameState == DataManager.GameState.Trial || (entity.dManager.gameState==DataManager.GameState.Unknown)) {
			entity.m_ScrCommonControlsBar.transform.Find("Button(Y)").gameObject.SetActiveRecursively(false);
		}
		if (!entity.dManager.swSteamInitialized) {
			entity.m_ScrCommonControlsBar.transform.Find("Button(Y)").gameObject.SetActiveRecursively(false);
		} else {
			// Ensure UI mode is set on the first frame
			bFirstFrameAfterLoad = true;
		}
	}

	/// <summary>
	/// Makes the first processed frame switch the pad to UI mode; commonEnter sets it again only
	/// when Steam is initialized.
	/// </summary>
	private bool bFirstFrameAfterLoad = true;
	/// <summary>
	/// Per-frame input handling that relies on entity, dManager, KeyMap and Selected as set by
	/// commonEnter. Back and Y are checked before navigation, and navigation before accept, all
	/// within the same frame.
	/// </summary>
	public void commonExecute()
	{
		// If we're showing a window don't try to control menu
		if (entity.dManager.GetWindowManager().IsWindowEnabled())
			return;

		// Placed after the window check, so the switch waits until no window is open.
		if (bFirstFrameAfterLoad) {
			entity.GetPad().SetUIMode();
			bFirstFrameAfterLoad = false;
		}

		// Once a level load has started, no input is processed.
		if(swLoading)
			return;

		if( entity.GetPad().GetUIBack() )
		{
			entity.ChangeState(ASMenu.State.Environment);
			entity.PlayCancelSound();
		}
		if( entity.GetPad().GetUIY() )
		{
			if(!entity.dManager.swSteamInitialized)
			{
				entity.PlayCancelSound();
				return;
			}

			// Leaderboards are reachable only outside Trial and Unknown; prevMenu records which
			// select screen to return to and is left unchanged for any environment other than
			// forest, pond and caves.
			if (entity.dManager.gameState != DataManager.GameState.Unknown &&
			    entity.dManager.gameState != DataManager.GameState.Trial) {
				entity.ChangeState(ASMenu.State.Leaderboards);
				entity.PlayAcceptSound();
				switch(currentEnv)
				{
				case DataManager.ENVIRONMENT.FOREST:
					entity.prevMenu = ASMenu.State.SelectLevelForest;
					break;
				case DataManager.ENVIRONMENT.POND:
					entity.prevMenu = ASMenu.State.SelectLevelPond;
					break;
				case DataManager.ENVIRONMENT.CAVES:
					entity.prevMenu = ASMenu.State.SelectLevelCaves;
					break;
				}
			}
		}

		if(Selected >= 0)
		{
			//Control Positioning
			int NewSelected = -1;
			// Only one direction is read per frame, in the order left, right, up, down; a negative
			// KeyMap entry causes no move.
			if(entity.GetPad().GetUILeft())
			{
				NewSelected = KeyMap[Selected].left;
			}
			else if(entity.GetPad().GetUIRight())
			{
				NewSelected = KeyMap[Selected].right;
			}
			else if(entity.GetPad().GetUIUp())
			{
				NewSelected = KeyMap[Selected].up;
			}
			else if(entity.GetPad().GetUIDown())
			{
				NewSelected = KeyMap[Selected].down;
			}
			
			if(NewSelected >= 0)
			{
				// An unavailable target is replaced by an available level found in the direction
				// of travel.
				if(!dManager.IsMapAvailable(currentEnv,NewSelected,true))
				{
					// Forward moves, including the wrap from the last level to 0, search with
					// GetNextLevelIndex; the wrap from level 0 to the last level counts as
					// backward. With 25 levels, moving from 24 to 0 passes the first test because
					// Selected is last and calls GetNextLevelIndex; moving from 0 to 24 passes the
					// first test but fails the inner one, so GetPrevLevelIndex is used.
					if(NewSelected > Selected || (Selected == numLevels-1))
					{
						if(NewSelected != (numLevels - 1) || Selected != 0)
						{
							NewSelected = dManager.GetNextLevelIndex(currentEnv, NewSelected, !dManager.IsGameUnlocked());
						}
						else
						{
							NewSelected = dManager.GetPrevLevelIndex(currentEnv, NewSelected, !dManager.IsGameUnlocked());
						}
						
					}
					else
					{
						NewSelected = dManager.GetPrevLevelIndex(currentEnv, NewSelected, !dManager.IsGameUnlocked());
					}
				}
				
				// A negative search result leaves the selection unchanged, though the select sound
				// below still plays.
				if(NewSelected >= 0)
				{
					// The old option is redrawn unhighlighted before the new one is highlighted,
					// so only one Selection icon stays active and the panel ends up showing the
					// new level.
					int Stars = dManager.GetStarsNumber(currentEnv, Selected);
					SelectOption(Selected, false, dManager.IsMapAvailable(currentEnv,Selected,true), Stars, entity);
					Selected = NewSelected;
					Stars = dManager.GetStarsNumber(currentEnv, Selected);
					SelectOption(Selected, true, dManager.IsMapAvailable(currentEnv,Selected,true), Stars, entity);
				}

				entity.PlaySelectSound();
			}

			if (entity.GetPad().GetUIOk())
			{
				if (dManager.gameState != DataManager.GameState.Trial) {
					// Outside Trial the level is loaded, and swLoading blocks input from then on
					// if LoadLevel returned true; in Trial the controls demo screen opens instead
					// and the chosen level is stored on the entity.
					swLoading = dManager.LoadLevel(currentEnv, Selected);
					entity.PlayAcceptSound();
				} else {
					entity.ChangeState(ASMenu.State.Controls_Demo);

					entity.ScenerySelectedOnMenu = Selected;
				}
			}
		}
	}

	/// <summary>
	/// Redraws one level button: the Default or Disabled icon by availability, one star icon, and
	/// the Selection highlight. When selected, it also moves the selector onto the highlight and
	/// fills the detail panel with the local high score, star count, global high score and
	/// localized name. opt must be a valid index into optionName.
	/// </summary>
	void SelectOption(int opt,bool swSelect, bool swEnabled, int numStars, ASMenu entity)
	{
		GameObject OBJOption = menuScreen.transform.Find(optionName[opt]).gameObject;
		GameObject OBJIcon;
		
		OBJIcon = OBJOption.transform.Find("Default").gameObject;
		OBJIcon.SetActiveRecursively(swEnabled);
		OBJIcon = OBJOption.transform.Find("Disabled").gameObject;
		OBJIcon.SetActiveRecursively(!swEnabled);
		
		string StarName;
		// Exactly one StarN icon is shown, the one equal to numStars, so 0 stars, or more than 5,
		// shows none on the button.
		for(int i=1; i<=5; i++)
		{
			StarName = "Star" + i.ToString();
			OBJIcon = OBJOption.transform.Find(StarName).gameObject;
			if(i==numStars)
			{
				OBJIcon.SetActiveRecursively(true);
			}
			else
			{
				OBJIcon.SetActiveRecursively(false);
			}
		}
		
		OBJIcon = OBJOption.transform.Find("Selection").gameObject;
		OBJIcon.SetActiveRecursively(swSelect);
		
		if(swSelect)
		{
			//Moving Selector
			OBJSelect.transform.position = OBJIcon.transform.position;
			
			//Updating Selection Data
			long Score;
			// The first five prologue levels show zero score, zero stars and zero global score in
			// the panel.
			if((currentEnv == DataManager.ENVIRONMENT.PROLOGUE) && (opt<5))
			{
				Score = 0;
			}
			else
			{
				Score = dManager.GetHighScore(currentEnv,opt);
			}
			
			OBJIcon = menuScreen.transform.Find("ValueSelectedLevelHighScore").gameObject;
			
			MenuText ValueScoreText;
			ValueScoreText = OBJIcon.GetComponent<MenuText>();
			ValueScoreText.AssignValue(Score);
			
			int nstars;
			
			nstars = numStars;
			if((currentEnv == DataManager.ENVIRONMENT.PROLOGUE) && (opt<5))
				nstars = 0;
			
			OBJIcon = menuScreen.transform.Find("ValueSelectedLevelStars").gameObject;
			// Unlike the button, the panel lights stars 1 through nstars: with 3 stars, Star1 to
			// Star3 are active and Star4 and Star5 inactive.
			for(int i=1; i<=5; i++)
			{
				StarName = "Star" + i.ToString();
				GameObject OBJStar = OBJIcon.transform.Find(StarName).gameObject;
				if(i<=nstars)
				{
					OBJStar.SetActiveRecursively(true);
				}
				else
				{
					OBJStar.SetActiveRecursively(false);
				}
			}
			
			
			if((currentEnv == DataManager.ENVIRONMENT.PROLOGUE) && (opt<5))
			{
				Score = 0;
			}
			else
			{
				Score = dManager.GetGlobalHighScore(currentEnv,opt);
			}
			
			OBJIcon = menuScreen.transform.Find("ValueSelectedLevelGlobalHighScore").gameObject;
			
			ValueScoreText = OBJIcon.GetComponent<MenuText>();
			ValueScoreText.AssignValue(Score);
			
			
			// Level names are numbered from 1, 25 per environment: level index 3 in an environment
			// whose enum value is 2 gives 3 + 1 + 50 = 54, so the key LEVELNAME54 is looked up
			// through Language.Get.
			int nametextid = opt + 1 + (25*((int)currentEnv));
			string nametext = "LEVELNAME" + nametextid.ToString();
			
			OBJIcon = menuScreen.transform.Find("ValueSelectedLevelName").gameObject;
			ValueScoreText = OBJIcon.GetComponent<MenuText>();
			ValueScoreText.AssignText(Language.Get(nametext));
		}
	}

	/// <summary>
	/// Fills the environment summary: stars won as a percentage of stars needed, average stars,
	/// environment high score and stars needed.
	/// </summary>
	void UpdateEnvData()
	{
		GameObject OBJIcon;
		
		//EnvStars won Data
		OBJIcon = menuScreen.transform.Find("ValueEnvStarsWon").gameObject;
		MenuText ValueText = OBJIcon.GetComponent<MenuText>();
		// Float division, then truncation to int: 37 stars of 50 needed gives 74, shown as "74% -
		// 37/50"; the figure is not capped at 100.
		int  num = (int)(((float)dManager.GetStarsNumber(currentEnv)/(float)dManager.GetEnvStarsToUnlock(currentEnv))*100);
		ValueText.AssignText(num.ToString() + "% - " + dManager.GetStarsNumber(currentEnv).ToString() + "/" + dManager.GetEnvStarsToUnlock(currentEnv).ToString());
		
		//Env Stars Average Data
		OBJIcon = menuScreen.transform.Find("ValueEnvAverageStars").gameObject;
		for(int i=1; i<=5; i++)
		{
			string StarName = "Star" + i.ToString();
			GameObject OBJStar = OBJIcon.transform.Find(StarName).gameObject;
			// Star i is lit while i is at most the average, so an average of 3 lights Star1 to
			// Star3.
			if(i<=dManager.GetAverageStars (currentEnv))
			{
				OBJStar.SetActiveRecursively(true);
			}
			else
			{
				OBJStar.SetActiveRecursively(false);
			}
		}
		
		
		//Env High Score Data
		OBJIcon = menuScreen.transform.Find("ValueEnvHighScore").gameObject;
		ValueText = OBJIcon.GetComponent<MenuText>();
		ValueText.AssignValue(dManager.GetHighScore(currentEnv));
		
		//Stars per Environment to Unlock Data
		OBJIcon = menuScreen.transform.Find("ValueMinStartsToPass").gameObject;
		ValueText = OBJIcon.GetComponent<MenuText>();
		ValueText.AssignText(dManager.GetEnvStarsToUnlock(currentEnv).ToString());
	}
}
