/*
 * Runs the end-of-demo screen as a state of the menu's state machine. Enter shows the screen and
 * sets the materials and default look of its three option texts. Execute reads the pad once per
 * frame and ends at the first matching button. Y opens an exit confirmation dialog whose accept
 * callback quits the application. Confirm opens the marketplace UI and returns to the main menu,
 * and back returns to the main menu. Exit hides the screen.
 */
using UnityEngine;


namespace Behaviours.ASMenuStates
{
	public class DemoFinalScreenState : FSMState<ASMenu>
	{
		GameObject m_currentScreenAssets;
		
		/// <summary>
		/// Max is only a loop bound. Its value, 3, matches the length of optionName, which is
		/// indexed by (int)option.
		/// </summary>
		private enum option{ MainMenu, Unlock, ReturnLib, Max };		
		string [] optionName = 		{ "OPTMainMenu", "OPTUnlockFullGame", "OPTReturnToGameLib" };		
		bool [] optionAvailable;


		public void Enter(ASMenu entity)
		{
			optionAvailable = 	new bool[3] { true, false, false }; //Por defecto, solo esta seleccionda la primera opcion

			m_currentScreenAssets = entity.m_ScrDemoFinalScreen;
			
			entity.ShowMenuScreen(ASMenu.State.DemoFinalScreen, true);


			// This walks MainMenu, Unlock and ReturnLib, which are indices 0, 1 and 2, so each
			// text object gets materials and is reset to its default look.
			for(option o = option.MainMenu; o < option.Max; o++)
			{
				AssignTexturesToTexts(o, entity);
				SelectOption(o, false);
			}
		}
		
		public void Execute(ASMenu entity)
		{
			// When the exit dialog opened below is showing, this return keeps further presses from
			// reaching this screen.
			if (entity.dManager.GetWindowManager().IsWindowEnabled())
				return;

			if (entity.GetPad().GetUIY())
			{
				entity.dManager.GetComponent<SaveDataManager>().OpenMessageDialog(SaveDataManager.ReturnCode.ExitGameConfirmation, false, new WindowManager.OnAcceptCB(OnExitCallbackExit));
				// The axes are cleared so that the same press is not read again by the dialog.
				entity.GetPad().ResetInputAxes();
				entity.PlayCancelSound();
			}
			else if (entity.GetPad().GetUIOk() )
			{
				entity.dManager.GetComponent<DRM_Manager>().ShowMarketPlaceUI();				
				entity.ChangeState(ASMenu.State.MainMenu);
				entity.PlayAcceptSound();					

			}
			else if (entity.GetPad().GetUIBack())
			{
				entity.ChangeState(ASMenu.State.MainMenu);
				entity.PlayCancelSound();
			}

		}
		
		public void Exit(ASMenu entity)
		{
			entity.ShowMenuScreen(ASMenu.State.DemoFinalScreen, false);		
		}

		public void OnEvent(ASMenu entity, ESpidyEvent e, object param)
        {
        }

		/// <summary>
		/// swSelect is not read. Each call puts the text back in its default state.
		/// </summary>
		void SelectOption(option opt, bool swSelect)
		{
			GameObject optObject = m_currentScreenAssets.transform.Find(optionName[(int)opt]).gameObject;
			MenuText optText = optObject.GetComponent<MenuText>();
			
			optText.SetDefault();
		}

		void AssignTexturesToTexts(option opt, ASMenu entity)
		{
			GameObject optObject = m_currentScreenAssets.transform.Find(optionName[(int)opt]).gameObject;
			MenuText optText = optObject.GetComponent<MenuText>();

			entity.AssignTextMaterials(optText);
		}
		
		#region Callbacks
		void OnExitCallbackExit()
		{
			Application.Quit();
		}
		#endregion
	}
}
