/*
 * Drives the Help menu, a vertical list of four entries: How to Play, Controls, Settings and
 * Credits. Enter decides which entries are available from the game state. It finds each entry's
 * object under the Help screen once and keeps it, then applies text materials and highlights the
 * remembered selection. Execute moves the highlight up or down through the ASMenu helpers. OK
 * opens the chosen entry's state, and back returns to the main menu.
 */
using UnityEngine;


namespace Behaviours.ASMenuStates
{
	public class HelpState : FSMState<ASMenu>
    {
	    public enum EOptions
	    {
		    HowToPlay,
			Controls,
			Settings,
		    Credits,
		    Max
	    }

		private bool[] optionAvailable;
		/// <summary>
		/// This field is static, so the highlighted entry is kept across later visits to this menu.
		/// Max is used as "no selection yet".
		/// </summary>
		private static EOptions Selected = EOptions.Max;

		GameObject m_currentScreenAssets = null;
		private GameObject[] optObjects = new GameObject[(int)EOptions.Max];

		private string[] nameObjects = new string[(int)EOptions.Max]{
			"OPTHowToPlay",
			"OPTControls",
			"OPTSettings",
			"OPTCredits"	
		};
		
		public HelpState(){}

		public void Enter(ASMenu entity)
		{
			entity.ShowMenuScreen(ASMenu.State.Help, true);

			// In the PressDemo state, Credits is marked unavailable. Full, every DLC state and any
			// other state make all four entries available.
			if( entity.dManager.gameState == DataManager.GameState.Full    ||
			    entity.dManager.gameState == DataManager.GameState.Dlc1    ||
			    entity.dManager.gameState == DataManager.GameState.Dlc2    ||
			    entity.dManager.gameState == DataManager.GameState.DlcAll) {
				optionAvailable = new []{true, true, true, true};
			}else if( entity.dManager.gameState == DataManager.GameState.PressDemo) {
				optionAvailable = new []{true, true, true, false};
			}else{
				optionAvailable = new []{true, true, true, true};
			}
			
			// A first visit, or a visit after backing out, starts on How to Play.
			if(Selected == EOptions.Max)
			{
				Selected = EOptions.HowToPlay;
			}
			
			if(m_currentScreenAssets == null)
			{
				m_currentScreenAssets = entity.m_ScrHelp;
			}

			// Objects are found by the names in nameObjects, which share their order with
			// EOptions. They are looked up only while their slot is still empty.
			for(EOptions i = EOptions.HowToPlay; i < EOptions.Max; ++i)
			{
				if (optObjects[(int)i] == null)
					optObjects[(int)i] = m_currentScreenAssets.transform.Find(nameObjects[(int)i]).gameObject;
			}
			
			for( EOptions i = 0; i < EOptions.Max ; ++i )
			{
				MenuText mText = optObjects[(int)i].GetComponent<MenuText>();					
				entity.AssignTextMaterials(mText);
								
				if(Selected == i)
				{
					entity.SelectOption((int)i, true, optionAvailable, optObjects);
				}					
				else
				{
					entity.SelectOption((int)i, false, optionAvailable, optObjects);
				}
			}	
		}
		public void Execute(ASMenu entity)
		{    
			if( entity.dManager.GetWindowManager().IsWindowEnabled() )
				return;
			
			if( entity.GetPad().GetUIBack() )
			{
	            entity.ChangeState(ASMenu.State.MainMenu);
	            // Clearing the selection here makes the next visit start again on How to Play.
	            Selected = EOptions.Max;
				entity.PlayCancelSound();
			}
			
	        if( entity.GetPad().GetUIUp() )
	        {
	            
				entity.SelectOption((int)Selected, false, optionAvailable, optObjects);
				
				// The entity picks the next index and is given optionAvailable, which lets it take
				// unavailable entries such as the press demo's Credits into account.
				Selected = (EOptions)entity.GetPrevOption((int)Selected, (int)EOptions.Max, optionAvailable);
				entity.SelectOption ((int)Selected, true, optionAvailable, optObjects);


				entity.PlaySelectSound();
	        }
	        else if( entity.GetPad().GetUIDown() )
	        {
				
				entity.SelectOption((int)Selected, false, optionAvailable, optObjects);
				
				Selected = (EOptions)entity.GetNextOption((int)Selected, (int)EOptions.Max, optionAvailable);				
				entity.SelectOption((int)Selected, true, optionAvailable, optObjects);

				entity.PlaySelectSound();
	        }
			
			
	        if( entity.GetPad().GetUIOk() )
	        {
	            // Each entry maps to its own menu state. Settings goes to the shared Settings
	            // state rather than to a Help-specific one.
	            switch( Selected )
	            {
	            	case EOptions.HowToPlay:
	            	{
	       	            entity.ChangeState(ASMenu.State.HelpHowToPlay);
						entity.PlayAcceptSound();
		            }break;
	            	case EOptions.Controls:
	            	{
	       	            entity.ChangeState(ASMenu.State.HelpControls);				
						entity.PlayAcceptSound();
		            }break;
	            	case EOptions.Settings:
		            {
		                entity.ChangeState(ASMenu.State.Settings);
						entity.PlayAcceptSound();
					}break;
		            case EOptions.Credits:
		            {
		                entity.ChangeState(ASMenu.State.HelpCredits);
						entity.PlayAcceptSound();
		            }break;
				}
		    }
		}
		public void Exit(ASMenu entity)
		{
			entity.ShowMenuScreen(ASMenu.State.Help, false);
		}
		
		public void OnEvent(ASMenu entity, ESpidyEvent e, object param)
		{
		}
	}
}
