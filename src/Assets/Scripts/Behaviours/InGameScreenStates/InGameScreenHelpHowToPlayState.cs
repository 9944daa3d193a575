/*
 * Pages through the how-to-play backgrounds by one index. Enter finds the buttons and counter,
 * collects the backgrounds and shows the first page. Execute steps the index within range on each
 * press, and ShowPage redraws the backgrounds, buttons and counter from it. Back changes state,
 * and this state's Exit hides the page and plays the cancel sound.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Behaviours.InGameScreenStates
{
	// The pause screen's how-to-play pages (the how-to-play prefab's Background00..), paged by OK/Right and Prev/Left;
	// Back returns to the help page.
	public class InGameScreenHelpHowToPlayState : FSMState<InGameScreen>
	{
		int idSelected;
		List<GameObject> backgroundList = new List<GameObject>();
		GameObject nextButton;
		GameObject prevButton;
		MenuText screenIdText;

		public void Enter(InGameScreen entity)
		{
			entity.ShowMenuScreen(InGameScreen.State.HelpHowToPlay, true);
			Transform page = entity.m_helpHowToPlayObj.transform;
			nextButton = page.Find("ButtonNext(A)").gameObject;
			prevButton = page.Find("Button(X)").gameObject;
			screenIdText = page.Find("ScreenId").GetComponent<MenuText>();

			// Backgrounds are gathered on the first Enter only, by finding Background00,
			// Background01 and so on until a name is missing; with three found, the pages run 0 to
			// 2.
			if (backgroundList.Count == 0)
				for (Transform child; (child = page.Find("Background" + backgroundList.Count.ToString("00"))) != null; )
					backgroundList.Add(child.gameObject);

			// Every entry starts again at the first page.
			idSelected = 0;
			ShowPage(entity);
		}

		public void Execute(InGameScreen entity)
		{
			if (entity.dManager != null && entity.dManager.GetWindowManager().IsWindowEnabled())
				return;

			Pad pad = entity.GetPad();
			if (pad.GetUIBack())
			{
				entity.ChangeState(InGameScreen.State.Help);
				return;
			}
			// A press on the last page does nothing, not even a sound.
			if ((pad.GetUIOk() || pad.GetUIRight()) && idSelected < backgroundList.Count - 1)
			{
				++idSelected;
				ShowPage(entity);
				entity.PlaySelectSound();
			}
			if ((pad.GetUIPrev() || pad.GetUILeft()) && idSelected > 0)
			{
				--idSelected;
				ShowPage(entity);
				entity.PlaySelectSound();
			}
		}

		public void Exit(InGameScreen entity)
		{
			entity.ShowMenuScreen(InGameScreen.State.HelpHowToPlay, false);
			entity.PlayCancelSound();
		}

		public void OnEvent(InGameScreen entity, ESpidyEvent e, object param)
		{
		}

		// Only the selected page shown, the buttons that lead somewhere, and "n / count".
		void ShowPage(InGameScreen entity)
		{
			for (int i = 0; i < backgroundList.Count; i++)
				entity.SetActivate(backgroundList[i], i == idSelected);
			entity.SetActivate(prevButton, idSelected > 0);
			entity.SetActivate(nextButton, idSelected < backgroundList.Count - 1);
			screenIdText.AssignText(" " + (idSelected + 1).ToString() + " / " + backgroundList.Count.ToString());
		}
	}
}
