/*
 * Builds and scrolls the credits screen. On the first Enter it instantiates one MenuText per entry
 * from the menu's credits prefab, then parents each entry and the four logo objects under one
 * scroll object at decreasing local y, and records the total height. Later entries reuse those
 * objects, because creditsList lives on the state instance. Each Execute moves the scroll object
 * up by two units per second of frame time and jumps it back to the start once the whole list has
 * passed the top limit. Back returns to the help menu; Exit hides the screen and plays the cancel
 * sound.
 */
using UnityEngine;
using System;
using System.Collections;


namespace Behaviours.ASMenuStates
{
	public class HelpCreditsState : FSMState<ASMenu>
	{
		/// <summary>
		/// Uniform scale per entry type: SIZE1 for main titles, SIZE2 for section titles, SIZE3 for
		/// crew lines.
		/// </summary>
		private const float SIZE1 = 0.9f;
		private const float SIZE2 = 0.8f;
		private const float SIZE3 = 0.7f;
		/// <summary>
		/// Vertical gaps subtracted from the layout y: INCSIMPLE between lines, INCDOUBLE before a
		/// new section, and INCRTRIP around main titles and some logos.
		/// </summary>
		private const float INCSIMPLE = 5.0f;
		private const float INCDOUBLE = 10.0f;
		private const float INCRTRIP = 15.0f;
		private MenuText textPrefab = null;
		/// <summary>
		/// Holds the created MenuText objects. A count of zero is the only sign that the layout has
		/// not been built yet.
		/// </summary>
		ArrayList creditsList = new ArrayList();
		/// <summary>
		/// Set in Enter before InitCreditsList runs, because InsertCreditsElement needs it to
		/// assign materials.
		/// </summary>
		private ASMenu m_entity;
		/// <summary>
		/// World y of the scroll object, advanced on every Execute.
		/// </summary>
		private float currentPosY;
		/// <summary>
		/// Total height of the layout as a positive number, set at the end of InitCreditsList.
		/// </summary>
		private float creditsLenghtY;
		/// <summary>
		/// World y where the scroll starts and restarts. finalPosY is the limit the end of the list
		/// must pass before a restart.
		/// </summary>
		private const float initialPosY = -33;
		private const float finalPosY = 26.5f;
		private GameObject creditsScrollObject;
		private GameObject EnigmaLogo;
		private GameObject QuatetroLogo;
		private GameObject PandoraLogo;
		private GameObject UnityLogo;
		
		
		public HelpCreditsState()
		{
		}
		
		/// <summary>
		/// Entry style that InsertCreditsElement uses to choose scale and MenuText state.
		/// </summary>
		private enum EType
		{
			MainTitle,
			SecTitle,
			Crew
		};

		public void Enter( ASMenu entity )
		{
			entity.ShowMenuScreen( ASMenu.State.HelpCredits, true );
			m_entity = entity;
			
			// The four logo fields are looked up only when the screen has an EnigmaLogo child.
			// InitCreditsList reparents all four.
			Transform scr = entity.m_ScrHelpCredits.transform.Find("EnigmaLogo");
			if (scr != null){
				EnigmaLogo = entity.m_ScrHelpCredits.transform.Find("EnigmaLogo").gameObject;
				QuatetroLogo = entity.m_ScrHelpCredits.transform.Find("QuatetroLogo").gameObject;
				PandoraLogo = entity.m_ScrHelpCredits.transform.Find("PandoraLogo").gameObject;
				UnityLogo = entity.m_ScrHelpCredits.transform.Find("UnityLogo").gameObject;
			}
			creditsScrollObject = entity.m_ScrHelpCredits.transform.Find("CreditsScrollObject").gameObject;
			
			// The layout is built once per state instance; later entries only reset the scroll
			// position.
			if(creditsList.Count == 0){
				textPrefab = entity.CreditsTextPrefab;
				InitCreditsList();
			}
			// Every entry into this state restarts the scroll from the bottom position.
			currentPosY = initialPosY;
			Vector3 pos = new Vector3(0, currentPosY, 0);
			creditsScrollObject.transform.position = pos;
		}


		public void Execute( ASMenu entity )
		{
			if(entity.dManager.GetWindowManager().IsWindowEnabled()){
				return;
			}
			// Back does not return, so the scroll still advances in this frame.
			if (entity.GetPad().GetUIBack())
			{
				entity.ChangeState(ASMenu.State.Help);
			}
			// Moves 2 units per second whatever the frame rate.
			currentPosY += Time.deltaTime*2;
			// currentPosY minus the list height is roughly the world y of the last line. For
			// example, if creditsLenghtY were 400, the restart would come when currentPosY passes
			// 426.5, about 230 seconds after starting at -33.
			if((currentPosY - creditsLenghtY) > finalPosY){
				currentPosY = initialPosY;
			}
			Vector3 pos = new Vector3(0, currentPosY, 0);
			creditsScrollObject.transform.position = pos;
		}


		public void Exit( ASMenu entity )
		{
			entity.ShowMenuScreen( ASMenu.State.HelpCredits, false );
			// The cancel sound is played here on any exit rather than in the Back branch.
			entity.PlayCancelSound();
		}

		
		public void OnEvent( ASMenu entity, ESpidyEvent e, System.Object param )
		{
		}
		
		
		
		
		
		/// <summary>
		/// Lays out entries from the top, starting at local y 0. pos.y is reduced by a gap before
		/// each next entry, so the call order is the on-screen order, and each entry or logo takes
		/// the value of pos at the time of its call.
		/// </summary>
		private void InitCreditsList()
		{
			Vector3 pos = new Vector3(0, 0, 0);
			
			// 00
			InsertCreditsElement("CREDITS_TITLE_00", string.Empty, EType.MainTitle, pos);
			
			pos.y-=INCRTRIP;
			
				// Each logo is moved under the scroll object and shifted left by half its
				// collider's world-space width. With pos.x 0 and a width of 8, its local x becomes
				// -4.
				GameObject obj = QuatetroLogo;
				obj.transform.parent = creditsScrollObject.transform;
				obj.transform.localPosition = new Vector3( pos.x - (obj.collider.bounds.max.x-obj.collider.bounds.min.x)/2 , pos.y, pos.z );			
		
			pos.y-=INCSIMPLE;
			
			// 01
			InsertCreditsElement("CREDITS_TITLE_01", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW00", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;
			// 02
			InsertCreditsElement("CREDITS_TITLE_02", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW01", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;						
			// 03
			InsertCreditsElement("CREDITS_TITLE_03", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW02", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;						
			// 04
			InsertCreditsElement("CREDITS_TITLE_04", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW03", string.Empty, EType.Crew, pos);
			
			pos.y-=INCRTRIP;						
			// 05
			InsertCreditsElement("CREDITS_TITLE_05", string.Empty, EType.MainTitle, pos);
			
			pos.y-=INCRTRIP;						
			pos.y-=INCDOUBLE;
			
				obj = EnigmaLogo;
				obj.transform.parent = creditsScrollObject.transform;
				obj.transform.localPosition = new Vector3( pos.x - (obj.collider.bounds.max.x-obj.collider.bounds.min.x)/2 , pos.y, pos.z );
			
			pos.y-=INCSIMPLE;
			// 06
			InsertCreditsElement("CREDITS_TITLE_06", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW04", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;						
			// 07
			InsertCreditsElement("CREDITS_TITLE_07", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW05", string.Empty, EType.Crew, pos);

			pos.y-=INCDOUBLE;						
			// 08
			InsertCreditsElement("CREDITS_TITLE_09", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW04", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;						
			// 09
			InsertCreditsElement("CREDITS_TITLE_10", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW06", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;						
			// 10
			InsertCreditsElement("CREDITS_TITLE_11", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW07", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW08", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;						
			// 11
			InsertCreditsElement("CREDITS_TITLE_12", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW09", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;						
			
				obj = UnityLogo;
				obj.transform.parent = creditsScrollObject.transform;
				obj.transform.localPosition = new Vector3( pos.x - (obj.collider.bounds.max.x-obj.collider.bounds.min.x)/2 , pos.y, pos.z );
				// The "Powered by Unity" text is placed at the same position as the Unity logo,
				// with no gap between them.
				InsertCreditsElement(string.Empty, "Powered by Unity", EType.Crew, pos);
			
			pos.y-=INCDOUBLE;
			// 12
			InsertCreditsElement("CREDITS_TITLE_13", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW09", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW10", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW11", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW12", string.Empty, EType.Crew, pos);

			pos.y-=INCDOUBLE;						
			// 13
			InsertCreditsElement("CREDITS_TITLE_14", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW14", string.Empty, EType.Crew, pos);

			pos.y-=INCRTRIP;						
			
				obj = PandoraLogo;
				obj.transform.parent = creditsScrollObject.transform;
				obj.transform.localPosition = new Vector3( pos.x - (obj.collider.bounds.max.x-obj.collider.bounds.min.x)/2 , pos.y, pos.z );
		
			pos.y-=INCSIMPLE;
			// 14
			InsertCreditsElement("CREW13", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW13b", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;						
			// 15
			InsertCreditsElement("CREDITS_TITLE_15", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW15", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;						
			// 16
			InsertCreditsElement("CREDITS_TITLE_16", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW16", string.Empty, EType.Crew, pos);

			pos.y-=INCDOUBLE;						
			// 17
			InsertCreditsElement("CREDITS_TITLE_17", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW17", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW18", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;						
			// 18
			InsertCreditsElement("CREDITS_TITLE_18", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW19", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW20", string.Empty, EType.Crew, pos);

			pos.y-=INCDOUBLE;
			// 20
			InsertCreditsElement("CREDITS_TITLE_20", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW15", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW21", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;						
			// 21
			InsertCreditsElement("CREDITS_TITLE_21", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW22", string.Empty, EType.Crew, pos);

			pos.y-=INCDOUBLE;						
			// 22
			InsertCreditsElement("CREDITS_TITLE_22", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW06", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW21", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;						
			// 23
			InsertCreditsElement("CREDITS_TITLE_23", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW23", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW24", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW25", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW26", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW27", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW28", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW29", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW30", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW31", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW32", string.Empty, EType.Crew, pos);

			pos.y-=INCDOUBLE;						
			// 24
			InsertCreditsElement("CREDITS_TITLE_24", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW33", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW34", string.Empty, EType.Crew, pos);

			pos.y-=INCDOUBLE;						
			// 25
			InsertCreditsElement("CREDITS_TITLE_08", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW35", string.Empty, EType.Crew, pos);
			
			pos.y-=INCDOUBLE;						
			// 26
			InsertCreditsElement("CREDITS_TITLE_25", string.Empty, EType.SecTitle, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW36", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW37", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW38", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW39", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW40", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW41", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW42", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW43", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW44", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW45", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW46", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			InsertCreditsElement("CREW47", string.Empty, EType.Crew, pos);
			pos.y-=INCSIMPLE;
			
			// pos.y ends negative after the trailing gap, so negating it gives the full height
			// that Execute's restart check uses.
			creditsLenghtY = -pos.y;
		}
		
		
		/// <summary>
		/// Instantiates the prefab and lets the menu assign credits materials. It parents the copy
		/// before setting localPosition so the position is relative to the scroll object, then
		/// keeps the MenuText in creditsList.
		/// </summary>
		private void InsertCreditsElement(string label, string text, EType state, Vector3 localpos)
		{
			MenuText txt = UnityEngine.Object.Instantiate(textPrefab) as MenuText;			
			m_entity.AssignCreditsTextsMaterials(txt);
			txt.transform.parent = creditsScrollObject.transform;
			txt.transform.localPosition = localpos;
			creditsList.Add(txt);
			// A non-empty label is treated as a localization key; otherwise the text is shown
			// exactly as given.
			if(label!=string.Empty) 
				txt.AssignLocalizedText(label);
			else
				txt.AssignText(text);
			float size=1;
			// Each type sets both a scale and a MenuText state: main titles use SetSelected at
			// 0.9, section titles SetDefault at 0.8, and crew lines SetDisabled at 0.7.
			switch(state){
			case EType.MainTitle:
				size = SIZE1;
				txt.SetSelected();
				break;
			case EType.SecTitle:
				size = SIZE2;
				txt.SetDefault();
				break;
			case EType.Crew:
				size = SIZE3;
				txt.SetDisabled();
				break;
			}
			// The scale is applied equally on all three axes.
			txt.gameObject.transform.localScale = new Vector3(size, size, size);
		}
		

	}
}
