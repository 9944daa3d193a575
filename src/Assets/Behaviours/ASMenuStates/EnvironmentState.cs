/*
 * Drives the environment selection screen of the menu state machine. Enter picks which of the
 * three environments starts highlighted, fills in the campaign summary and each environment's
 * progress, and draws every option. Execute reads pad input on each call: it steps the highlight
 * left or right across unlocked environments, opens a level-select state, goes back to the main
 * menu, or opens leaderboards. The Selected field carries the highlight between Enter and Execute.
 * SelectOption redraws one option's child objects and, for the highlighted option, the shared
 * detail panel.
 */
using UnityEngine;
using System;


namespace Behaviours.ASMenuStates
{
	public class EnvironmentState : FSMState<ASMenu>
	{
		/// <summary>
		/// Highlighted environment. It is kept between Execute calls, and OK uses it to choose
		/// which level-select state to open.
		/// </summary>
		DataManager.ENVIRONMENT Selected;
		/// <summary>
		/// Cursor object that SelectOption moves onto the highlighted option. Enter must look it up
		/// before it makes any SelectOption call.
		/// </summary>
		GameObject OBJSelect;
		/// <summary>
		/// Child names of the option objects, indexed by the ENVIRONMENT value cast to int. Their
		/// order must therefore follow the enum from FOREST up to just before NONEMAX.
		/// </summary>
		string[] optionName = {"OPTForest", "OPTPond", "OPTCaves"};
		
		public EnvironmentState()
		{
		}
		

		public void Enter( ASMenu entity )
		{
			entity.ShowMenuScreen( ASMenu.State.Environment, true );
			
			OBJSelect = entity.m_ScrEnvironment.transform.Find("OBJSpidy").gameObject;
			
			// Campaign totals and the percent labels are refreshed on every entry to this state,
			// not only the first.
			UpdateCampData(entity);
			
			// previous level
			Selected = entity.dManager.GetPrevEnv();
			// previous screen
			if (entity.fsm!=null){
				// Returning from one of the level-select states overrides the stored previous
				// environment, matched by the previous state's type name. For example, coming back
				// from SelectLevelPondState highlights POND.
				Type  prevState = entity.fsm.GetPreviousStateType();
				if(prevState!=null){
					if(prevState.Name == "SelectLevelForestState"){
						Selected = DataManager.ENVIRONMENT.FOREST;
					}else if(prevState.Name == "SelectLevelPondState"){
						Selected = DataManager.ENVIRONMENT.POND;
					}else if(prevState.Name == "SelectLevelCavesState"){
						Selected = DataManager.ENVIRONMENT.CAVES;
					}
				}
			}
			// NONEMAX means nothing was chosen yet. The menu's own remembered environment is tried
			// next, then FOREST.
			if(Selected == DataManager.ENVIRONMENT.NONEMAX){						
				if(entity.GetMenuEnv() != DataManager.ENVIRONMENT.NONEMAX)
					Selected = entity.GetMenuEnv();
				else
				Selected = DataManager.ENVIRONMENT.FOREST;
			}	
			
			// A locked choice falls back to FOREST, which is also the only environment
			// SelectOption treats as available in Trial.
			if(entity.dManager.IsEnvUnlocked(Selected) == false)
				Selected = DataManager.ENVIRONMENT.FOREST;
		
		
			// Every option is redrawn so that highlight and Default/Disabled states left over from
			// a previous visit are reset. Only the option equal to Selected gets the highlight.
			for (DataManager.ENVIRONMENT option = DataManager.ENVIRONMENT.FOREST; option < DataManager.ENVIRONMENT.NONEMAX; option++)
			{
				if (Selected == option)
				{
					SelectOption(option, true, entity);
				}
				else
				{
					SelectOption(option, false, entity);
				}
			}
			
			// The Y button is hidden in Trial and Full game states and when swSteamInitialized is
			// false. These are the same conditions Execute checks before it opens leaderboards.
			if(entity.dManager.gameState == DataManager.GameState.Trial || entity.dManager.gameState == DataManager.GameState.Full){
				entity.m_ScrCommonControlsBar.transform.Find("Button(Y)").gameObject.SetActiveRecursively(false);
			}
			
			if(entity.dManager.swSteamInitialized == false){
				entity.m_ScrCommonControlsBar.transform.Find("Button(Y)").gameObject.SetActiveRecursively(false);
			}
		}
		
		
		public void Execute( ASMenu entity )
		{
			// While the window manager has a window open, this state ignores all input.
			if(entity.dManager.GetWindowManager().IsWindowEnabled()){
				return;
			}
			
			// Back does not return, so the checks below still run in this frame.
			if (entity.GetPad().GetUIBack())
			{
				entity.ChangeState(ASMenu.State.MainMenu);
				entity.PlayCancelSound();
			}
			if (entity.GetPad().GetUIY())
			{
				// Without the flag, Y only plays the cancel sound and returns, which skips
				// navigation and OK for this frame.
				if(entity.dManager.swSteamInitialized == false){
					entity.PlayCancelSound();
					return;
				}
				// In Trial or Full game states, Y does nothing and plays no sound.
				if (entity.dManager.gameState != DataManager.GameState.Trial  &&
				    entity.dManager.gameState != DataManager.GameState.Full ){
					entity.ChangeState(ASMenu.State.Leaderboards);
					entity.PlayAcceptSound();
					entity.prevMenu = ASMenu.State.Environment;
				}
			}
			DataManager.ENVIRONMENT NewSelected = Selected;
			// Left and right are ignored in Trial, so the highlight stays where Enter put it.
			if(entity.dManager.gameState != DataManager.GameState.Trial){				
				if (entity.GetPad().GetUIRight())
				{
					NewSelected = GetNextAvailableEnv(Selected, entity);
				}
				else if (entity.GetPad().GetUILeft())
				{
					NewSelected = GetPrevAvailableEnv(Selected, entity);
				}
			}
			// Redraws only on a change. The old option is unhighlighted first, then the new one
			// highlighted, so OBJSelect and the detail panel end up on the new option.
			if (NewSelected != Selected)
			{
				SelectOption(Selected, false, entity);
				Selected = NewSelected;
				SelectOption(Selected, true, entity);
				entity.PlaySelectSound();
			}
			
			// button A
			if (entity.GetPad().GetUIOk())
			{
				// OK records the environment with SetMenuEnv and switches to that environment's
				// level-select state. The accept sound plays after the switch.
				switch (Selected)
				{
				case DataManager.ENVIRONMENT.FOREST:
					entity.SetMenuEnv(Selected);
					entity.ChangeState(ASMenu.State.SelectLevelForest);
					break;
				case DataManager.ENVIRONMENT.POND:
					entity.SetMenuEnv(Selected);
					entity.ChangeState(ASMenu.State.SelectLevelPond);
					break;
				case DataManager.ENVIRONMENT.CAVES:
					entity.SetMenuEnv(Selected);
					entity.ChangeState(ASMenu.State.SelectLevelCaves);
					break;
				}
				
				entity.PlayAcceptSound();
			}
		}
		
		
		public void Exit( ASMenu entity )
		{
			entity.ShowMenuScreen( ASMenu.State.Environment, false );
		}
		

		public void OnEvent( ASMenu entity, ESpidyEvent e, System.Object param )
		{
		}
		
		
		/// <summary>
		/// An option counts as available when IsEnvUnlocked is true, and in Trial only if it is
		/// FOREST. An available option shows Default only while not highlighted and hides Disabled.
		/// An unavailable option hides Default and shows Disabled. The Selected child follows
		/// swSelect on its own, so a highlighted unavailable option shows both Disabled and
		/// Selected.
		/// </summary>
		private void SelectOption(DataManager.ENVIRONMENT opt, bool swSelect, ASMenu entity)
		{
			GameObject obj = entity.m_ScrEnvironment.transform.Find(optionName[(int)opt]).gameObject;
			bool swEnv = true;
			swEnv = entity.dManager.IsEnvUnlocked(opt);
			if (entity.dManager.gameState == DataManager.GameState.Trial && opt != DataManager.ENVIRONMENT.FOREST){
				swEnv = false;
			}
			GameObject child;
			
			if (swEnv == true){
				child = obj.transform.Find("Default").gameObject;
				child.SetActiveRecursively(!swSelect);
				child = obj.transform.Find("Disabled").gameObject;
				child.SetActiveRecursively(false);
			}else{
				child = obj.transform.Find("Default").gameObject;
				child.SetActiveRecursively(false);
				child = obj.transform.Find("Disabled").gameObject;
				child.SetActiveRecursively(true);				
			}
			
			// The percent label stays visible whatever the availability or highlight.
			child = obj.transform.Find("ValuePercent").gameObject;
			child.SetActiveRecursively(true);
			
			child = obj.transform.Find("Selected").gameObject;
			child.SetActiveRecursively(swSelect);
			
			// Only the highlighted option moves the cursor to its world position and fills the
			// shared detail panel with its high score, stars, global high score and name.
			if(swSelect==true){
				OBJSelect.transform.position = obj.transform.position;
				
				child = entity.m_ScrEnvironment.transform.Find("ValueSelectedEnvHighScore").gameObject;
				MenuText mt = child.GetComponent<MenuText>();
				mt.AssignValue( entity.dManager.GetHighScore(opt));
				
				child = entity.m_ScrEnvironment.transform.Find("ValueSelectedEnvLevelStars").gameObject;
				GameObject star;
				string nstar;
				// Star1 to Star5 are lit up to the average. With an average of 3, Star1 to Star3
				// are active and Star4 and Star5 are hidden.
				for(int i=1; i<=5; i++){
					nstar = "Star"+i.ToString();
					star = child.transform.Find(nstar).gameObject;
					if(i<=entity.dManager.GetAverageStars(opt)){
						star.SetActiveRecursively(true);
					}else{
						star.SetActiveRecursively(false);					
					}
				}
				
				
				
				child = entity.m_ScrEnvironment.transform.Find("ValueSelectedEnvGlobalHighScore").gameObject;
				mt = child.GetComponent<MenuText>();
				mt.AssignValue( entity.dManager.GetGlobalHighScore(opt));
				
				// The name stays empty for any value outside the three cases.
				string envName = string.Empty;
				switch (opt)
				{
				case DataManager.ENVIRONMENT.FOREST:
					envName = Language.Get("MENU_ENV_AMBIENTNAME0");
					break;
				case DataManager.ENVIRONMENT.POND:
					envName = Language.Get("MENU_ENV_AMBIENTNAME1");
					break;
				case DataManager.ENVIRONMENT.CAVES:
					envName = Language.Get("MENU_ENV_AMBIENTNAME2");
					break;
				}
				child = entity.m_ScrEnvironment.transform.Find("ValueSelectedEnvName").gameObject;
				mt = child.GetComponent<MenuText>();
				mt.AssignText(envName);
			}
		}
		
		
		/// <summary>
		/// Steps forward, wrapping from NONEMAX back to FOREST, and returns the first unlocked
		/// environment. Example: current FOREST, POND locked, CAVES unlocked; POND is skipped and
		/// CAVES is returned. If no other environment is unlocked, the loop comes back to
		/// currentEnv and returns it, so the highlight does not move.
		/// </summary>
		private DataManager.ENVIRONMENT GetNextAvailableEnv(DataManager.ENVIRONMENT currentEnv, ASMenu entity)
		{
			DataManager.ENVIRONMENT retEnv=currentEnv;
			
			do {
				retEnv = retEnv+1;
				if(retEnv == DataManager.ENVIRONMENT.NONEMAX){
					retEnv = DataManager.ENVIRONMENT.FOREST;
				}
			
				if(entity.dManager.IsEnvUnlocked(retEnv) == true){
					return retEnv;
				}
				
			}
			while (currentEnv!=retEnv);
				
			
			return retEnv;
		}

		/// <summary>
		/// Mirror of GetNextAvailableEnv that steps backward, with FOREST wrapping to CAVES as the
		/// last option. From CAVES, with POND locked and FOREST unlocked, it returns FOREST.
		/// </summary>
		private DataManager.ENVIRONMENT GetPrevAvailableEnv(DataManager.ENVIRONMENT currentEnv, ASMenu entity)
		{
			DataManager.ENVIRONMENT retEnv=currentEnv;
			
			do {
				if(retEnv == DataManager.ENVIRONMENT.FOREST){
					retEnv = DataManager.ENVIRONMENT.CAVES;
				}else{
					retEnv = retEnv-1;
				}
			
				if(entity.dManager.IsEnvUnlocked(retEnv) == true){
					return retEnv;
				}
				
			}
			while (currentEnv!=retEnv);
			
			
			return retEnv;
		}
		
		/// <summary>
		/// Fills in the campaign panel: the count of stars won, up to five lit stars for the
		/// campaign average (same rule as in SelectOption), and the campaign high score. It then
		/// sets each option's ValuePercent label.
		/// </summary>
		private void UpdateCampData(ASMenu entity)
		{
			// CAMP Stars
			GameObject obj = entity.m_ScrEnvironment.transform.Find("ValueCampStarsWon").gameObject;
			MenuText mt = obj.GetComponent<MenuText>();
			int campStarPer = (int)((float)entity.dManager.GetCampStarsNumber()
			                        / (float)entity.dManager.GetCampStarsToUnlock()
			                        * 100);			
			mt.AssignText(entity.dManager.GetCampStarsNumber().ToString());
			
			// Average stars in campaign
			GameObject star;
			obj = entity.m_ScrEnvironment.transform.Find("ValueCampAverageStars").gameObject;
			string nstar;
			for(int i=1; i<=5; i++){
				nstar = "Star"+i.ToString();
				star = obj.transform.Find(nstar).gameObject;
				if(i <= entity.dManager.GetCampAverageStars()){
					star.SetActiveRecursively(true);
				}else{
					star.SetActiveRecursively(false);					
				}
			}			
			
			
			// Campaign high score
			obj = entity.m_ScrEnvironment.transform.Find("ValueCampHighScore").gameObject;
			mt = obj.GetComponent<MenuText>();
			mt.AssignValue(entity.dManager.GetCampHighScore());
			
			// Options menu
			for (DataManager.ENVIRONMENT option = DataManager.ENVIRONMENT.FOREST; option < DataManager.ENVIRONMENT.NONEMAX; option++)
			{
				obj = entity.m_ScrEnvironment.transform.Find(optionName[(int)option]).gameObject;
				GameObject child = obj.transform.Find("ValuePercent").gameObject;
				mt = child.GetComponent<MenuText>();				
				// Stars won divided by stars needed to unlock, times 100, truncated by the int
				// cast. For example, 10 of 40 gives 25 and is shown as "25% - 10/40"; 1 of 3 gives
				// 33.
				campStarPer = (int)((float)entity.dManager.GetStarsNumber(option)
				                    / (float)entity.dManager.GetEnvStarsToUnlock(option)
				                    * 100);			
				mt.AssignText(campStarPer.ToString() + "% - "
				              + entity.dManager.GetStarsNumber(option).ToString() + "/"
				              + entity.dManager.GetEnvStarsToUnlock(option).ToString());
			}
		}
		
	}
}
