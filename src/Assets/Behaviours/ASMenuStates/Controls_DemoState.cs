/*
 * Runs the controls screen shown before the demo. Enter shows the screen and relabels its A button
 * with localized text. Each frame, unless a window is open, the confirm input loads the forest
 * environment with the scenery picked on the menu. Exit hides the screen.
 */
using UnityEngine;


namespace Behaviours.ASMenuStates
{
	public class Controls_DemoState : FSMState<ASMenu>
	{
		GameObject m_currentScreenAssets;

		public void Enter(ASMenu entity)
		{
			m_currentScreenAssets = entity.m_ScrControlsDemo;
			
			entity.ShowMenuScreen(ASMenu.State.Controls_Demo, true);
			
			// The button and its Text child are looked up by name, so renaming either object in
			// the scene makes this lookup fail.
			GameObject myButton = m_currentScreenAssets.transform.Find("Button(A)").gameObject;
			GameObject text = myButton.transform.Find("Text").gameObject;
			
			MenuText menuText = text.GetComponent<MenuText>();
			menuText.AssignLocalizedText("BUTTONBAR_CONTINUE");
		}
		
		public void Execute(ASMenu entity)
		{
			// While a window is open, input is left to that window and the level does not load.
			if (entity.dManager.GetWindowManager().IsWindowEnabled())
				return;

			if (entity.GetPad().GetUIOk())
			{
				entity.dManager.LoadLevel(DataManager.ENVIRONMENT.FOREST, entity.ScenerySelectedOnMenu);
			}			
		}
		
		public void Exit(ASMenu entity)
		{
			entity.ShowMenuScreen(ASMenu.State.Controls_Demo, false);		
		}

		public void OnEvent(ASMenu entity, ESpidyEvent e, object param)
        {
        }
	}
}
