using UnityEngine;


namespace Behaviours.ASMenuStates
{
//====================================================================
/// <summary>
/// SelectLevelCaves state.
/// </summary>
public class SelectLevelCavesState : FSMState<ASMenu>
{
	private GameObject OBJSelect;
	private GameObject menuScreen;
	
	private DataManager.ENVIRONMENT currentAmb;
	
	int numLevels = DataManager.MAX_CAVES_LEVELS;

	/// <summary>
	/// One entry per level index, 0 to 24, and every value is itself a level index, so adding or
	/// removing a level means renumbering references. Entries 3, 8, 13, 19 and 23 send all four
	/// values to the level before them; 0 and 24 refer to each other.
	/// </summary>
	ASMenu.TLevelsKeyMap[] KeyMap = new ASMenu.TLevelsKeyMap[] {
		new ASMenu.TLevelsKeyMap (24, 1,  24, 1),
		new ASMenu.TLevelsKeyMap (0,  2,  0,  2),
		new ASMenu.TLevelsKeyMap (1,  4,  1,  3),
		new ASMenu.TLevelsKeyMap (2,  2,  2,  2),
		new ASMenu.TLevelsKeyMap (2,  5,  2,  5),

		new ASMenu.TLevelsKeyMap (4,  6,  4,  6),
		new ASMenu.TLevelsKeyMap (5,  7,  5,  7),
		new ASMenu.TLevelsKeyMap (6,  8,  6,  9),
		new ASMenu.TLevelsKeyMap (7,  7,  7,  7),
		new ASMenu.TLevelsKeyMap (10,  7,  7,  10),
		
		new ASMenu.TLevelsKeyMap (11, 9,  9,  11),
		new ASMenu.TLevelsKeyMap (12, 10, 10,  12),
		new ASMenu.TLevelsKeyMap (14, 11, 13,  14),
		new ASMenu.TLevelsKeyMap (12,  12,  12,  12),
		new ASMenu.TLevelsKeyMap (15,  12,  12,  15),
		
		new ASMenu.TLevelsKeyMap (14,  16,  14,  16),
		new ASMenu.TLevelsKeyMap (15,  17,  15,  17),
		new ASMenu.TLevelsKeyMap (16,  18,  16,  18),
		new ASMenu.TLevelsKeyMap (17,  20,  17,  19),
		new ASMenu.TLevelsKeyMap (18,  18,  18,  18),
		
		new ASMenu.TLevelsKeyMap (18,  21,  18,  21),
		new ASMenu.TLevelsKeyMap (20,  22,  20,  22),
		new ASMenu.TLevelsKeyMap (21, 24,  23,  24),
		new ASMenu.TLevelsKeyMap (22, 22,  22,  22),
		new ASMenu.TLevelsKeyMap (22,  0,  22,  0)
	};

	private SelectLevelCommon Common = new SelectLevelCommon ();

	#region FSMState<ASMenu> implementation

	public void Enter (ASMenu entity)
	{
		menuScreen = entity.m_ScrSelectLevelCaves;
		entity.ShowMenuScreen (ASMenu.State.SelectLevelCaves, true);
		currentAmb = DataManager.ENVIRONMENT.CAVES;

		Common.commonEnter (entity, OBJSelect, menuScreen, currentAmb, numLevels, KeyMap);
		
		// Dlc1 hides level 24, Dlc2 hides level 14, and any state other than DlcAll hides both.
		if(entity.dManager.gameState == DataManager.GameState.Dlc1)
		{
			// Find returns null if the child is missing, so these names must match the screen's
			// children.
			Transform obj = menuScreen.transform.Find("OPTLevel24");
			obj.gameObject.SetActiveRecursively(false);
		}
		else if(entity.dManager.gameState == DataManager.GameState.Dlc2)
		{
			Transform obj = menuScreen.transform.Find("OPTLevel14");
			obj.gameObject.SetActiveRecursively(false);
		}
		else if(entity.dManager.gameState != DataManager.GameState.DlcAll)
		{
			Transform obj = menuScreen.transform.Find("OPTLevel14");
			obj.gameObject.SetActiveRecursively(false);
			obj = menuScreen.transform.Find("OPTLevel24");
			obj.gameObject.SetActiveRecursively(false);
		}
	}
	

	
	public void Execute (ASMenu entity)
	{
		// While a window is open, this state ignores menu input.
		if (entity.dManager.GetWindowManager().IsWindowEnabled())
			return;

		Common.commonExecute ();
	}
	
	
	public void Exit (ASMenu entity)
	{
		entity.ShowMenuScreen (ASMenu.State.SelectLevelCaves, false);
	}
	
	public void OnEvent(ASMenu entity, ESpidyEvent e, object param)
	{
	}
	
	#endregion
}
}
