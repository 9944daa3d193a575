/*
 * Pond level-select menu state that hands the pond level count and key map to a shared
 * SelectLevelCommon helper, which does the setup and per-frame input. Enter shows the screen, runs
 * the common setup and then hides the level buttons for DLC content the game state lacks. Execute
 * forwards to the helper when no window is open, and Exit hides the screen.
 */
using UnityEngine;

namespace Behaviours.ASMenuStates
{
	public class SelectLevelPondState : FSMState<ASMenu>
	{
		private GameObject 		   OBJSelect;
		private GameObject         menuScreen;
		private DataManager.ENVIRONMENT currentEnv;
		private int                numLevels = DataManager.MAX_POND_LEVELS;
		/// <summary>
		/// Indexed by level, each entry lists four neighbour levels. Levels 0 and 24 wrap to each
		/// other, and entries 4, 9, 15 and 20 send every direction back to 3, 8, 14 and 19, making
		/// those levels dead ends entered only from their predecessor.
		/// </summary>
		private ASMenu.TLevelsKeyMap[]  KeyMap = new ASMenu.TLevelsKeyMap[DataManager.MAX_POND_LEVELS] {
			new ASMenu.TLevelsKeyMap( 24, 1,24, 1),
			new ASMenu.TLevelsKeyMap(  0, 2, 0, 2),
			new ASMenu.TLevelsKeyMap(  1, 3, 1, 3),
			new ASMenu.TLevelsKeyMap(  2, 5, 2, 4),
			new ASMenu.TLevelsKeyMap(  3, 3, 3, 3),
			new ASMenu.TLevelsKeyMap(  3, 6, 3, 6),
			new ASMenu.TLevelsKeyMap(  5, 7, 5, 7),
			new ASMenu.TLevelsKeyMap(  8, 6, 6, 8),
			new ASMenu.TLevelsKeyMap( 10, 7, 7, 9),
			new ASMenu.TLevelsKeyMap(  8, 8, 8, 8),
			
			new ASMenu.TLevelsKeyMap( 11, 8, 8,11),
			new ASMenu.TLevelsKeyMap( 12,10,10,12),
			new ASMenu.TLevelsKeyMap( 13,11,11,13),
			new ASMenu.TLevelsKeyMap( 14,12,12,14),
			new ASMenu.TLevelsKeyMap( 15,16,13,16),
			new ASMenu.TLevelsKeyMap( 14,14,14,14),
			new ASMenu.TLevelsKeyMap( 14,17,14,17),
			new ASMenu.TLevelsKeyMap( 16,18,16,18),
			new ASMenu.TLevelsKeyMap( 17,19,17,19),
			new ASMenu.TLevelsKeyMap( 18,21,20,21),
			
			new ASMenu.TLevelsKeyMap( 19,19,19,19),
			new ASMenu.TLevelsKeyMap( 19,22,19,22),
			new ASMenu.TLevelsKeyMap( 21,23,21,23),
			new ASMenu.TLevelsKeyMap( 22,24,22,24),
			new ASMenu.TLevelsKeyMap( 23, 0,23,0)
		};

		private SelectLevelCommon Common = new SelectLevelCommon();

		public void Enter(ASMenu entity) 
		{
			menuScreen = entity.m_ScrSelectLevelPond;

			entity.ShowMenuScreen( ASMenu.State.SelectLevelPond, true );

			currentEnv = DataManager.ENVIRONMENT.POND;

			// OBJSelect is passed unassigned; commonEnter locates the selector under menuScreen
			// itself.
			Common.commonEnter(entity,OBJSelect,menuScreen,currentEnv,numLevels,KeyMap);			

			// Hide the last level if we only have the first dlc
			if(entity.dManager.gameState == DataManager.GameState.Dlc1)
			{
				// Runs after commonEnter, so it overrides the icons drawn there; OPTLevel21 and
				// OPTLevel10 are level indices 20 and 9, two of the dead-end entries in KeyMap,
				// and Find is not null-checked.
				var firstLevelButton = menuScreen.transform.Find("OPTLevel21");
				firstLevelButton.gameObject.SetActiveRecursively(false);
			}
			// Hide the first level if we only have the second dlc
			else if(entity.dManager.gameState == DataManager.GameState.Dlc2)
			{
				var firstLevelButton = menuScreen.transform.Find("OPTLevel10");
				firstLevelButton.gameObject.SetActiveRecursively(false);
			}
			// Hide both if we don't have either dlc
			else if(entity.dManager.gameState != DataManager.GameState.DlcAll)
			{	
				var lastLevelButton = menuScreen.transform.Find("OPTLevel10");
				lastLevelButton.gameObject.SetActiveRecursively(false);
				lastLevelButton = menuScreen.transform.Find("OPTLevel21");
				lastLevelButton.gameObject.SetActiveRecursively(false);
			}
		}

		public void Execute(ASMenu entity)
		{
			// If we're showing a window don't try to control menu
			if (entity.dManager.GetWindowManager().IsWindowEnabled())
				return;
				
			Common.commonExecute();
		}

		public void Exit(ASMenu entity)
		{
			entity.ShowMenuScreen( ASMenu.State.SelectLevelPond, false );
		}

		public void OnEvent(ASMenu entity, ESpidyEvent e, object param)
		{
		}
	}

}
