/*
 * Settings menu state for vibration, sound-effect volume and music volume, built on a shared
 * SettingsStateCommon helper. Enter gives the helper the option count, availability flags and
 * object names, then initialises each value display. Execute lets the helper handle input and,
 * when it reports a modified setting, applies the change for the currently selected option.
 */
using UnityEngine;

namespace Behaviours.ASMenuStates
{
	public class SettingsState : FSMState<ASMenu>
	{
		
		/// <summary>
		/// Values double as indices into every per-option array and into the helper's selection, so
		/// the arrays below must list options in this order; Max gives their length, 3.
		/// </summary>
		public enum EOptions 
		{
			Vibration = 0,
			SFXVol,
			MusicVol,
			Max
		}
		
		private SettingsStateCommon Common = new SettingsStateCommon ();
		
		private bool[]       optionAvailable  = new bool[] {true,true,true};
				
		private string[]     nameObjects      = new string[] {
					"OPTVibrationBool",
					"OPTSFXVolume",
					"OPTMusicVolume"};
					
		private GameObject[] optObjects       = new GameObject[(int)EOptions.Max];
				
		private string[]     nameValues      = new string[] {
					"ValueVibrationBool","ValueSFXVolume","ValueMusicVolume"};
					
		private GameObject[] valObjects     = new GameObject[(int)EOptions.Max];
		
		public void Enter(ASMenu entity) 
		{
			Common.CommonEnter(entity, (int)EOptions.Max, optionAvailable, optObjects, nameObjects, valObjects, nameValues);

			Common.InitVibrationValue ((int)EOptions.Vibration, valObjects);

			Common.InitSFXVolValue ((int)EOptions.SFXVol, valObjects);
			
			Common.InitMusicVolValue ((int)EOptions.MusicVol, valObjects);
		}
		
		public void Execute(ASMenu entity)
		{
			// If we're showing a window don't try to control menu
			if (entity.dManager.GetWindowManager().IsWindowEnabled())
				return;

			Common.CommonExecute ((int)EOptions.Max, optionAvailable, optObjects,valObjects);
			
			int ModifiedOption = Common.GetModifiedSetting ();
			
			// Any nonzero result applies the selected option's setter; zero skips it.
			if (Common.GetModifiedSetting () != 0) {
				switch( (EOptions) Common.GetSelected() )
				{
					case EOptions.Vibration:
						Common.SetVibration ((int)EOptions.Vibration, valObjects);
						break;
					case EOptions.SFXVol:
						Common.SetVolSoundFX((int)EOptions.SFXVol,valObjects);
						break;
					case EOptions.MusicVol:
						Common.SetVolMusic((int)EOptions.MusicVol,valObjects);
						break;
				}
			}
		}
		
		public void Exit(ASMenu entity)
		{
			Common.CommonExit ();
		}
		
		public void OnEvent(ASMenu entity, ESpidyEvent e, object param)
		{
		}
	}
}
