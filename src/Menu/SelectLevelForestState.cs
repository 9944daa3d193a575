/*
 * Forest level-select menu state that hands the forest level count and key map to a shared
 * SelectLevelCommon helper, which does the setup and per-frame input. Enter shows the screen, runs
 * the common setup and then hides the level buttons for DLC content the game state lacks. Execute
 * forwards to the helper when no window is open, and Exit hides the screen.
 */
using UnityEngine;

namespace Behaviours.ASMenuStates
{
	public class SelectLevelForestState : FSMState<ASMenu>
	{
		private GameObject 		   OBJSelect;
		private GameObject         menuScreen;
		private DataManager.ENVIRONMENT currentEnv;
		private int                numLevels = DataManager.MAX_FOREST_LEVELS;
		/// <summary>
		/// Indexed by level, each entry lists four neighbour levels. Levels 0 and 24 wrap to each
		/// other, and entries 9, 14 and 21 send every direction back to 8, 13 and 20, so those
		/// levels are dead ends reached from their predecessor.
		/// </summary>
		private ASMenu.TLevelsKeyMap[]  KeyMap = new ASMenu.TLevelsKeyMap[DataManager.MAX_FOREST_LEVELS] {
				new ASMenu.TLevelsKeyMap( 24, 1,24, 1),
				new ASMenu.TLevelsKeyMap(  0, 2, 0, 2),
				new ASMenu.TLevelsKeyMap(  1, 3,1, 3),
				new ASMenu.TLevelsKeyMap(  2, 4, 2, 4),
				new ASMenu.TLevelsKeyMap(  3, 5, 3, 5),
				new ASMenu.TLevelsKeyMap(  4, 6, 4, 6),
				new ASMenu.TLevelsKeyMap(  7, 5, 5, 7),
				new ASMenu.TLevelsKeyMap(  8, 6, 6, 8),
				new ASMenu.TLevelsKeyMap( 10, 7, 9,10),
				new ASMenu.TLevelsKeyMap(  8, 8, 8, 8),
				
				new ASMenu.TLevelsKeyMap( 11, 8, 8,11),
				new ASMenu.TLevelsKeyMap( 12,10,10,12),
				new ASMenu.TLevelsKeyMap( 13,11,11,13),
				new ASMenu.TLevelsKeyMap( 14,15,12,15),
				new ASMenu.TLevelsKeyMap( 13,13,13,13),
				new ASMenu.TLevelsKeyMap( 13,16,13,16),
				new ASMenu.TLevelsKeyMap( 15,17,15,17),
				new ASMenu.TLevelsKeyMap( 16,18,16,18),
				new ASMenu.TLevelsKeyMap( 17,19,17,19),
				new ASMenu.TLevelsKeyMap( 18,20,18,20),
				
				new ASMenu.TLevelsKeyMap( 19,22,21,22),
				new ASMenu.TLevelsKeyMap( 20,20,20,20),
				new ASMenu.TLevelsKeyMap( 20,23,20,23),
				new ASMenu.TLevelsKeyMap( 22,24,22,24),
				new ASMenu.TLevelsKeyMap( 23, 0,23,0)
		};

		private SelectLevelCommon Common = new SelectLevelCommon();

		public void Enter(ASMenu entity) 
		{
			menuScreen = entity.m_ScrSelectLevelForest;
			entity.ShowMenuScreen( ASMenu.State.SelectLevelForest, true );
			
			currentEnv = DataManager.ENVIRONMENT.FOREST;
			
			// OBJSelect is passed unassigned; commonEnter locates the selector under menuScreen
			// itself.
			Common.commonEnter(entity,OBJSelect,menuScreen,currentEnv,numLevels,KeyMap);

			// Hide the last level if we only have the first dlc
			if(entity.dManager.gameState == DataManager.GameState.Dlc1)
			{
				// Hiding runs after commonEnter, so it overrides the icons drawn there; these
				// buttons are level indices 21 and 14, and Find is not null-checked, so both must
				// exist.
				var lastLevelButton = menuScreen.transform.Find("OPTLevel22");
				lastLevelButton.gameObject.SetActiveRecursively(false);
			}
			// Hide the first level if we only have the second dlc
			else if(entity.dManager.gameState == DataManager.GameState.Dlc2)
			{
				var firstLevelButton = menuScreen.transform.Find("OPTLevel15");
				firstLevelButton.gameObject.SetActiveRecursively(false);
			}
			// Hide both if we don't have either dlc
			else if(entity.dManager.gameState != DataManager.GameState.DlcAll)
			{
				var lastLevelButton = menuScreen.transform.Find("OPTLevel15");
				lastLevelButton.gameObject.SetActiveRecursively(false);
				lastLevelButton = menuScreen.transform.Find("OPTLevel22");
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
			entity.ShowMenuScreen( ASMenu.State.SelectLevelForest, false );
		}

		public void OnEvent(ASMenu entity, ESpidyEvent e, object param)
		{
		}
	}
}
