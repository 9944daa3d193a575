/*
 * Runs the settings page, which is entered from Help and goes back to it, where left and right
 * change vibration, sound effects volume and music volume. Enter caches the label and value
 * objects, fills in the current values from the data manager and highlights the remembered row.
 * Execute moves the highlight with up and down and edits the highlighted setting, writing each
 * change straight to the data manager. Exit saves only when something was changed, then hides the
 * page.
 */
using System;
using UnityEngine;

namespace Behaviours.InGameScreenStates
{
	///////////////////////////////////////////////////

	/// <summary>
	/// In-game screen settings state.
	/// </summary>
	public class InGameScreenSettingsState : FSMState<InGameScreen>
	{

		/// <summary>
		/// Each value indexes nameObjects, nameValues and optionAvailable in this order; Max (3)
		/// sizes both object arrays.
		/// </summary>
		enum EOptions
		{
			Vibration = 0,
			SoundFX,
			Music,
			Max
		}
		
		EOptions Selected = EOptions.Vibration;
		GameObject m_currentScreenAssets;
		bool[] optionAvailable = {true,true,true};  //can select this option, REQUIRES 1 OPTION AVAILABLE ALWAYS 
		string[] nameObjects  = {"OPTVibration","OPTVolFX","OPTMusic"};
		GameObject[] optObjects = new GameObject[(int) EOptions.Max];

		/// <summary>
		/// These value text objects are one per row and are highlighted together with their labels.
		/// </summary>
		string[] nameValues  = {"VALVibration","VALVolFX","VALMusic"};
		GameObject[] valObjects = new GameObject[(int) EOptions.Max];

		/// <summary>
		/// Reset on each Enter and set by any left or right press, even one that changes nothing;
		/// Exit saves only when it is true.
		/// </summary>
		bool bDataHasModified = false;
		/// <summary>
		/// Seconds since the last test buzz, used to keep buzzes at least half a second apart.
		/// </summary>
		float timeFromLastvib=0.0f;
	
		public void Enter(InGameScreen entity)
		{
			bDataHasModified = false;
			entity.ShowMenuScreen(InGameScreen.State.HelpSettings, true);
			if (m_currentScreenAssets == null)
			{
				m_currentScreenAssets = entity.m_SrcHelpSettings;
			}
			
			for (var i = EOptions.Vibration; i < EOptions.Max; i++)
			{	
				if (optObjects[(int)i] == null)
				{
					optObjects[(int)i] = m_currentScreenAssets.transform.Find(nameObjects[(int)i]).gameObject;
				}
				if (valObjects[(int)i] == null)
				{
					valObjects[(int)i] = m_currentScreenAssets.transform.Find(nameValues[(int)i]).gameObject;
				}
			}
			
			if (entity.dManager != null)
			{
				//Vibration
				if(entity.dManager.GetConfigVibration())
					valObjects[(int)EOptions.Vibration].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_ON") ;
				else
					valObjects[(int)EOptions.Vibration].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_OFF") ;
				
				//SFX
				float val =  entity.dManager.GetConfigSFXVol() * 100;
				// Volumes are stored from 0 to 1 and shown as percentages, so 0.5 is shown as
				// "50%".
				String sValVol = val.ToString() + "%";
				valObjects[(int)EOptions.SoundFX].GetComponent<MenuText>().AssignText(sValVol);
				
				//Music
				val =  entity.dManager.GetConfigMusicVol() * 100;
				sValVol = val.ToString()+ "%";
				valObjects[(int)EOptions.Music].GetComponent<MenuText>().AssignText(sValVol);
			}
			
			for (var i = EOptions.Vibration; i < EOptions.Max; i++)
			{
				MenuText text = optObjects[(int)i].GetComponent<MenuText>();
				entity.AssignTextMaterials(text);
				
				text = valObjects[(int)i].GetComponent<MenuText>();
				entity.AssignTextMaterials(text);
				
				if (Selected == i)
				{
					entity.SelectOption((int)i, true, optionAvailable,optObjects);
					entity.SelectOption((int)i, true,optionAvailable,valObjects);
				}
				else
				{
					entity.SelectOption((int)i, false, optionAvailable,optObjects);
					entity.SelectOption((int)i, false,optionAvailable,valObjects);
				}
			}
		}		
					
		public void Execute(InGameScreen entity)
		{
			// Accumulates on every frame, including frames that return early while a window is
			// open, and is scaled by GetPauseInvScale.
			timeFromLastvib += Time.deltaTime * Globals.game.GetPauseInvScale();

            if (entity.dManager != null && entity.dManager.GetWindowManager().IsWindowEnabled() == true)
            {
                return;
            }


			// Back leads to Help rather than Main and skips the left/right handling.
			if (entity.GetPad().GetUIBack())
			{
				entity.ChangeState(InGameScreen.State.Help);
				entity.PlayCancelSound();
				return ;
			}			
			else
			if (entity.GetPad().GetUIUp())
			{
				entity.SelectOption((int)Selected, false, optionAvailable,optObjects);
				entity.SelectOption((int)Selected, false,optionAvailable,valObjects);
				
				Selected=(EOptions)entity.GetPrevOption((int)Selected, (int)EOptions.Max, optionAvailable);
				
				entity.SelectOption((int)Selected, true, optionAvailable,optObjects);
				entity.SelectOption((int)Selected, true,optionAvailable,valObjects);
				
				entity.PlaySelectSound();
			}
			else
			if (entity.GetPad().GetUIDown())
			{
				entity.SelectOption((int)Selected, false, optionAvailable,optObjects);
				entity.SelectOption((int)Selected, false,optionAvailable,valObjects);
				
				Selected=(EOptions)entity.GetNextOption((int)Selected, (int)EOptions.Max, optionAvailable);
				
				entity.SelectOption((int)Selected, true, optionAvailable,optObjects);
				entity.SelectOption((int)Selected, true,optionAvailable,valObjects);
				
				entity.PlaySelectSound();
			}
			
			// Left is read after right, so pressing both counts as -1; left/right still acts in
			// the same frame as an up/down move, on the newly selected row.
			int iSide = 0;
			if (entity.GetPad().GetUIRight())
			{
				iSide = 1;
			}
			if (entity.GetPad().GetUILeft())
			{
				iSide = -1;
			}
			
			if (iSide != 0)
			{
				bDataHasModified = true;
				switch(Selected)
				{
				case EOptions.Vibration:					
					if (entity.dManager != null)
					{						
						// Either direction toggles vibration; switching it on gives a short test
						// buzz unless one was given within the last 0.5 seconds.
						entity.dManager.SetConfigVibration(!entity.dManager.GetConfigVibration());
						if(entity.dManager.GetConfigVibration())
						{
							valObjects[(int)EOptions.Vibration].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_ON") ;
							if(timeFromLastvib>0.5f)
							{
                                entity.GetPad().SetVibration(0.6f, 0.0001f);
								timeFromLastvib=0.0f;
							}
						}
						else
						{
							valObjects[(int)EOptions.Vibration].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_OFF") ;
						}
						entity.PlayAcceptSound();
					}
					break;

				case EOptions.SoundFX:
					if (entity.dManager != null)
					{
						// Works in whole percents, stepping by 10 and clamping to 0..100: 0.73
						// rounds to 73, right makes it 83 and 0.83 is stored, while 95 plus 10
						// clamps to 100.
						int iVal = Mathf.RoundToInt(entity.dManager.GetConfigSFXVol()*100.0f);												
						iVal += (iSide * 10);
						if (iVal<0)
							iVal=0;
						else
						if (iVal>100)
							iVal=100;
						
						String sValVol = iVal.ToString() + "%";
						valObjects[(int)EOptions.SoundFX].GetComponent<MenuText>().AssignText(sValVol);
						entity.dManager.SetConfigSFXVol((float)iVal/100.0f);
						// The SFX volume also sets the global AudioListener volume, which scales
						// all audio, while the music volume below only goes to the data manager.
						AudioListener.volume = entity.dManager.GetConfigSFXVol();
						entity.PlayAcceptSound ();
					}
					break;

				case EOptions.Music:
					if (entity.dManager != null)
					{
						int iVal = Mathf.RoundToInt(entity.dManager.GetConfigMusicVol()*100.0f);												
						iVal +=  (iSide * 10);
						if (iVal<0)
							iVal=0;
						else
						if (iVal>100)
							iVal=100;
						
						String sValVol = iVal.ToString() + "%";
						valObjects[(int)EOptions.Music].GetComponent<MenuText>().AssignText(sValVol);
						entity.dManager.SetConfigMusicVol((float)iVal/100.0f);
						entity.PlayAcceptSound ();
					}
					break;
				}
				
			}
		}
		
		public void Exit(InGameScreen entity)
		{
			// Uses Unity's object truth test, so a missing or destroyed data manager is skipped;
			// the save happens once on leaving rather than on each change.
			if (entity.dManager && bDataHasModified)
			{
				SaveDataManager dm = entity.dManager.GetComponent<SaveDataManager>();
				dm.SaveGameData(true);
			}

			entity.ShowMenuScreen(InGameScreen.State.HelpSettings, false);
		}

		public void OnEvent(InGameScreen entity, ESpidyEvent e, object param)
		{
		}
	}	
}
