/*
 * Runs the paged "how to play" help screen as a state of the ASMenu state machine. Enter shows the
 * screen, finds its page objects, shows page one and hides the previous-page button. Execute then
 * pages forward on OK or right and back on previous or left, keeping exactly one page visible. It
 * also keeps the next and previous buttons and the "n / total" counter in step with the current
 * page. Back input returns to the Help state.
 */
using UnityEngine;
using System.Collections;


namespace Behaviours.ASMenuStates
{
	public class HelpHowToPlayState : FSMState<ASMenu>
    {
        private ASMenu entity;

		private int idSelected;
		private ArrayList backgroundList = new ArrayList();

		private GameObject nextButton;
		private GameObject prevButton;

		private MenuText screenIdText;

		public HelpHowToPlayState(){}
		
		public void Enter(ASMenu _entity)
		{
			entity = _entity;
			entity.ShowMenuScreen(ASMenu.State.HelpHowToPlay, true);
			nextButton = entity.m_ScrHelpHowToPlay.transform.Find("ButtonNext(A)").gameObject;
			prevButton = entity.m_ScrHelpHowToPlay.transform.Find("Button(X)").gameObject;
			screenIdText = entity.m_ScrHelpHowToPlay.transform.Find("ScreenId").gameObject.GetComponent<MenuText>();

			// Pages are found as children named Background00, Background01 and so on, stopping at
			// the first missing number. The list is filled only on the first Enter and reused
			// afterwards.
			if(backgroundList.Count == 0)
			{	int i = 0;
				Transform child;

				do{
					string screenName = "Background" + i.ToString("00");
					child  = entity.m_ScrHelpHowToPlay.transform.Find(screenName);
					if(child != null)
					{
						backgroundList.Add(child.gameObject);
						++i;
					}
				}while(child != null);

			}

			// Only the first page is switched on. Every later page is switched off, so each entry
			// starts on page one.
			int idCounter = 0;
			foreach(GameObject child in backgroundList)
			{
				if(idCounter != 0)
					child.SetActiveRecursively(false);
				else
				{
					child.SetActiveRecursively(true);
					entity.SetActivate(child, true);
				}
				++idCounter;
			}

			idSelected = 0;
			SetScreenIdText();
			// The previous-page button stays hidden while on page one.
			entity.SetActivate(prevButton, false);
		}
		public void Execute(ASMenu _entity)
		{
			if( entity.dManager.GetWindowManager().IsWindowEnabled() )
				return;

			if( entity.GetPad().GetUIBack() )
			{
				entity.ChangeState(ASMenu.State.Help);
			}
			
			// Paging forward stops at the last page. For example, with 3 pages and idSelected at
			// 1, this step moves to 2 and hides the next button.
			if( entity.GetPad().GetUIOk() || entity.GetPad().GetUIRight() )
			{
				if(idSelected < backgroundList.Count - 1)
				{
					if(idSelected == 0)
					{
						entity.SetActivate(prevButton, true);
					}
					++idSelected;

					int i = 0;
					foreach(GameObject child in backgroundList)
					{
						if(i != idSelected)
							entity.SetActivate(child, false);
						else
							entity.SetActivate(child, true);
						
						++i;
					}
					entity.PlaySelectSound();

					if(idSelected == backgroundList.Count - 1)
					{
						entity.SetActivate(nextButton, false);
					}

					SetScreenIdText();
				}
			}
			if( entity.GetPad().GetUIPrev() || entity.GetPad().GetUILeft() )
			{
				if(idSelected > 0)
				{
					// Leaving the last page brings back the next button, which was hidden on
					// arrival there.
					if(idSelected == backgroundList.Count - 1)
					{
						entity.SetActivate(nextButton, true);
					}
					--idSelected;

					int i = 0;
					foreach(GameObject child in backgroundList)
					{
						if(i != idSelected)
							entity.SetActivate(child, false);
						else
							entity.SetActivate(child, true);
						
						++i;
					}
					entity.PlaySelectSound();

					if(idSelected == 0)
					{
						entity.SetActivate(prevButton, false);
					}

					SetScreenIdText();
				}
			}
		}
		public void Exit(ASMenu _entity)
		{
			entity.ShowMenuScreen(ASMenu.State.HelpHowToPlay, false);
			entity.PlayCancelSound();
		}
		
		public void OnEvent(ASMenu _entity, ESpidyEvent e, object param)
		{
		}

		/// <summary>
		/// Shows a one-based page position. For example, idSelected 0 with 4 pages shows " 1 / 4".
		/// </summary>
		public void SetScreenIdText()
		{
			string text = " " + (idSelected + 1).ToString() + " / " + backgroundList.Count.ToString();
			screenIdText.AssignText(text);
		}
    }
}
