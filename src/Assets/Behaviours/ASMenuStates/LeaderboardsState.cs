/*
 * Runs the leaderboards menu screen. On entry it checks through native plugin calls whether every
 * leaderboard has been located, caches the option and label objects, builds a fixed grid of row
 * cells, and either starts a one-entry read of the player's own score or shows a waiting dialog.
 * Execute then polls each frame. It waits for all leaderboards to be found, then turns completed
 * reads into either the player's name, the player's rank, or the visible table page. Pad input
 * changes the ranking type, view, environment or level, and scrolling. All of these share
 * currentTableId (first shown entry), idLCursor (highlighted row) and currentTableEntries.
 */
#region

using System;
using Behaviours.ASMenuStates;
using UnityEngine;
using Random = UnityEngine.Random;

#endregion

namespace Behaviours.ASMenuStates
{

	/// <summary>
	/// ASMenu drives this state through Enter, Execute and Exit. Objects cached in the arrays below
	/// survive Exit and are reused on the next Enter.
	/// </summary>
	public class LeaderboardsState : FSMState<ASMenu>
	{
		public LeaderboardsState()
		{
		}

		/// <summary>
		/// Values index optionNameRanking, textNameRanking, optionAvailableRanking and the ranking
		/// object arrays. Max is the option count, used as the loop bound and passed to
		/// GetNextOption/GetPrevOption as the wrap limit.
		/// </summary>
		public enum EOptionsRanking
		{
			OverallScores = 0,
			MyScores = 1,
			Friends = 2,
			Max = 3
		}

		/// <summary>
		/// Values index the four view arrays in the same way; Max is the view count used for loops
		/// and wrapping.
		/// </summary>
		public enum EOptionsView
		{
			OverallGame = 0,
			Environment = 1,
			Level = 2,
			Max = 3
		}

		/// <summary>
		/// Written by RecoverUserName from the first returned entry; being static it keeps its
		/// value across instances of this state.
		/// </summary>
		private static string playerName=string.Empty;

		/// <summary>
		/// Rows per visible page. The same value is the number of entries requested per
		/// ReadLeaderboard call and the page step when scrolling.
		/// </summary>
		public int numRows=12;
		/// <summary>
		/// Column count: rank, gamer tag, score and stars, matching dataPosition and the switch in
		/// UpdateLeaderboardsTable.
		/// </summary>
		private static int NUMCOLUMS=4;
		/// <summary>
		/// Vertical distance between table rows and between cursor positions; negative so each
		/// later row sits lower.
		/// </summary>
		public float interlin=-3.1f;

		private ASMenu entity;

		/// <summary>
		/// Filled by RecoverUserRank. When nonzero, the next QueryLeaderboardsData positions the
		/// page and cursor around it, then resets it to 0.
		/// </summary>
		private uint playerRank=0;
		
		/// <summary>
		/// False until the first completed read has been consumed as the player-name read; Execute
		/// uses it to tell that read apart from table reads.
		/// </summary>
		private bool swInitQuery;
		/// <summary>
		/// Becomes true once all leaderboards are found and the first player read has been sent;
		/// until then Execute only updates the waiting dialog.
		/// </summary>
		private bool swInitLB=false;
		/// <summary>
		/// Set when a MyScores player-only read is pending, so Execute treats the next completed
		/// read as the player's rank instead of table data.
		/// </summary>
		private bool swRecoverUserRank=false;
		private DataManager dManager;
		private LeaderBoardScript m_leaderBoards;
		/// <summary>
		/// Set whenever a read is issued and cleared when a table result has been displayed;
		/// Execute only inspects results while it is set.
		/// </summary>
		private bool m_bUpdatingLeaderBoards;

		private GameObject m_currentScreenAssets;

		/// <summary>
		/// World positions of the four column titles; each cell in a column takes its title's
		/// position, then its Y is shifted downward.
		/// </summary>
		private Vector3[] dataPosition=new Vector3[NUMCOLUMS];

		private string[] optionNameRanking =
		{"OPTOverallScores", "OPTMyScores", "OPTFriends"};

		private string[] optionNameView = {"OPTOverallGame", "OPTEnvironment", "OPTLevel"};

		private string[] textNameRanking =
		{"TextOverallScores", "TextMyScores", "TextFriends"};

		private string[] textNameView = {"TextOverallGame", "TextEnvironment", "TextLevel"};
		/// <summary>
		/// All entries start true. SelectOption shows an option's Disabled child only when its
		/// entry is false.
		/// </summary>
		private bool[] optionAvailableRanking = {true, true, true};
		private bool[] optionAvailableView = {true, true, true};

		/// <summary>
		/// Filled lazily in Enter the first time only; later entries reuse the found objects.
		/// </summary>
		private GameObject[] optObjectsRanking =
			new GameObject[3];

		private GameObject[] optObjectsView =
			new GameObject[3];

		private GameObject[] textObjectsRanking =
			new GameObject[3];

		private GameObject[] textObjectsView =
			new GameObject[3];

		private EOptionsRanking SelectedRanking;
		private EOptionsView SelectedView;
		private DataManager.ENVIRONMENT SelectedEnvironment;
		private LeaderBoardScript.MAP_VIEW_ID SelectedMap;

		/// <summary>
		/// Zero-based offset of the first entry shown on the page, passed as the start index to
		/// ReadLeaderboard.
		/// </summary>
		private int currentTableId=0;
		/// <summary>
		/// Total entries reported by GetNumEntries, used to clamp paging and shown in the entries
		/// label.
		/// </summary>
		private uint currentTableEntries=0;

		/// <summary>
		/// numRows by NUMCOLUMS cell objects, created once by InitLeaderboardsTable and refilled on
		/// each table result.
		/// </summary>
		private GameObject[][] leaderboardsDataArray;

		/// <summary>
		/// Called from Execute on the OK input with the page-relative row index of the cursor.
		/// </summary>
		[System.Runtime.InteropServices.DllImport ("ASimplePlugin")]
		
		public static extern void SteamShowRowPlayerOverlay (int row);
		
		
		/// <summary>
		/// Checked on Enter and polled in Execute; the table is only queried after this returns
		/// true.
		/// </summary>
		[System.Runtime.InteropServices.DllImport ("ASimplePlugin")]
		
		public static extern bool SteamLBAreFoundAll ();

		
		/// <summary>
		/// Execute shows NUMLB minus the first not-found index as the remaining count; for example,
		/// with NUMLB 80 and first not found 30, the dialog shows 50.
		/// </summary>
		private int NUMLB=(int)LeaderBoardScript.MAP_VIEW_ID.MAX_LEVELS;
		
		[System.Runtime.InteropServices.DllImport ("ASimplePlugin")]
		
		public static extern void SteamLBRelaunchSearch ();
		
		
		[System.Runtime.InteropServices.DllImport ("ASimplePlugin")]
		
		public static extern void SteamLBFindLB(int idLB);
		
		[System.Runtime.InteropServices.DllImport ("ASimplePlugin")]
		
		public static extern bool SteamLBIsSearchStopped();

		[System.Runtime.InteropServices.DllImport ("ASimplePlugin")]
		
		public static extern int SteamLBGetFirstNotFound();
		
		/// <summary>
		/// Resets the cursor, writes diagnostic text to dManager.status, picks the starting view
		/// from prevMenu, caches objects, and builds the table. When not all leaderboards are
		/// found, it opens the Updating dialog and leaves the first query to Execute.
		/// </summary>
		public void Enter(ASMenu _entity)
		{
			idLCursor=0;
			entity = _entity;
			dManager=entity.dManager;
			
			// These status strings only report how far the native search got; they do not affect
			// control flow here.
			if (!SteamLBAreFoundAll())
			{
				dManager.status="Not all leaderboards were found \n";
				int idLB=SteamLBGetFirstNotFound();
				dManager.status+="First not found = "+idLB+"\n";
			}
			else
			{
				dManager.status="All leaderboards were found \n";
			}
			
			if(SteamLBIsSearchStopped())
			{
				dManager.status+="Leaderboards search stopped \n";
			}
		
			m_currentScreenAssets=entity.m_ScrLeaderboards;
			entity.ShowMenuScreen(ASMenu.State.Leaderboards, true);

			// Coming from a level-select screen opens the Environment view on that screen's
			// environment; other origins open the whole-game view with forest preselected.
			switch (entity.prevMenu)
			{
				case ASMenu.State.MainMenu:
					SelectedEnvironment = DataManager.ENVIRONMENT.FOREST;
					SelectedView = EOptionsView.OverallGame;
					break;

				case ASMenu.State.Environment:
					SelectedEnvironment = DataManager.ENVIRONMENT.FOREST;
					SelectedView = EOptionsView.OverallGame;
					break;

				case ASMenu.State.SelectLevelForest:
					SelectedEnvironment = DataManager.ENVIRONMENT.FOREST;
					SelectedView = EOptionsView.Environment;
					break;

				case ASMenu.State.SelectLevelPond:
					SelectedEnvironment = DataManager.ENVIRONMENT.POND;
					SelectedView = EOptionsView.Environment;
					break;

				case ASMenu.State.SelectLevelCaves:
					SelectedEnvironment = DataManager.ENVIRONMENT.CAVES;
					SelectedView = EOptionsView.Environment;
					break;

				default:
					SelectedEnvironment = DataManager.ENVIRONMENT.FOREST;
					SelectedView = EOptionsView.OverallGame;
					break;
			}

			// Ranking and level are reset on every entry, so earlier choices from a previous visit
			// are not kept.
			SelectedRanking = EOptionsRanking.OverallScores;
			SelectedMap = LeaderBoardScript.MAP_VIEW_ID.MAP_FOREST_01;

			// Transform.Find returns null for a missing child name, so a renamed asset makes the
			// .gameObject access throw here.
			for (EOptionsRanking i = EOptionsRanking.OverallScores; i < EOptionsRanking.Max; ++i)
			{
				if (optObjectsRanking[(int) i] == null)
				{
					optObjectsRanking[(int) i] = m_currentScreenAssets.transform.Find(optionNameRanking[(int) i]).gameObject;
				}

				if (textObjectsRanking[(int) i] == null)
				{
					textObjectsRanking[(int) i] = m_currentScreenAssets.transform.Find(textNameRanking[(int) i]).gameObject;
				}
			}

			for (EOptionsView i = EOptionsView.OverallGame; i < EOptionsView.Max; ++i)
			{
				if (optObjectsView[(int) i] == null)
				{
					optObjectsView[(int) i] = m_currentScreenAssets.transform.Find(optionNameView[(int) i]).gameObject;
				}

				if (textObjectsView[(int) i] == null)
				{
					textObjectsView[(int) i] = m_currentScreenAssets.transform.Find(textNameView[(int) i]).gameObject;
				}
			}
			
			//Get current level name...
			string sKeyLevel="LEVELID"+((int)(SelectedMap+1));
			
			// The key is one-based on the map enum value: a map whose value is 0 gives LEVELID1.
			MenuText levelText=textObjectsView[(int) EOptionsView.Level].GetComponent<MenuText>();	
			levelText.AssignLocalizedText(sKeyLevel);
			

			// Both calls are needed. entity.SelectOption updates the label text, and the local
			// SelectOption toggles the option's Selected, Default and Disabled children.
			for (EOptionsRanking i = EOptionsRanking.OverallScores; i < EOptionsRanking.Max; ++i)
			{
				MenuText text = textObjectsRanking[(int) i].GetComponent<MenuText>();
				entity.AssignTextMaterials(text);
				
				if (SelectedRanking == i)
				{
					
					entity.SelectOption((int)i, true, optionAvailableRanking, textObjectsRanking);
					SelectOption((int) i, true, optionNameRanking, optionAvailableRanking);

				}
				else
				{
										
					entity.SelectOption((int) i, false, optionAvailableRanking, textObjectsRanking);
					SelectOption((int) i, false, optionNameRanking, optionAvailableRanking);
				}
			}

			for (EOptionsView i = EOptionsView.OverallGame; i < EOptionsView.Max; ++i)
			{
				MenuText text = textObjectsView[(int) i].GetComponent<MenuText>();
				entity.AssignTextMaterials(text);
				
				if (SelectedView == i)
				{
					entity.SelectOption((int)i, true, optionAvailableView, textObjectsView);
					SelectOption((int) i, true, optionNameView, optionAvailableView);
				}
				else
				{
					
					entity.SelectOption((int) i, false, optionAvailableView, textObjectsView);
					SelectOption((int) i, false, optionNameView, optionAvailableView);
				}
			}

			// These labels must be assigned before InitLeaderboardsTable, which clears
			// ValueEntries and ValueEnvMap and clones ValueEntries as its cell template.
			ValueEntries =
				m_currentScreenAssets.transform.Find("ValueEntries").gameObject.GetComponent<MenuText>();

			ValueEnvMap =
				m_currentScreenAssets.transform.Find("ValueSelected-Env-Map").gameObject.GetComponent<MenuText>();

			StarsAverageTitle=m_currentScreenAssets.transform.Find("TextColumnTitleStars").gameObject.GetComponent<MenuText>();
			StarsAverageTitle.AssignLocalizedText("LEADERBOARDS_STARS_AV");
			
			envIcons = m_currentScreenAssets.transform.Find("EnvironmentIcon");

			buttonBarTrigger = m_currentScreenAssets.transform.Find("LeftRightTriggers(LTRT)");
			
			// The start position is captured only once, because the cursor is moved later. Reading
			// it again on re-entry would take a shifted row as the origin.
			m_selectedPlayerCursor = m_currentScreenAssets.transform.Find("Leaderboards_Pegatina_Seleccion");
			if(!swInitPosSelectedPlayerCursor)
			{
				swInitPosSelectedPlayerCursor=true;
				initialPosSelectedPlayerCursor=m_selectedPlayerCursor.position;
			}

			// Can be null if no LeaderBoardScript exists; the read loop and both query methods
			// check for that before using it.
			m_leaderBoards = UnityEngine.Object.FindObjectOfType(typeof(LeaderBoardScript)) as LeaderBoardScript;
			
		
			InitLeaderboardsTable();
			
			// The first read fetches one MyScore entry of the whole game to learn the player's
			// name. swInitQuery false makes Execute treat its result that way.
			if(SteamLBAreFoundAll())

			{
				QueryPlayerOnly(true);
				swInitQuery=false;
				swInitLB=true;
			}
			else
			{
				// The dialog opened here is updated by Execute while waiting and closed there once
				// all leaderboards are found.
				int idLB=SteamLBGetFirstNotFound();

				dManager.GetComponent<SaveDataManager>().OpenMessageDialog(SaveDataManager.ReturnCode.UpdatingLeaderboards);
				dManager.GetComponent<SaveDataManager>().lastMessageDialogType = SaveDataManager.ReturnCode.UpdatingLeaderboards;
			}

			
			// Shows the icon for the preselected environment until the first table query updates
			// it.
			SelectEnvironmentIcon(SelectedEnvironment);

			bConnectionXBoxLiveLost = false;
		}
		
		
		/// <summary>
		/// Runs per frame in a fixed order: back input, the read-result loop, waiting for
		/// leaderboards, a block while a dialog is open, then at most one navigation input through
		/// the else-if chain.
		/// </summary>
		public void Execute(ASMenu _entity)
		{
			
			// Back is checked before any waiting, so the player can leave while reads are still
			// pending.
			if (entity.GetPad().GetUIBack())
			{
				dManager.GetWindowManager().HideWindow();
				OnBack();
			}
			
			
											
			//READ LEADERBOARDS LOOP
			if (m_bUpdatingLeaderBoards && m_leaderBoards != null  && swInitLB)
			{
				// When the read has finished there are three cases: table data ready, the first
				// player read done, or a MyScores rank read done.
				if (!m_leaderBoards.IsReadingLeaderboards())
				{
					// A table read completed: store the total count, fill the cells, and close the
					// Updating dialog.
					if(swInitQuery && !swRecoverUserRank)
					{
					LeaderBoardScript.LeaderBoardData[] lb = m_leaderBoards.GetLeaderboardData();
					m_bUpdatingLeaderBoards = false;
									
					currentTableEntries=m_leaderBoards.GetNumEntries();
					UpdateLeaderboardsTable();
						
					dManager.GetWindowManager().HideWindow();
					}
					else if(!swInitQuery)
					{
						// The first completed read holds only the player's entry. The name is
						// taken from it, then the table is requested without a new dialog because
						// QueryPlayerOnly left one open.
						RecoverUserName();
						QueryLeaderboardsData(false);
						swInitQuery=true;
					}
					else
					{
						// A MyScores player-only read completed. Its rank feeds
						// QueryLeaderboardsData, which positions the page around the player before
						// requesting rows.
						RecoverUserRank();
						QueryLeaderboardsData(false);
					
					}
				}
				else
				{
					// Still reading, so input is ignored this frame.
					return;
				}
			}
			else if(!swInitLB)
			{
				// Once all are found, the dialog is closed and the same first player read as in
				// Enter is sent.
				if(SteamLBAreFoundAll())
				{
					entity.dManager.GetComponent<SaveDataManager>().CloseMessageDialog(SaveDataManager.ReturnCode.UpdatingLeaderboards);
					QueryPlayerOnly(true);
					swInitQuery=false;
					swInitLB=true;

				}
				else
				{
					int idLB=SteamLBGetFirstNotFound();
					// Updates the open dialog with the count of leaderboards still not found.
					string cad=Language.Get("LEADERBOARDS_UPDATING")+":  "+(NUMLB-idLB);
					dManager.GetWindowManager().UpdateCurrentWindowText(cad);
				}
				return;
			}
				
			// Input is blocked while any window is shown, including the Updating dialog.
			if (entity.dManager != null && entity.dManager.GetWindowManager().IsWindowEnabled())
			{
				return;
			}
			
			// Each ranking change puts the cursor on the top row, swaps the highlighted option,
			// and restarts from page 0.
			if (entity.GetPad().GetUIPrev() || entity.GetPad().GetSPUILbNext())
			{
				
				idLCursor=0;
				m_selectedPlayerCursor.position = new Vector3(m_selectedPlayerCursor.position.x,initialPosSelectedPlayerCursor.y+idLCursor*interlin,m_selectedPlayerCursor.position.z);
				entity.SelectOption((int) SelectedRanking, false, optionAvailableRanking, textObjectsRanking);
				SelectOption((int) SelectedRanking, false, optionNameRanking, optionAvailableRanking);
				SelectedRanking = (EOptionsRanking) entity.GetNextOption((int) SelectedRanking,
					(int) EOptionsRanking.Max, optionAvailableRanking);
				entity.SelectOption((int) SelectedRanking, true, optionAvailableRanking, textObjectsRanking);
				SelectOption((int) SelectedRanking, true, optionNameRanking, optionAvailableRanking);
				
				//Go to init PageID
				currentTableId=0;
				
				// MyScores needs the player's rank first. Execute receives the one-entry read,
				// recovers the rank, and then requests the page around it.
				if(SelectedRanking == EOptionsRanking.MyScores)
				{
					QueryPlayerOnly(false);
					swRecoverUserRank=true;
				}
				else
				{
					QueryLeaderboardsData(true);
				}
			}
			else
			if (entity.GetPad().GetSPUILbPrev())
			{
				idLCursor=0;
				m_selectedPlayerCursor.position = new Vector3(m_selectedPlayerCursor.position.x,initialPosSelectedPlayerCursor.y+idLCursor*interlin,m_selectedPlayerCursor.position.z);
				entity.SelectOption((int) SelectedRanking, false, optionAvailableRanking, textObjectsRanking);
				SelectOption((int) SelectedRanking, false, optionNameRanking, optionAvailableRanking);
				SelectedRanking = (EOptionsRanking) entity.GetPrevOption((int) SelectedRanking,
					(int) EOptionsRanking.Max, optionAvailableRanking);
				entity.SelectOption((int) SelectedRanking, true, optionAvailableRanking, textObjectsRanking);
				SelectOption((int) SelectedRanking, true, optionNameRanking, optionAvailableRanking);
				
				
				//Go to init PageID
				currentTableId=0;
				
				if(SelectedRanking == EOptionsRanking.MyScores)
				{
					QueryPlayerOnly(false);
					swRecoverUserRank=true;
				}
				else
				{
					QueryLeaderboardsData(true);
				}
			}
			else
			if (entity.GetPad().GetUILeft())
			{
				
				idLCursor=0;
				m_selectedPlayerCursor.position = new Vector3(m_selectedPlayerCursor.position.x,initialPosSelectedPlayerCursor.y+idLCursor*interlin,m_selectedPlayerCursor.position.z);
				entity.SelectOption((int) SelectedView, false, optionAvailableView, textObjectsView);
				SelectOption((int) SelectedView, false, optionNameView, optionAvailableView);
				SelectedView =
					(EOptionsView) entity.GetPrevOption((int) SelectedView, (int) EOptionsView.Max, optionAvailableView);
				entity.SelectOption((int) SelectedView, true, optionAvailableView, textObjectsView);
				SelectOption((int) SelectedView, true, optionNameView, optionAvailableView);

				//Go to init PageID
				currentTableId=0;
				
				
				if(SelectedRanking == EOptionsRanking.MyScores)
				{
					QueryPlayerOnly(false);
					swRecoverUserRank=true;
				}
				else
				{
					QueryLeaderboardsData(true);
				}
				
				// Overall and environment views show an average stars title, while the level view
				// shows a per-level stars title.
				if(SelectedView == EOptionsView.Environment || SelectedView== EOptionsView.OverallGame)
				{
					StarsAverageTitle.AssignLocalizedText("LEADERBOARDS_STARS_AV");
				}
				else
				{
					StarsAverageTitle.AssignLocalizedText("LEADERBOARDS_STARS");
				}		
			}
			else
			if (entity.GetPad().GetUIRight())
			{
				idLCursor=0;
				m_selectedPlayerCursor.position = new Vector3(m_selectedPlayerCursor.position.x,initialPosSelectedPlayerCursor.y+idLCursor*interlin,m_selectedPlayerCursor.position.z);
				entity.SelectOption((int) SelectedView, false, optionAvailableView, textObjectsView);
				SelectOption((int) SelectedView, false, optionNameView, optionAvailableView);
				SelectedView = (EOptionsView) entity.GetNextOption((int) SelectedView, (int) EOptionsView.Max,
					optionAvailableView);
				entity.SelectOption((int) SelectedView, true, optionAvailableView, textObjectsView);
				SelectOption((int) SelectedView, true, optionNameView, optionAvailableView);
				
				//Go to init PageID
				currentTableId=0;
				
				if(SelectedRanking == EOptionsRanking.MyScores)
				{
					QueryPlayerOnly(false);
					swRecoverUserRank=true;
				}
				else
				{
					QueryLeaderboardsData(true);
				}
				
				if(SelectedView == EOptionsView.Environment || SelectedView== EOptionsView.OverallGame)
				{
					StarsAverageTitle.AssignLocalizedText("LEADERBOARDS_STARS_AV");
				}
				else
				{
					StarsAverageTitle.AssignLocalizedText("LEADERBOARDS_STARS");
				}		

			}
			else
			if (entity.GetPad().GetUILeftTrigger())
			{
				idLCursor=0;
				m_selectedPlayerCursor.position = new Vector3(m_selectedPlayerCursor.position.x,initialPosSelectedPlayerCursor.y+idLCursor*interlin,m_selectedPlayerCursor.position.z);
				
				// In Environment view this steps back through the environments, wrapping from
				// FOREST to CAVES. In Level view it steps to the previous available level. In the
				// whole-game view it returns without querying.
				if (SelectedView == EOptionsView.Environment)
				{
					if (SelectedEnvironment == DataManager.ENVIRONMENT.FOREST)
					{
						SelectedEnvironment = DataManager.ENVIRONMENT.CAVES;
					}
					else
					{
						SelectedEnvironment--;
					}
				}
				else
				if (SelectedView == EOptionsView.Level)
				{
					SelectedMap = (LeaderBoardScript.MAP_VIEW_ID)GetPrevLevelLeaderboardAvailiable((int) SelectedMap);
					
					
				}
				else
				{
					return;
				}

				currentTableId=0;
				
				if(SelectedRanking == EOptionsRanking.MyScores)
				{
					QueryPlayerOnly(false);
					swRecoverUserRank=true;
				}
				else
				{
					QueryLeaderboardsData(true);
				}
				
			}
			else
			if (entity.GetPad().GetUIRightTrigger())
			{
				idLCursor=0;
				m_selectedPlayerCursor.position = new Vector3(m_selectedPlayerCursor.position.x,initialPosSelectedPlayerCursor.y+idLCursor*interlin,m_selectedPlayerCursor.position.z);
				if (SelectedView == EOptionsView.Environment)
				{
					// Steps forward through the environments, wrapping to FOREST when the
					// increment reaches NONEMAX.
					++SelectedEnvironment;
					if (SelectedEnvironment == DataManager.ENVIRONMENT.NONEMAX)
					{
						SelectedEnvironment = DataManager.ENVIRONMENT.FOREST;
					}
				}
				else
				if (SelectedView == EOptionsView.Level)
				{
					SelectedMap = (LeaderBoardScript.MAP_VIEW_ID)GetNextLevelLeaderboardAvailiable((int) SelectedMap);
				}
				else
				{
					return;
				}
				
				currentTableId=0;
				
				if(SelectedRanking == EOptionsRanking.MyScores)
				{
					QueryPlayerOnly(false);
					swRecoverUserRank=true;
				}
				else
				{
					QueryLeaderboardsData(true);
				}
				
				
			}
			else	
			if (entity.GetPad().GetUIDown())
			
			// New Scrolling code
			{
				// Moves the cursor down inside the page until it reaches the last row or the last
				// entry, and otherwise pages forward. With zero entries neither branch runs.
				if(idLCursor<(numRows-1) && idLCursor< ((int)currentTableEntries-1))
				{
					idLCursor++;
					m_selectedPlayerCursor.position = new Vector3(m_selectedPlayerCursor.position.x,initialPosSelectedPlayerCursor.y+idLCursor*interlin,m_selectedPlayerCursor.position.z);
				}
				else
				if(currentTableId<(currentTableEntries-numRows))
				{
					// Reached only when the total exceeds currentTableId plus numRows, so this
					// unsigned subtraction does not wrap. For example, with numRows 12, 30 entries
					// and page 12: limit 19, currentTableId 24, cursor 12-(30-24)=6, and the page
					// is clamped to 19.
					uint limit=currentTableEntries-(uint)numRows+1;
					currentTableId=currentTableId+numRows;
					if(limit<currentTableId)
					{
						idLCursor=numRows-((int)currentTableEntries-currentTableId);
					}
					else
					{
						idLCursor=0;
					}
					
					currentTableId=Mathf.Min((int)limit,currentTableId);
					
					m_selectedPlayerCursor.position = new Vector3(m_selectedPlayerCursor.position.x,initialPosSelectedPlayerCursor.y+idLCursor*interlin,m_selectedPlayerCursor.position.z);
					QueryLeaderboardsData(true);
				}

			}
			else	
			if (entity.GetPad().GetUIUp())
			
			// New Scrolling code
			{
				// Moves the cursor up inside the page, and otherwise pages back. For example, with
				// numRows 12, page 5 and cursor 0: currentTableId -7, cursor 12-7-1=4, page 0, so
				// the highlighted entry is index 4.
				if(idLCursor>0)
				{	
					idLCursor--;
					m_selectedPlayerCursor.position = new Vector3(m_selectedPlayerCursor.position.x,initialPosSelectedPlayerCursor.y+idLCursor*interlin,m_selectedPlayerCursor.position.z);
				}
				else
				if(currentTableId>0)						
				{
					currentTableId=currentTableId-numRows;
					if(currentTableId<0)
					{
						idLCursor=numRows+currentTableId-1;
						if(idLCursor<0)
						{
							idLCursor=0;
						}
						currentTableId=0;
					}
					else
					{
						idLCursor=numRows-1;
					}

					m_selectedPlayerCursor.position = new Vector3(m_selectedPlayerCursor.position.x,initialPosSelectedPlayerCursor.y+idLCursor*interlin,m_selectedPlayerCursor.position.z);
					QueryLeaderboardsData(true);
				}
					
				
			}
			else
			if (entity.GetPad().GetUIOk())
			{
				// Passes the page-relative row index, not the absolute entry index, and only when
				// data exists and Steam was initialized.
				LeaderBoardScript.LeaderBoardData[] lb = m_leaderBoards.GetLeaderboardData();
				if (lb != null && dManager.swSteamInitialized)
				{
					
					//Para coger el row
					SteamShowRowPlayerOverlay( idLCursor );
					
				}
			}
		}

		/// <summary>
		/// Returns to the state this screen was opened from, plays the cancel sound, and forces a
		/// garbage collection.
		/// </summary>
		public void OnBack()
		{
			entity.ChangeState(entity.prevMenu);
			entity.PlayCancelSound();
			GC.Collect();
		}

		/// <summary>
		/// Only hides the screen; cells, cached objects and selection state stay for the next
		/// Enter.
		/// </summary>
		public void Exit(ASMenu _entity)
		{
			entity.ShowMenuScreen(ASMenu.State.Leaderboards, false);
		}

		public void OnEvent(ASMenu _entity, ESpidyEvent e, object param)
		{
		}

		/// <summary>
		/// Looks the option up by name on each call. Selected and Default children are required,
		/// and Disabled is optional. An available option shows exactly one of Selected or Default,
		/// while an unavailable one shows only Disabled.
		/// </summary>
		private void SelectOption(int opt, bool swSelect, string[] optionName, bool[] optionAvailable)
		{
			GameObject option = m_currentScreenAssets.transform.Find(optionName[opt]).gameObject;
			GameObject cmpGO = null;
			Transform tr=null;

			if (optionAvailable[opt])
			{
				cmpGO = option.transform.Find("Selected").gameObject;
				cmpGO.SetActiveRecursively(swSelect);
				cmpGO = option.transform.Find("Default").gameObject;
				cmpGO.SetActiveRecursively(!swSelect);
				
				//Optional
				tr=option.transform.Find("Disabled");
				if(tr!=null)
				{
					cmpGO = option.transform.Find("Disabled").gameObject;
					if(cmpGO!=null)
					{
						cmpGO.SetActiveRecursively(false);
					}
				}
			}
			else
			{
				cmpGO = option.transform.Find("Selected").gameObject;
				cmpGO.SetActiveRecursively(false);
				cmpGO = option.transform.Find("Default").gameObject;
				cmpGO.SetActiveRecursively(false);
				
				tr=option.transform.Find("Disabled");
				if(tr!=null)
				{
					cmpGO =option.transform.Find("Disabled").gameObject;
					if(cmpGO!=null)
					{
						cmpGO.SetActiveRecursively(true);
					}
				}
			}
		}


		/// <summary>
		/// Row index of the highlight within the visible page, from 0 to numRows-1. The cursor Y is
		/// the start Y plus idLCursor times interlin, so with interlin -3.1 row 2 sits 6.2 units
		/// below row 0.
		/// </summary>
		private int idLCursor=0;

		private Transform m_selectedPlayerCursor;

		private Vector3 initialPosSelectedPlayerCursor;
		private bool swInitPosSelectedPlayerCursor=false;

		/// <summary>
		/// On re-entry it refreshes existing cells from the last data and clears the two labels.
		/// The first time it clones the ValueEntries object into every cell, placed under the
		/// column titles.
		/// </summary>
		private void InitLeaderboardsTable()
		{
			if (leaderboardsDataArray != null)
			{
				UpdateLeaderboardsTable();
				ValueEnvMap.AssignText(string.Empty);
				ValueEntries.AssignText(string.Empty);
				return;
			}

			ValueEnvMap.AssignText(string.Empty);
			ValueEntries.AssignText(string.Empty);
			dataPosition[0] = m_currentScreenAssets.transform.Find("TextColumnTitleRank").position;
			dataPosition[1] = m_currentScreenAssets.transform.Find("TextColumnTitleGamerTag").position;
			dataPosition[2] = m_currentScreenAssets.transform.Find("TextColumnTitleScore").position;
			dataPosition[3] = m_currentScreenAssets.transform.Find("TextColumnTitleStars").position;

			GameObject leaderboardsRowPrefab = m_currentScreenAssets.transform.Find("ValueEntries").gameObject;

			Vector3 position;
			// Row 0 sits 3.6 units below the titles and each later row adds interlin: with -3.1,
			// row 1 is at title Y -6.7.
			float incY = -3.6f;

			leaderboardsDataArray = new GameObject[numRows][];

			for (int i = 0; i < numRows; ++i)
			{
				leaderboardsDataArray[i] = new GameObject[NUMCOLUMS];

				for (int j = 0; j < NUMCOLUMS; ++j)
				{
					position = dataPosition[j];
					position.y = dataPosition[j].y + incY;
					leaderboardsDataArray[i][j] =
						UnityEngine.Object.Instantiate(leaderboardsRowPrefab, position, leaderboardsRowPrefab.transform.rotation) as GameObject;
					
					//AlignTEXT
					MenuText textRow=leaderboardsDataArray[i][j].GetComponent<MenuText>();
					entity.AssignTextMaterials(textRow);
					
					// Column 1 (gamer tag) keeps the template's alignment; the other columns are
					// centered.
					if(j!=1)
					{
						textRow.SetAlignment(TextAlignment.Center);
						textRow.SetAnchor(TextAnchor.UpperCenter);
					}
	
					// Parenting to the screen makes the cells show and hide with it; they start
					// inactive until data arrives.
					leaderboardsDataArray[i][j].transform.parent=m_currentScreenAssets.transform;

					leaderboardsDataArray[i][j].SetActiveRecursively(false);
				}
				incY +=interlin;
			}
		}

		/// <summary>
		/// Shows only as many rows as the last read returned and hides the rest. Each cell is
		/// filled by column index, and the player's own row is drawn with the selected style. lb is
		/// indexed by row, so it must hold at least that many entries.
		/// </summary>
		private void UpdateLeaderboardsTable()
		{
			LeaderBoardScript.LeaderBoardData[] lb = m_leaderBoards.GetLeaderboardData();

			int numEntries = (int) m_leaderBoards.GetNumEntriesReturned();

			for (int i = 0; i < numRows; ++i)
			{
				for (int j = 0; j < NUMCOLUMS; ++j)
				{
					if (i < numEntries)
					{
						leaderboardsDataArray[i][j].SetActiveRecursively(true);
					}
					else
					{
						leaderboardsDataArray[i][j].SetActiveRecursively(false);
						continue;
					}

					bool playerRow = false;

					if (m_leaderBoards.AreRowDataFromPlayer(i))
					{
						playerRow = true;
					}

					MenuText text = leaderboardsDataArray[i][j].GetComponent<MenuText>();

					switch (j)
					{
						case 0:
							text.AssignText(lb[i].rank.ToString());
							break;
						case 1:
							text.AssignText(lb[i].gamerTag);
							break;
						case 2:
							text.AssignValue(lb[i].highScore);
							break;
						case 3:
							text.AssignText(lb[i].numStars.ToString());
							break;
					}
					
					if(playerRow)
					{
						text.SetSelected();
					}
					else
					{
						text.SetDefault();
					}
				}
			}

			// Shows the total entry count, not the number returned for this page.
			ValueEntries.AssignText(currentTableEntries.ToString());
		}

		Transform envIcons;
		Transform buttonBarTrigger;

		MenuText ValueEntries;
		MenuText ValueEnvMap;
		MenuText StarsAverageTitle;
		
		bool bConnectionXBoxLiveLost = false;

		/// <summary>
		/// Maps the ranking to a view type and the view to a map id, updating the header label,
		/// environment icon and trigger bar on the way. It then applies any pending player rank
		/// and, if the user is online, requests numRows entries from currentTableId. With
		/// swShowWindow false, no new dialog is opened.
		/// </summary>
		public void QueryLeaderboardsData(bool swShowWindow)
		{
			LeaderBoardScript.LEADERBOARDS_VIEW_TYPE type;

			switch (SelectedRanking)
			{
				case EOptionsRanking.OverallScores:
					type = LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.Overall_View;
					break;
				case EOptionsRanking.MyScores:
					type = LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.MyScore_View;
					break;
				case EOptionsRanking.Friends:
					type = LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.Friends_View;
					break;
				default:
					type = LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.Overall_View;
					break;
			}

			LeaderBoardScript.MAP_VIEW_ID mapView;

			switch (SelectedView)
			{
				case EOptionsView.OverallGame:
					mapView = LeaderBoardScript.MAP_VIEW_ID.FULL_GAME;
					ValueEnvMap.AssignText(string.Empty);
					SelectEnvironmentIcon(DataManager.ENVIRONMENT.NONEMAX);
					buttonBarTrigger.gameObject.SetActiveRecursively(false);
					break;
				case EOptionsView.Environment:
					ValueEnvMap.AssignText(string.Empty);

					switch (SelectedEnvironment)
					{
						case DataManager.ENVIRONMENT.FOREST:
							mapView = LeaderBoardScript.MAP_VIEW_ID.ENV_FOREST;
							ValueEnvMap.AssignLocalizedText("MENU_ENV_AMBIENTNAME0");
							break;
						case DataManager.ENVIRONMENT.POND:
							mapView = LeaderBoardScript.MAP_VIEW_ID.ENV_PONDS;
							ValueEnvMap.AssignLocalizedText("MENU_ENV_AMBIENTNAME1");
							break;
						case DataManager.ENVIRONMENT.CAVES:
							mapView = LeaderBoardScript.MAP_VIEW_ID.ENV_CAVES;
							ValueEnvMap.AssignLocalizedText("MENU_ENV_AMBIENTNAME2");
							break;
						default:
							mapView = LeaderBoardScript.MAP_VIEW_ID.ENV_FOREST;
							ValueEnvMap.AssignLocalizedText("MENU_ENV_AMBIENTNAME0");
							break;
					}

					SelectEnvironmentIcon(SelectedEnvironment);
					buttonBarTrigger.gameObject.SetActiveRecursively(true);
					
					buttonBarTrigger.Find("Text").GetComponent<MenuText>().AssignLocalizedText("LEADERBOARDS_ENVIRONMENT");
					if(buttonBarTrigger.GetComponent<PlatformDependent>() != null){
						buttonBarTrigger.GetComponent<PlatformDependent>().ApplyPlatformDependentVisibility();
					}
					foreach(PlatformDependent pd in buttonBarTrigger.GetComponentsInChildren<PlatformDependent>()){
						pd.ApplyPlatformDependentVisibility();
					}
					break;

				case EOptionsView.Level:
					mapView = SelectedMap;
					
					//Get current level name...
					string sKeyName="LEVELNAME"+((int)(SelectedMap+1));
					string sKeyId="LEVELID"+((int)(SelectedMap+1));
					ValueEnvMap.AssignLocalizedText(sKeyName);
					
					MenuText levelText=textObjectsView[(int) EOptionsView.Level].GetComponent<MenuText>();	
					levelText.AssignLocalizedText(sKeyId);
					
					
					SelectEnvironmentIcon(DataManager.ENVIRONMENT.NONEMAX);
					buttonBarTrigger.gameObject.SetActiveRecursively(true);
					buttonBarTrigger.Find("Text").GetComponent<MenuText>().AssignLocalizedText("LEADERBOARDS_LEVEL");
					if(buttonBarTrigger.GetComponent<PlatformDependent>() != null){
						buttonBarTrigger.GetComponent<PlatformDependent>().ApplyPlatformDependentVisibility();
					}
					foreach(PlatformDependent pd in buttonBarTrigger.GetComponentsInChildren<PlatformDependent>()){
						pd.ApplyPlatformDependentVisibility();
					}
					break;
				default:
					
					mapView = LeaderBoardScript.MAP_VIEW_ID.FULL_GAME;
					ValueEnvMap.AssignText(string.Empty);
					SelectEnvironmentIcon(DataManager.ENVIRONMENT.NONEMAX);
					buttonBarTrigger.gameObject.SetActiveRecursively(false);
					break;
			}

			// Places the player's rank near row 6. With numRows 12 and 100 entries: rank 3 gives
			// page 0 and cursor 2; rank 40 gives page 34 and cursor 6; rank 98 gives 92, past
			// limit 89, so page 89 and cursor 9.
			if (playerRank > 0)
			{
				currentTableEntries=m_leaderBoards.GetNumEntries();
				Debug.Log("\n_ Player Rank = "+playerRank);
				Debug.Log("\n_ CurrentTableEntries = "+currentTableEntries);
				int limit=(int)(currentTableEntries-numRows+1);
				Debug.Log("\n_ limit = "+limit);
				
				currentTableId=((int)playerRank)-6;
				if(currentTableId <=0 || currentTableEntries <= numRows)
				{
					currentTableId=0;
					idLCursor=((int)playerRank)-1;
				}
				else if(currentTableId < limit)
				{
					idLCursor=6;
				}
				else
				{
					currentTableId=limit;
					idLCursor=(int)(playerRank-currentTableId);
					
				}
				
				Debug.Log("\n_ currentTableId = "+currentTableId);
				Debug.Log("\n_ idLCursor = "+idLCursor);
				
				m_selectedPlayerCursor.position = new Vector3(m_selectedPlayerCursor.position.x,initialPosSelectedPlayerCursor.y+idLCursor*interlin,m_selectedPlayerCursor.position.z);
	
				playerRank=0;
			}
			

			// When offline or without a leaderboard script, no read is sent and the labels set
			// above are the only change.
			if (dManager.GetComponent<DRM_Manager>().IsCurrentUserOnline() && m_leaderBoards != null)
			{
				if(swShowWindow)
				{
					
					dManager.GetComponent<SaveDataManager>().OpenMessageDialog(SaveDataManager.ReturnCode.UpdatingLeaderboards);
					dManager.GetComponent<SaveDataManager>().lastMessageDialogType = SaveDataManager.ReturnCode.UpdatingLeaderboards;
					
				}
				
				m_leaderBoards.ReadLeaderboard(mapView, type, (uint)numRows, currentTableId);
				
				m_bUpdatingLeaderBoards = true;
			}
		}

		/// <summary>
		/// Sends a one-entry MyScore read: of the whole game on the first call, and of the
		/// currently viewed map otherwise. It opens the Updating dialog each time, but only when
		/// the user is online.
		/// </summary>
		public void QueryPlayerOnly(bool swFirstTime)
		{
			if (dManager.GetComponent<DRM_Manager>().IsCurrentUserOnline() && m_leaderBoards != null)
			{
				dManager.GetComponent<SaveDataManager>().OpenMessageDialog(SaveDataManager.ReturnCode.UpdatingLeaderboards);
				dManager.GetComponent<SaveDataManager>().lastMessageDialogType = SaveDataManager.ReturnCode.UpdatingLeaderboards;

				if (swFirstTime)
				{
					m_leaderBoards.ReadLeaderboard(LeaderBoardScript.MAP_VIEW_ID.FULL_GAME,
						LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.MyScore_View, 1, -1);
				}
				else
				{
					LeaderBoardScript.MAP_VIEW_ID mapView;

					switch (SelectedView)
					{
						case EOptionsView.OverallGame:
							mapView = LeaderBoardScript.MAP_VIEW_ID.FULL_GAME;
							break;
						case EOptionsView.Environment:
							switch (SelectedEnvironment)
							{
								case DataManager.ENVIRONMENT.FOREST:
									mapView = LeaderBoardScript.MAP_VIEW_ID.ENV_FOREST;
									break;
								case DataManager.ENVIRONMENT.POND:
									mapView = LeaderBoardScript.MAP_VIEW_ID.ENV_PONDS;
									break;
								case DataManager.ENVIRONMENT.CAVES:
									mapView = LeaderBoardScript.MAP_VIEW_ID.ENV_CAVES;
									break;
								default:
									mapView = LeaderBoardScript.MAP_VIEW_ID.ENV_FOREST;
									break;
							}

							break;
						case EOptionsView.Level:
							mapView = SelectedMap;
							break;
						default:
							mapView = LeaderBoardScript.MAP_VIEW_ID.FULL_GAME;
							break;
					}

					m_leaderBoards.ReadLeaderboard(mapView, LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.MyScore_View, 1, -1);
				}

				m_bUpdatingLeaderBoards = true;
			}
		}


		/// <summary>
		/// Takes the gamer tag of the first returned entry; with no entries the stored name is left
		/// unchanged.
		/// </summary>
		private void RecoverUserName()
		{
			LeaderBoardScript.LeaderBoardData[] lb = m_leaderBoards.GetLeaderboardData();
		
			uint numEntries = m_leaderBoards.GetNumEntriesReturned();
			if (numEntries > 0)
			{
				playerName = lb[0].gamerTag;
			}
		}
		/// <summary>
		/// The flag is cleared even when nothing was returned, so Execute does not retry the rank
		/// read. playerRank then stays 0 and the table keeps page 0 set by the caller.
		/// </summary>
		private void RecoverUserRank()
		{
			LeaderBoardScript.LeaderBoardData[] lb = m_leaderBoards.GetLeaderboardData();
		
			uint numEntries = m_leaderBoards.GetNumEntriesReturned();
			if (numEntries > 0)
			{
				playerRank=lb[0].rank;
			}
			swRecoverUserRank=false;
		}
		

		/// <summary>
		/// Deactivates the icon group and its children, then reactivates only the child matching
		/// env; NONEMAX leaves all of them off.
		/// </summary>
		void SelectEnvironmentIcon(DataManager.ENVIRONMENT env)
		{
			envIcons.gameObject.SetActiveRecursively(false);

			switch (env)
			{
				case DataManager.ENVIRONMENT.NONEMAX:
					break;
				case DataManager.ENVIRONMENT.FOREST:
					envIcons.Find("Forest").gameObject.SetActiveRecursively(true);
					break;
				case DataManager.ENVIRONMENT.POND:
					envIcons.Find("Pond").gameObject.SetActiveRecursively(true);
					break;
				case DataManager.ENVIRONMENT.CAVES:
					envIcons.Find("Caves").gameObject.SetActiveRecursively(true);
					break;
			}
		}
		
		/// <summary>
		/// Takes the next index from dManager and skips 24, 49 and 74 by repeating from them. Any
		/// result below 5 becomes 5, which is returned when map 5+5+14 is available, and otherwise
		/// the search continues from 5.
		/// </summary>
		int GetNextLevelLeaderboardAvailiable(int idCurrentLevel)
		{
			int idBestActivated=dManager.GetNextLevelIndex(idCurrentLevel,false);
						
			//CHECK BEST LEVELS...
			if(idBestActivated==24 || idBestActivated==49 || idBestActivated==74)
			{
				return GetNextLevelLeaderboardAvailiable(idBestActivated);
			}
						
			if(idBestActivated<5)
			{	
				idBestActivated=5;
				
				//CHECK DLC LEVELS...
				if(dManager.IsMapAvailable(idBestActivated+idBestActivated+14,false))
				{
					return idBestActivated;
				}
				
				return GetNextLevelLeaderboardAvailiable(idBestActivated);
			}
			
			return idBestActivated;
			
		}
		/// <summary>
		/// Takes the previous index from dManager and skips 24, 49 and 74 the same way. Any result
		/// below 5 wraps to 73, which is returned when map 87 is available, and otherwise the
		/// search continues from 73.
		/// </summary>
		int GetPrevLevelLeaderboardAvailiable(int idCurrentLevel)
		{
			int idBestActivated=dManager.GetPrevLevelIndex(idCurrentLevel,false);
			
			//CHECK BEST LEVELS...
			if(idBestActivated==24 || idBestActivated==49 || idBestActivated==74)
			{
				return GetPrevLevelLeaderboardAvailiable(idBestActivated);
			}
							
			if(idBestActivated<5)
			{	
					idBestActivated=73;
					
					if(dManager.IsMapAvailable(idBestActivated+14,false))
					{
						return idBestActivated;
					}
					
					return GetPrevLevelLeaderboardAvailiable(idBestActivated);
			}
			
			return idBestActivated;
			
		}
        
    }
}
