/*
 * Moves a highlight among three help options and opens the chosen one. Enter caches the option
 * objects and marks each one selected or not. Up and Down hand the index to the entity's previous
 * and next helpers, and OK changes to the matching sub-state. Enter does not reset Selected, so
 * the highlight stays where it was last left.
 */
using UnityEngine;

namespace Behaviours.InGameScreenStates
{
	// The pause screen's help page: how to play, controls and settings; Back returns to the main page.
	public class InGameScreenHelpState : FSMState<InGameScreen>
	{
		enum EOptions
		{
			HowToPlay = 0,
			Controls,
			Settings,
			Max
		}

		EOptions Selected = EOptions.HowToPlay;
		bool[] optionAvailable = {true,true,true};
		string[] nameObjects  = {"OPTHowToPlay","OPTControls","OPTSettings"};
		GameObject[] optObjects = new GameObject[(int) EOptions.Max];

		public void Enter(InGameScreen entity)
		{
			entity.ShowMenuScreen(InGameScreen.State.Help, true);
			for (var i = EOptions.HowToPlay; i < EOptions.Max; i++)
			{
				// Each option object is looked up once by its name under m_SrcHelp, then kept in
				// optObjects.
				if (optObjects[(int)i] == null)
					optObjects[(int)i] = entity.m_SrcHelp.transform.Find(nameObjects[(int)i]).gameObject;

				entity.AssignTextMaterials(optObjects[(int)i].GetComponent<MenuText>());
				entity.SelectOption((int)i, Selected == i, optionAvailable, optObjects);
			}
		}

		public void Execute(InGameScreen entity)
		{
			if (entity.dManager != null && entity.dManager.GetWindowManager().IsWindowEnabled())
				return;

			if (entity.GetPad().GetUIBack())
			{
				entity.ChangeState(InGameScreen.State.Main);
				entity.PlayCancelSound();
				return;
			}
			else
			if (entity.GetPad().GetUIUp())
			{
				// The old option is unmarked before the index moves and the new one marked after,
				// so only one option stays highlighted.
				entity.SelectOption((int)Selected, false, optionAvailable, optObjects);
				Selected = (EOptions)entity.GetPrevOption((int)Selected, (int)EOptions.Max, optionAvailable);
				entity.SelectOption((int)Selected, true, optionAvailable, optObjects);
				entity.PlaySelectSound();
			}
			else
			if (entity.GetPad().GetUIDown())
			{
				entity.SelectOption((int)Selected, false, optionAvailable, optObjects);
				Selected = (EOptions)entity.GetNextOption((int)Selected, (int)EOptions.Max, optionAvailable);
				entity.SelectOption((int)Selected, true, optionAvailable, optObjects);
				entity.PlaySelectSound();
			}

			// OK is checked apart from the Back/Up/Down chain, so an OK in the same frame as Up or
			// Down opens the option just moved to.
			if (entity.GetPad().GetUIOk())
			{
				switch (Selected)
				{
				case EOptions.HowToPlay:
					entity.ChangeState(InGameScreen.State.HelpHowToPlay);
					break;
				case EOptions.Controls:
					entity.ChangeState(InGameScreen.State.HelpControls);
					break;
				case EOptions.Settings:
					entity.ChangeState(InGameScreen.State.HelpSettings);
					break;
				}
				entity.PlayAcceptSound();
			}
		}

		public void Exit(InGameScreen entity)
		{
			entity.ShowMenuScreen(InGameScreen.State.Help, false);
		}

		public void OnEvent(InGameScreen entity, ESpidyEvent e, object param)
		{
		}
	}
}
