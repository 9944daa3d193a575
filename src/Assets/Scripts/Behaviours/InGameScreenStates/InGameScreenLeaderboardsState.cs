/*
 * Runs the in-game leaderboards screen as a state of the InGameScreen state machine, with Steam
 * reached through native plugin calls and LeaderBoardScript. Enter finds the option and label
 * objects under the screen assets, builds a grid of numRows by four text cells and starts a
 * leaderboard read. Until the plugin reports every leaderboard found, Execute only shows a
 * progress count. After that it chains asynchronous reads: first a one-row MyScore read to recover
 * the player's name, then a table read. It waits each frame while LeaderBoardScript is still
 * reading and ignores input while a window is open. Pad input changes the ranking, the view, the
 * environment or level, or scrolls the page, and each change issues a new ReadLeaderboard starting
 * at currentTableId.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace Behaviours.InGameScreenStates
{
		/// <summary>
		/// A state object driven by the InGameScreen state machine through Enter, Execute, Exit and
		/// OnEvent. Its fields outlive a visit, so the cached option objects, the table grid and
		/// the cursor's start position are reused on later visits.
		/// </summary>
		public class InGameScreenLeaderboardsState : FSMState<InGameScreen>
		{
				/// <summary>
				/// Ranking filters cycled with the previous/next buttons. Each value indexes
				/// optionNameRanking, textNameRanking and the ranking arrays, and Max bounds the
				/// loops and the wrap done by GetNextOption and GetPrevOption.
				/// </summary>
				public enum EOptionsRanking
				{
						OverallScores = 0,
						MyScores,
						Friends,
						Max
				};

				/// <summary>
				/// Scope of the table, cycled with left/right. Each value indexes the view name and
				/// object arrays, and Max is the count used for the loops and the wrap.
				/// </summary>
				public enum EOptionsView
				{
						OverallGame = 0,
						Environment,
						Level,
						Max
				};

				private GameObject leaderboardsObj;
				private InGameScreen entity;
				/// <summary>
				/// Set when the back button is seen. It stays set until OnUIBack runs on a frame
				/// where GetUIBack no longer reports, so the screen is left on release.
				/// </summary>
				private bool swOnUIBack;
        
				//When the selected Rank=MyScores exit the screen, the rank and name of our user remain. we store it in this vars to later prepare the user selector after enter the screen...
				private uint playerRank;
				/// <summary>
				/// Static, so the value is shared by every instance of this state. RecoverUserName
				/// fills it from the first row of a one-row MyScore read.
				/// </summary>
				static private string playerName = string.Empty;
				/// <summary>
				/// Number of leaderboards the plugin has to find. Execute subtracts
				/// SteamLBGetFirstNotFound from it to show how many remain.
				/// </summary>
				private int NUMLB = (int)LeaderBoardScript.MAP_VIEW_ID.MAX_LEVELS;
				/// <summary>
				/// False until the player-name read has completed and the first table read has been
				/// issued. Execute uses it to choose between recovering the name and showing table
				/// data.
				/// </summary>
				private bool swInitQuery;
				/// <summary>
				/// False while the plugin is still finding leaderboards. In that phase Execute only
				/// polls SteamLBAreFoundAll and returns.
				/// </summary>
				private bool swInitLB;
				//It is for  restore the user rank and name. There is  one query at a time to  the leaderboard class, it can fail depending from its state if we make to many queries.
				private bool swRecoverUserRank;

				/// <summary>
				/// Taken from the entity on Enter. Supplies the current level and environment,
				/// level availability and the SaveDataManager used for the updating dialog.
				/// </summary>
				private DataManager dManager;
				
				//LEADERBOARDS:
				[DllImport("ASimplePlugin")]
				public static extern void SteamShowRowPlayerOverlay(int row);

				/// <summary>
				/// Native call that is true once every leaderboard has been found. It is checked in
				/// Enter and then polled by Execute until it is true.
				/// </summary>
				[DllImport("ASimplePlugin")]
				public static extern bool SteamLBAreFoundAll();

				[DllImport("ASimplePlugin")]
				public static extern void SteamLBRelaunchSearch();

				[DllImport("ASimplePlugin")]
				public static extern void SteamLBFindLB(int idLB);

				[DllImport("ASimplePlugin")]
				public static extern bool SteamLBIsSearchStopped();

				/// <summary>
				/// Index of the first leaderboard not yet found. It is subtracted from NUMLB to
				/// build the progress text.
				/// </summary>
				[DllImport("ASimplePlugin")]
				public static extern int SteamLBGetFirstNotFound();

        
				/// <summary>
				/// Located with FindObjectOfType on every Enter. All reads, row data and entry
				/// counts go through it.
				/// </summary>
				private LeaderBoardScript m_leaderBoards;
				/// <summary>
				/// True from the moment a read is issued until Execute has used its result after
				/// IsReadingLeaderboards turns false.
				/// </summary>
				private bool m_bUpdatingLeaderBoards = false;
				/// <summary>
				/// Also sizes dataPosition. Column 1 is the only cell that keeps the template's
				/// alignment.
				/// </summary>
				static private int NUMCOLUMS = 4;	// Rank, Gamertag, Highscore, Num Stars
				
				/// <summary>
				/// Rows per page. The same value is the row count passed to ReadLeaderboard and the
				/// upper bound for idLCursor.
				/// </summary>
				public int numRows = 12;
				//The first rows of lines fixed by screen.
				
				
				// Selection Option vars Ranking:
				private string[] optionNameRanking = new string[]{"OPTOverallScores", "OPTMyScores", "OPTFriends"};
				/// <summary>
				/// Child object names looked up under m_currentScreenAssets; the same index
				/// addresses each name and its option.
				/// </summary>
				private string[] optionNameView = new string[]{"OPTOverallGame", "OPTEnvironment", "OPTLevel"};
				private string[] textNameRanking = new string[]{"TextOverallScores", "TextMyScores", "TextFriends"};
				private string[] textNameView = new string[]{"TextOverallGame", "TextEnvironment", "TextLevel"};
				/// <summary>
				/// Every option starts available. SelectOption and the entity's
				/// GetNextOption/GetPrevOption read these flags to show or skip an option.
				/// </summary>
				private bool[] optionAvailableRanking = {true, true, true};
				private bool[] optionAvailableView = {true, true, true};
				/// <summary>
				/// Filled in Enter only while an entry is null, so each Find runs once per
				/// instance.
				/// </summary>
				private GameObject[] optObjectsRanking = new GameObject[3];
				private GameObject[] optObjectsView = new GameObject[3];
				private GameObject[] textObjectsRanking = new GameObject[3];
				private GameObject[] textObjectsView = new GameObject[3];
				
				private EOptionsRanking SelectedRanking;
				private EOptionsView SelectedView;
				
				/// <summary>
				/// Environment used by the Environment view. The triggers cycle it, wrapping from
				/// FOREST to CAVES and from NONEMAX to FOREST.
				/// </summary>
				private DataManager.ENVIRONMENT SelectedEnvironment;
				/// <summary>
				/// Level index used directly as the map id in Level view. It also forms the
				/// "LEVELNAME" and "LEVELID" keys as index plus one.
				/// </summary>
				private LeaderBoardScript.MAP_VIEW_ID SelectedMap;
				
				/// <summary>
				/// Zero-based offset of the first row of the visible page, passed as the start
				/// position to ReadLeaderboard. Every filter change resets it to 0.
				/// </summary>
				private int currentTableId;
				/// <summary>
				/// Read from GetNumEntries after a read completes. Scrolling is clamped against it.
				/// </summary>
				private uint currentTableEntries;		// Number of entries
				/// <summary>
				/// numRows arrays of NUMCOLUMS cloned text objects. InitLeaderboardsTable creates
				/// them on the first Enter only.
				/// </summary>
				private GameObject[][] leaderboardsDataArray;

				// Assets for showing score and position
				//LEADERBOARDS: 
				private GameObject m_currentScreenAssets;
				/// <summary>
				/// Row of the highlighted cursor within the page, from 0 to numRows - 1. The
				/// cursor's y is the initial y plus idLCursor * interlin; for example row 3 gives
				/// initial y - 9.3.
				/// </summary>
				private int idLCursor;
				/// <summary>
				/// Moved on every scroll step, always relative to initialPosSelectedPlayerCursor
				/// rather than to its current place.
				/// </summary>
				private Transform m_selectedPlayerCursor;
				private Vector3 initialPosSelectedPlayerCursor;
				/// <summary>
				/// Guards the one-time capture of the cursor's starting position.
				/// </summary>
				private bool swInitPosSelectedPlayerCursor = false;
				private Transform envIcons;
				//LEADERBOARDS: Added navigation instructions object
				private Transform buttonBarTrigger;
				/// <summary>
				/// Label that shows the total entry count.
				/// </summary>
				private MenuText ValueEntries;
				/// <summary>
				/// Label that shows the selected environment or level name.
				/// </summary>
				private MenuText ValueEnvMap;
				/// <summary>
				/// Stars column title. It switches between average stars and stars depending on the
				/// view.
				/// </summary>
				private MenuText StarsAverageTitle;
				// Y interline between player lines in the selected player cursor
				public float interlin = -3.1f;

				// Column Height (no sé, para todo)
				private Vector3[] dataPosition = new Vector3[NUMCOLUMS];
				private bool bConnectionXBoxLiveLost = false;
        
				/// <summary>
				/// Prepares the screen on every entry. It picks the starting view from the current
				/// level, localises and highlights the options, builds or refreshes the grid, and
				/// either starts the player-only read or opens the updating dialog while the plugin
				/// keeps searching.
				/// </summary>
				public void Enter(InGameScreen _entity)
				{
						// The cursor index starts at the top row on every Enter.
						idLCursor = 0;
						entity = _entity;

						dManager = entity.dManager;

						m_currentScreenAssets = entity.m_leaderboardsObj;

						entity.ShowMenuScreen(InGameScreen.State.Leaderboards, true);

						// Levels from 5 upward, except 24, 49 and 74, open in Level view on that
						// level; any other level opens in Environment view. For example, raw level
						// 30 gives Level view with SelectedMap 30, labelled "LEVELID31".
						if (dManager.GetCurrentRawLevel() >= 5 && dManager.GetCurrentRawLevel() != 24 && dManager.GetCurrentRawLevel() != 49 && dManager.GetCurrentRawLevel() != 74) {
								SelectedView = EOptionsView.Level;
								SelectedMap = (LeaderBoardScript.MAP_VIEW_ID)dManager.GetCurrentRawLevel();
						} else {
								SelectedView = EOptionsView.Environment;
								SelectedMap = LeaderBoardScript.MAP_VIEW_ID.ENV_FOREST + (int)entity.dManager.GetCurrentEnv();
								SelectedMap = (LeaderBoardScript.MAP_VIEW_ID)5;
						}

						// The environment always follows the current one, even when the screen
						// opens in Level view.
						SelectedEnvironment = dManager.GetCurrentEnv();
						// The ranking always starts at OverallScores.
						SelectedRanking = EOptionsRanking.OverallScores;


						MenuText mtext;

						// Localize interface //////////////////////////////////
						for (EOptionsRanking opt = EOptionsRanking.OverallScores; opt < EOptionsRanking.Max; opt++) {
								// The objects are looked up only on the first Enter; later visits
								// reuse the cached references.
								if (optObjectsRanking[(int)opt] == null)
										optObjectsRanking [(int)opt] = m_currentScreenAssets.transform.Find (optionNameRanking [(int)opt]).gameObject;
								if (textObjectsRanking [(int)opt] == null)
										textObjectsRanking [(int)opt] = m_currentScreenAssets.transform.Find (textNameRanking [(int)opt]).gameObject;
						}
						for (EOptionsView opt = EOptionsView.OverallGame; opt < EOptionsView.Max; opt++) {
								if (optObjectsView[(int)opt] == null)
										optObjectsView [(int)opt] = m_currentScreenAssets.transform.Find (optionNameView [(int)opt]).gameObject;
								if (textObjectsView [(int)opt] == null)
										textObjectsView [(int)opt] = m_currentScreenAssets.transform.Find (textNameView [(int)opt]).gameObject;
						}

						// The level option label uses the level index plus one; for example,
						// SelectedMap 5 gives "LEVELID6".
						string sKeyLevel = "LEVELID" + ((int)SelectedMap + 1).ToString ();
						MenuText levelText = textObjectsView [(int)EOptionsView.Level].GetComponent<MenuText>();
						levelText.AssignLocalizedText (sKeyLevel);

						// Each option is refreshed twice. entity.SelectOption styles the text, and
						// the local SelectOption toggles the Selected, Default and Disabled
						// children.
						for (EOptionsRanking opt = EOptionsRanking.OverallScores; opt < EOptionsRanking.Max; opt++) {
								// Selected line or blank line
								mtext = textObjectsRanking [(int)opt].GetComponent<MenuText> ();
								entity.AssignTextMaterials (mtext);
								if (SelectedRanking == opt) {
										entity.SelectOption ((int)opt, true, optionAvailableRanking, textObjectsRanking);
										SelectOption ((int)opt, true, optionNameRanking, optionAvailableRanking);
								} else {
										entity.SelectOption ((int)opt, false, optionAvailableRanking, textObjectsRanking);
										SelectOption ((int)opt, false, optionNameRanking, optionAvailableRanking);
								}
						}
		
						for (EOptionsView opt = EOptionsView.OverallGame; opt < EOptionsView.Max; opt++) {
								// Selected line or blank line
								mtext = textObjectsView [(int)opt].GetComponent<MenuText> ();
								entity.AssignTextMaterials (mtext);
								if (SelectedView == opt) {
										entity.SelectOption ((int)opt, true, optionAvailableView, textObjectsView);
										SelectOption ((int)opt, true, optionNameView, optionAvailableView);
								} else {
										entity.SelectOption ((int)opt, false, optionAvailableView, textObjectsView);
										SelectOption ((int)opt, false, optionNameView, optionAvailableView);
								}
						}
		
						// Scores title columns
						ValueEntries = m_currentScreenAssets.transform.Find ("ValueEntries").gameObject.GetComponent<MenuText>();
						ValueEnvMap = m_currentScreenAssets.transform.Find ("ValueSelected-Env-Map").gameObject.GetComponent<MenuText>();
						StarsAverageTitle = m_currentScreenAssets.transform.Find ("TextColumnTitleStars").gameObject.GetComponent<MenuText>();
						// Environment and whole-game boards show an average star count, while a
						// single level shows its star count.
						if (SelectedView == EOptionsView.Environment || SelectedView == EOptionsView.OverallGame)
								StarsAverageTitle.AssignLocalizedText ("LEADERBOARDS_STARS_AV");
						else
								StarsAverageTitle.AssignLocalizedText ("LEADERBOARDS_STARS");

						envIcons = m_currentScreenAssets.transform.Find ("EnvironmentIcon");
						// LEADERBOARDS: Added instructions for navigation
						buttonBarTrigger = m_currentScreenAssets.transform.Find ("LeftRightTriggers(LTRT)");
        
        
						//LEADERBOARDS: Cursor with the position range
						m_selectedPlayerCursor = m_currentScreenAssets.transform.Find ("Leaderboards_Pegatina_Seleccion");
						// Execute moves the cursor, so its position is stored only on the first
						// Enter. Storing it again on a later Enter would capture a moved position.
						if (!swInitPosSelectedPlayerCursor) {
								swInitPosSelectedPlayerCursor = true;
								initialPosSelectedPlayerCursor = m_selectedPlayerCursor.position;
						}


						////LEADERBOARDS: Load board (clasification board manager?)     
						m_leaderBoards = UnityEngine.Object.FindObjectOfType (typeof(LeaderBoardScript)) as LeaderBoardScript;
						// The grid has to exist before any read completes, because Execute fills
						// it through UpdateLeaderboardsTable.
						InitLeaderboardsTable ();
						// LEADERBOARDS: Launch query only recovering own values.
						if (SteamLBAreFoundAll ()) {
								QueryPlayerOnly (true);
								swInitQuery = false;
								swInitLB = true;
						} else {
								int idLB = SteamLBGetFirstNotFound();
								dManager.GetComponent<SaveDataManager> ().OpenMessageDialog (SaveDataManager.ReturnCode.UpdatingLeaderboards);
								dManager.GetComponent<SaveDataManager> ().lastMessageDialogType = SaveDataManager.ReturnCode.UpdatingLeaderboards;
						}

						SelectEnvironmentIcon (SelectedEnvironment);

						// The parent of m_SrcLeaderboards is hidden while this screen is shown;
						// Exit turns it back on.
						entity.m_SrcLeaderboards.transform.parent.gameObject.active = false;
						bConnectionXBoxLiveLost = false;
				}
        
				/// <summary>
				/// Runs every frame. It handles back first, then advances the asynchronous read
				/// chain, returning early while a read, the plugin search or any window is active.
				/// Pad navigation is handled only after all of these are idle.
				/// </summary>
				public void Execute(InGameScreen _entity)
				{

						if (entity.GetPad().GetUIBack())
						{
								swOnUIBack = true;
						}

						// Because OnUIBack waits for the button to be released, this path runs on
						// each frame until then, hiding the window each time.
						if (swOnUIBack) {
								dManager.GetWindowManager().HideWindow();
								OnUIBack();
						}
        

						/// LEADERBOARDS:
						if (m_bUpdatingLeaderBoards && m_leaderBoards != null && swInitLB) {
								if (!m_leaderBoards.IsReadingLeaderboards ()) {
										if (swInitQuery && !swRecoverUserRank) {
												LeaderBoardScript.LeaderBoardData[] leaderboardEntries = m_leaderBoards.GetLeaderboardData ();
												// Query done
												m_bUpdatingLeaderBoards = false;
												// The total entry count is refreshed from the
												// just-finished read before the grid and label are
												// updated.
												currentTableEntries = m_leaderBoards.GetNumEntries ();
												UpdateLeaderboardsTable ();
												dManager.GetWindowManager().HideWindow();
										} else if (!swInitQuery) {
												// Recover name
												RecoverUserName ();
												// Passes false because the updating dialog opened by
												// QueryPlayerOnly is still showing.
												QueryLeaderboardsData (false);
												swInitQuery = true;
										} else {
												// Recover rank
												RecoverUserRank ();
												QueryLeaderboardsData (false);
										}
								} else
										return;
						} else if (!swInitLB) {
								// Polled every frame until the plugin has found every leaderboard.
								// Returning at the end of this branch means no navigation input is
								// handled during the search.
								if (SteamLBAreFoundAll ()) {
										dManager.GetComponent<SaveDataManager> ().CloseMessageDialog (SaveDataManager.ReturnCode.UpdatingLeaderboards);
										QueryPlayerOnly (true);
										swInitQuery = false;
										swInitLB = true;
								} else {
										//LEADERBOARDS: Mostrar cuantas quedan (GAME FINDS ONLY...)
										int idLB = SteamLBGetFirstNotFound ();
										// Shows the number still missing. For example, with 10
										// leaderboards and the first unfound at index 4, the text
										// ends in ": 6".
										string opString = Language.Get ("LEADERBOARDS_UPDATING") + ":  " + (NUMLB - idLB).ToString ();
										dManager.GetWindowManager ().UpdateCurrentWindowText (opString);
								}
								return;
						}
						//////////////////////////////////////////////////////////////////////////////////////////
						if (entity.dManager != null && entity.dManager.GetWindowManager().IsWindowEnabled())
						{
								return;
						}
				
						// Changing the ranking resets the cursor to the top row, moves the
						// highlight to the next available option and restarts from offset 0. For
						// MyScores, the player's own row is read first and swRecoverUserRank makes
						// Execute recover the rank before the table read.
						if (entity.GetPad().GetUIPrev () || entity.GetPad().GetSPUILbNext ()) {
								idLCursor = 0;
								m_selectedPlayerCursor.position = new Vector3 (m_selectedPlayerCursor.position.x, initialPosSelectedPlayerCursor.y + idLCursor * interlin, m_selectedPlayerCursor.position.z);
								entity.SelectOption ((int)SelectedRanking, false, optionAvailableRanking, textObjectsRanking);
								SelectOption ((int)SelectedRanking, false, optionNameRanking, optionAvailableRanking);
								SelectedRanking = (EOptionsRanking)entity.GetNextOption ((int)SelectedRanking, (int)EOptionsRanking.Max, optionAvailableRanking);
								entity.SelectOption ((int)SelectedRanking, true, optionAvailableRanking, textObjectsRanking);
								SelectOption ((int)SelectedRanking, true, optionNameRanking, optionAvailableRanking);

								currentTableId = 0;
								if (SelectedRanking == EOptionsRanking.MyScores) {
										QueryPlayerOnly (false);
										swRecoverUserRank = true;
								} else
										QueryLeaderboardsData (true);

						} else if (entity.GetPad().GetSPUILbPrev ()) {
								// Same reset and requery as above, but it steps to the previous
								// ranking.
								idLCursor = 0;
								m_selectedPlayerCursor.position = new Vector3 (m_selectedPlayerCursor.position.x, initialPosSelectedPlayerCursor.y + idLCursor * interlin, m_selectedPlayerCursor.position.z);
								entity.SelectOption ((int)SelectedRanking, false, optionAvailableRanking, textObjectsRanking);
								SelectOption ((int)SelectedRanking, false, optionNameRanking, optionAvailableRanking);
								SelectedRanking = (EOptionsRanking)entity.GetPrevOption ((int)SelectedRanking, (int)EOptionsRanking.Max, optionAvailableRanking);
								entity.SelectOption ((int)SelectedRanking, true, optionAvailableRanking, textObjectsRanking);
								SelectOption ((int)SelectedRanking, true, optionNameRanking, optionAvailableRanking);
								currentTableId = 0;
								if (SelectedRanking == EOptionsRanking.MyScores) {
										QueryPlayerOnly (false);
										swRecoverUserRank = true;
								} else
										QueryLeaderboardsData (true);
        
						} else if (entity.GetPad().GetUILeft ()) {
								// Left steps to the previous view, requeries from offset 0 and
								// updates the stars column title to match the new view.
								idLCursor = 0;
								m_selectedPlayerCursor.position = new Vector3 (m_selectedPlayerCursor.position.x, initialPosSelectedPlayerCursor.y + idLCursor * interlin, m_selectedPlayerCursor.position.z);
								entity.SelectOption ((int)SelectedView, false, optionAvailableView, textObjectsView);
								SelectOption ((int)SelectedView, false, optionNameView, optionAvailableView);
								SelectedView = (EOptionsView)entity.GetPrevOption ((int)SelectedView, (int)EOptionsView.Max, optionAvailableView);
								entity.SelectOption ((int)SelectedView, true, optionAvailableView, textObjectsView);
								SelectOption ((int)SelectedView, true, optionNameView, optionAvailableView);
								
								currentTableId = 0;
								if (SelectedRanking == EOptionsRanking.MyScores) {
										QueryPlayerOnly (false);
										swRecoverUserRank = true;
								} else
										QueryLeaderboardsData (true);
        
								if (SelectedView == EOptionsView.Environment || SelectedView == EOptionsView.OverallGame)
										StarsAverageTitle.AssignLocalizedText("LEADERBOARDS_STARS_AV");
								else
										StarsAverageTitle.AssignLocalizedText("LEADERBOARDS_STARS");
						} else if (entity.GetPad().GetUIRight ()) {
								// Right steps to the next view, with the same reset, requery and
								// title update as left.
								idLCursor = 0;
								m_selectedPlayerCursor.position = new Vector3 (m_selectedPlayerCursor.position.x, initialPosSelectedPlayerCursor.y + idLCursor * interlin, m_selectedPlayerCursor.position.z);
								entity.SelectOption ((int)SelectedView, false, optionAvailableView, textObjectsView);
								SelectOption ((int)SelectedView, false, optionNameView, optionAvailableView);
								SelectedView = (EOptionsView)entity.GetNextOption ((int)SelectedView, (int)EOptionsView.Max, optionAvailableView);
								entity.SelectOption ((int)SelectedView, true, optionAvailableView, textObjectsView);
								SelectOption ((int)SelectedView, true, optionNameView, optionAvailableView);

								currentTableId = 0;
								if (SelectedRanking == EOptionsRanking.MyScores) {
										QueryPlayerOnly (false);
										swRecoverUserRank = true;
								} else
										QueryLeaderboardsData (true);
        
								if (SelectedView == EOptionsView.Environment || SelectedView == EOptionsView.OverallGame)
										StarsAverageTitle.AssignLocalizedText("LEADERBOARDS_STARS_AV");
								else
										StarsAverageTitle.AssignLocalizedText("LEADERBOARDS_STARS");
						}
						else if (entity.GetPad().GetUILeftTrigger())
						{
                                // Left trigger steps the environment backwards, wrapping from
                                // FOREST to CAVES, or moves to the previous level. In the
                                // whole-game view it returns without issuing a query.
                                idLCursor = 0;
                                m_selectedPlayerCursor.position = new Vector3(m_selectedPlayerCursor.position.x, initialPosSelectedPlayerCursor.y + idLCursor * interlin, m_selectedPlayerCursor.position.z);
                                if (SelectedView == EOptionsView.Environment) {
                                        if (SelectedEnvironment == DataManager.ENVIRONMENT.FOREST) {
                                                SelectedEnvironment = DataManager.ENVIRONMENT.CAVES;
                                        } else {
                                                SelectedEnvironment = SelectedEnvironment - 1;
                                        }
                                } else if (SelectedView == EOptionsView.Level) {
                                        SelectedMap = (LeaderBoardScript.MAP_VIEW_ID)GetPrevLevelLeaderboardAvailiable((int)SelectedMap);
                                }
                                else return;
                                currentTableId = 0;
                                if (SelectedRanking == EOptionsRanking.MyScores) {
									QueryPlayerOnly (false);
									swRecoverUserRank = true;
								} else
                                        QueryLeaderboardsData(true);
						}
						else if (entity.GetPad().GetUIRightTrigger())
						{
                                // Right trigger steps the environment forwards, wrapping from
                                // NONEMAX to FOREST, or moves to the next level. In the whole-game
                                // view it returns without issuing a query.
                                idLCursor = 0;
                                m_selectedPlayerCursor.position = new Vector3(m_selectedPlayerCursor.position.x, initialPosSelectedPlayerCursor.y + idLCursor * interlin, m_selectedPlayerCursor.position.z);
                                if (SelectedView == EOptionsView.Environment) {
                                        SelectedEnvironment = SelectedEnvironment + 1;
										if(SelectedEnvironment == DataManager.ENVIRONMENT.NONEMAX)
											SelectedEnvironment = DataManager.ENVIRONMENT.FOREST;
                                } else if (SelectedView == EOptionsView.Level) {
                                        SelectedMap = (LeaderBoardScript.MAP_VIEW_ID)GetNextLevelLeaderboardAvailiable((int)SelectedMap);
                                }
                                else return;
                                currentTableId = 0;
								if (SelectedRanking == EOptionsRanking.MyScores) {
									QueryPlayerOnly (false);
									swRecoverUserRank = true;
								} else
                                        QueryLeaderboardsData(true);
						}
        
						// LEADERBOARDS: Scroll
						else if (entity.GetPad().GetUIDown ()) {
								// Hacia Abajo: Si no estamos viendo las últimas entries. Si es así simplemente movemos el player cursor, si no filas en azul, cambiamos las filas y mantenemos el cursor (como el blizzard)
								if (idLCursor < numRows - 1 && idLCursor < (long)currentTableEntries - 1) {
										// The cursor moves within the page while a further row
										// exists both on the page and in the table.
										idLCursor++;
										m_selectedPlayerCursor.position = new Vector3 (m_selectedPlayerCursor.position.x, initialPosSelectedPlayerCursor.y + idLCursor * interlin, m_selectedPlayerCursor.position.z);
								} else if (currentTableId < currentTableEntries - numRows) {
										// A tope posible.
										uint maxTable = currentTableEntries - (uint)numRows + 1;
										// At the bottom row the view moves a page ahead, clamped
										// to maxTable = entries - numRows + 1. With 30 entries, 12
										// rows and offset 12, the offset becomes 24; since 19 <
										// 24, the cursor goes to 12 - (30 - 24) = 6 and the offset
										// to 19.
										currentTableId += numRows;

										if (maxTable < currentTableId) {
												idLCursor = numRows - ((int)(currentTableEntries - currentTableId));
										} else {
												idLCursor = 0;
										}
										currentTableId = Mathf.Min ((int)maxTable, currentTableId);

										m_selectedPlayerCursor.position = new Vector3 (m_selectedPlayerCursor.position.x, initialPosSelectedPlayerCursor.y + idLCursor * interlin, m_selectedPlayerCursor.position.z);
										QueryLeaderboardsData (true);
								}
						} else if (entity.GetPad().GetUIUp ()) {
								// Si no estamos en el top, hacia arriba. Si es así simplemente movemos el player cursor hacia arriba.
								if (idLCursor > 0) {
										// The cursor moves up within the page while it is not on
										// the top row.
										idLCursor--;
										m_selectedPlayerCursor.position = new Vector3 (m_selectedPlayerCursor.position.x, initialPosSelectedPlayerCursor.y + idLCursor * interlin, m_selectedPlayerCursor.position.z);
								} else if (currentTableId > 0) {
										// At the top row the view moves a page back. With offset 5
										// and 12 rows, 5 - 12 = -7, so the cursor goes to 12 - 7 -
										// 1 = 4 and the offset becomes 0; otherwise the cursor
										// lands on the bottom row.
										currentTableId -= numRows;
										if (currentTableId < 0) {
												idLCursor = numRows + currentTableId - 1;
												if (idLCursor < 0)
														idLCursor = 0;
												currentTableId = 0;
										} else {
												idLCursor = numRows - 1;
										}
										m_selectedPlayerCursor.position = new Vector3 (m_selectedPlayerCursor.position.x, initialPosSelectedPlayerCursor.y + idLCursor * interlin, m_selectedPlayerCursor.position.z);
										QueryLeaderboardsData (true);
								}
						} else if (entity.GetPad().GetUIOk ()) {
								// LEADERBOARDS: Ver si están en uso (creo que no...)
								LeaderBoardScript.LeaderBoardData[] leaderboardEntries = m_leaderBoards.GetLeaderboardData ();
								
								// OK opens the Steam overlay for the cursor's row, but only when
								// row data exists and DataManager reports Steam initialised.
								if (leaderboardEntries != null && dManager && dManager.swSteamInitialized)
										SteamShowRowPlayerOverlay (idLCursor);
						}

				}

				/// <summary>
				/// Runs each frame while swOnUIBack is set, but acts only once GetUIBack no longer
				/// reports. If the statistics screen is minimised it restores that screen;
				/// otherwise it returns to the Main state. It then clears the flag.
				/// </summary>
				private void OnUIBack()
				{ 
						if (!entity.GetPad().GetUIBack()) {
								if (Globals.game.IsStatisticsScreenMinimized ()) {
										entity.PlayCancelSound ();
										entity.HideWindow ();
										Globals.game.MaximizeStatisticsScreen ();
								} else {
										entity.ChangeState (InGameScreen.State.Main);
										entity.PlayCancelSound ();
								}
								// Forces a garbage collection as the screen is left.
								System.GC.Collect ();
								swOnUIBack = false;
						}
				}

				/// <summary>
				/// Hides the leaderboards screen and shows the parent of m_SrcLeaderboards again,
				/// undoing Enter.
				/// </summary>
				public void Exit(InGameScreen _entity)
				{
						entity.ShowMenuScreen(InGameScreen.State.Leaderboards, false);
						entity.m_SrcLeaderboards.transform.parent.gameObject.active = true;

				}

				/// <summary>
				/// No events are handled by this state.
				/// </summary>
				public void OnEvent(InGameScreen _entity, ESpidyEvent e, object param)
				{
				}
        
				/// <summary>
				/// Finds the named option object and toggles its children. An available option
				/// shows "Selected" or "Default" according to swSelect and hides "Disabled"; an
				/// unavailable one hides both and shows "Disabled" if that child exists.
				/// </summary>
				void SelectOption(int opt, bool swSelect, string[] optionName, bool[] optionAvailable)
				{
						GameObject obj = m_currentScreenAssets.transform.Find(optionName[opt]).gameObject;

						GameObject sObj = null;
						Transform t = null;
						if(optionAvailable[opt])
						{
										// Selected line or blank line
										sObj = obj.transform.Find("Selected").gameObject;
										sObj.SetActiveRecursively(swSelect);
										sObj = obj.transform.Find("Default").gameObject;
										sObj.SetActiveRecursively(!swSelect);
										
										// Disabled
										t = obj.transform.Find("Disabled");
										// The "Disabled" child is optional, so it is checked
										// before use.
										if (t != null)
										{
												sObj = obj.transform.Find("Disabled").gameObject;
												if (sObj != null)
												{
														sObj.SetActiveRecursively(false);
												}
										}
						}
						else
						{
								// Selected line or blank line
								sObj = obj.transform.Find("Selected").gameObject;
								sObj.SetActiveRecursively(false);
								sObj = obj.transform.Find("Default").gameObject;
								sObj.SetActiveRecursively(false);
								
								// Disabled
								t = obj.transform.Find("Disabled");
								if (t != null)
								{
										sObj = obj.transform.Find("Disabled").gameObject;
										if (sObj != null)
										{
												sObj.SetActiveRecursively(true);
										}
								}
						}

				}

///////////////////////////////////


				private void InitLeaderboardsTable()
				{
						// On later entries the grid already exists. It is refreshed from whatever
						// LeaderBoardScript currently holds, and then both labels are cleared;
						// this order matters because UpdateLeaderboardsTable writes ValueEntries.
						if (leaderboardsDataArray != null) {				
								UpdateLeaderboardsTable ();
								ValueEnvMap.AssignText (string.Empty);
								ValueEntries.AssignText (string.Empty);
								return;
						}


						// Create Data Array
						ValueEnvMap.AssignText (string.Empty);
						ValueEntries.AssignText (string.Empty);


						// Each cell is a clone of ValueEntries placed at its column title's x. Its
						// y is the title's y plus -3.2, then interlin more for each later row; for
						// example, row 2 sits at title y - 3.2 - 6.2.
						if (leaderboardsDataArray == null) {
								dataPosition [0] = m_currentScreenAssets.transform.Find ("TextColumnTitleRank").position;
								dataPosition [1] = m_currentScreenAssets.transform.Find ("TextColumnTitleGamerTag").position;
								dataPosition [2] = m_currentScreenAssets.transform.Find ("TextColumnTitleScore").position;
								dataPosition [3] = m_currentScreenAssets.transform.Find ("TextColumnTitleStars").position;
								
								// Templates Objects
								GameObject lineTemplate = m_currentScreenAssets.transform.Find ("ValueEntries").gameObject;
								
								float ypos = -3.2f;
		
								// Create table
								leaderboardsDataArray = new GameObject[numRows] [];
								Vector3 pos;
								// Rellenar score id, ...
								for (int i = 0; i < numRows; i++) {
										leaderboardsDataArray [i] = new GameObject[NUMCOLUMS];
			
										for (int j = 0; j < NUMCOLUMS; j++) {
												// Dinamically create background
												pos = dataPosition [j];
												pos.y = dataPosition [j].y + ypos;
												
												leaderboardsDataArray [i] [j] = UnityEngine.Object.Instantiate (lineTemplate, pos, lineTemplate.transform.rotation) as GameObject;
												MenuText gmtext = leaderboardsDataArray [i] [j].GetComponent<MenuText> ();
												entity.AssignTextMaterials (gmtext);
												// Column 1 (gamer tag) keeps the template's
												// alignment; the other columns are centred.
												if (j != 1) {
														gmtext.SetAlignment (TextAlignment.Center);
														gmtext.SetAnchor (TextAnchor.UpperCenter);
												}
												leaderboardsDataArray [i] [j].transform.parent = m_currentScreenAssets.transform;
												// Cells stay hidden until UpdateLeaderboardsTable
												// shows rows that have data.
												leaderboardsDataArray [i] [j].SetActiveRecursively (false);
										}
			
										ypos += interlin;
								}
						} else {
								// Hide entries
								for (int i = 0; i < numRows; i++) {
										for (int j = 0; j < NUMCOLUMS; j++) {
												leaderboardsDataArray [i] [j].SetActiveRecursively (false);
										}
								}
						}
				}
		
				/// <summary>
				/// Shows the first GetNumEntriesReturned rows of the data buffer and hides the
				/// rest. Cells on the player's own row use the selected style, and the total entry
				/// count is written to its label.
				/// </summary>
				private void UpdateLeaderboardsTable()
				{
						LeaderBoardScript.LeaderBoardData[] leaderBoardEntries = m_leaderBoards.GetLeaderboardData ();
						int numEntriesFromBuff = (int)m_leaderBoards.GetNumEntriesReturned ();
						for (int i = 0; i < numRows; i++) {
								for (int j = 0; j < NUMCOLUMS; j++) {
										if (i < numEntriesFromBuff)
												leaderboardsDataArray [i] [j].SetActiveRecursively (true);
										else {
												leaderboardsDataArray [i] [j].SetActiveRecursively (false);
												continue;
										}
										bool swMarked = false;
										// LeaderBoardScript decides per row whether the row
										// belongs to the player.
										if (m_leaderBoards.AreRowDataFromPlayer (i))
												swMarked = true;
										MenuText gmtext = leaderboardsDataArray [i] [j].GetComponent<MenuText> ();
										switch (j) {
												case 0:
														gmtext.AssignText (leaderBoardEntries [i].rank.ToString ());
														break;
												case 1:
														gmtext.AssignText (leaderBoardEntries [i].gamerTag);
														break;
												case 2:
														// The score uses AssignValue; the other columns are
														// set as plain text.
														gmtext.AssignValue (leaderBoardEntries [i].highScore);
														break;
												case 3:
														gmtext.AssignText (leaderBoardEntries [i].numStars.ToString ());
														break;
										}
										if (swMarked)
												gmtext.SetSelected ();
										else
												gmtext.SetDefault ();
								}
						}
                                ValueEntries.AssignText (currentTableEntries.ToString ());
        
				}

				/// <summary>
				/// Maps the ranking to a view type and the view, environment or level to a map id.
				/// It updates the name label, environment icon and trigger hint, then issues a read
				/// of numRows rows starting at currentTableId.
				/// </summary>
				public void QueryLeaderboardsData(bool swShowWindow)
				{
						LeaderBoardScript.LEADERBOARDS_VIEW_TYPE viewType;
						switch(SelectedRanking)
						{
								case EOptionsRanking.Friends:
										viewType = LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.Friends_View;
										break;
								case EOptionsRanking.MyScores:
										viewType = LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.MyScore_View;
										break;
								case EOptionsRanking.OverallScores:
										viewType = LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.Overall_View;
										break;
								default:
										viewType = LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.Overall_View;
										break;
						}

						LeaderBoardScript.MAP_VIEW_ID mapType;
						switch(SelectedView)
						{
								case EOptionsView.OverallGame:
										mapType = LeaderBoardScript.MAP_VIEW_ID.FULL_GAME;
										ValueEnvMap.AssignText (string.Empty);
										SelectEnvironmentIcon(DataManager.ENVIRONMENT.NONEMAX);
										buttonBarTrigger.gameObject.SetActiveRecursively (false);
                                        break;
								case EOptionsView.Environment:
										ValueEnvMap.AssignText (string.Empty);

										// Unknown environments fall back to the forest board and
										// label.
										switch(SelectedEnvironment)
										{
											case DataManager.ENVIRONMENT.FOREST:
												mapType = LeaderBoardScript.MAP_VIEW_ID.ENV_FOREST;
												ValueEnvMap.AssignLocalizedText ("MENU_ENV_AMBIENTNAME0");
												break;
											case DataManager.ENVIRONMENT.POND:
												mapType = LeaderBoardScript.MAP_VIEW_ID.ENV_PONDS;
												ValueEnvMap.AssignLocalizedText ("MENU_ENV_AMBIENTNAME1");
												break;
											case DataManager.ENVIRONMENT.CAVES:
												mapType = LeaderBoardScript.MAP_VIEW_ID.ENV_CAVES;
												ValueEnvMap.AssignLocalizedText ("MENU_ENV_AMBIENTNAME2");
												break;
											default:
												mapType = LeaderBoardScript.MAP_VIEW_ID.ENV_FOREST;
												ValueEnvMap.AssignLocalizedText ("MENU_ENV_AMBIENTNAME0");
												break;
										}

										SelectEnvironmentIcon(SelectedEnvironment);
										buttonBarTrigger.gameObject.SetActiveRecursively (true);
										buttonBarTrigger.transform.Find ("Text").GetComponent<MenuText>().AssignLocalizedText ("LEADERBOARDS_ENVIRONMENT");
										// SetActiveRecursively(true) turns every child on, so
										// platform visibility is applied again to the bar and to
										// each of its children.
										if (buttonBarTrigger.GetComponent<PlatformDependent> () != null)
											buttonBarTrigger.GetComponent<PlatformDependent> ().ApplyPlatformDependentVisibility ();
										PlatformDependent[] pd = buttonBarTrigger.GetComponentsInChildren<PlatformDependent> ();
										foreach (PlatformDependent p in pd)
											p.ApplyPlatformDependentVisibility ();

										break;
								case EOptionsView.Level:
										mapType = SelectedMap;
										// Level name and id keys use the index plus one, as in
										// Enter.
										string sKeyName = "LEVELNAME" + ((int)SelectedMap + 1).ToString ();
										string sKeyId = "LEVELID" + ((int)SelectedMap + 1).ToString ();
										ValueEnvMap.AssignLocalizedText (sKeyName);
										MenuText levelText = textObjectsView [(int)EOptionsView.Level].GetComponent<MenuText>();
										levelText.AssignLocalizedText (sKeyId);

										SelectEnvironmentIcon(DataManager.ENVIRONMENT.NONEMAX);
										buttonBarTrigger.gameObject.SetActiveRecursively (true);
										buttonBarTrigger.transform.Find ("Text").GetComponent<MenuText>().AssignLocalizedText ("LEADERBOARDS_LEVEL");
										if (buttonBarTrigger.GetComponent<PlatformDependent> () != null)
											buttonBarTrigger.GetComponent<PlatformDependent> ().ApplyPlatformDependentVisibility ();
										PlatformDependent[] pd2 = buttonBarTrigger.GetComponentsInChildren<PlatformDependent> ();
										foreach (PlatformDependent p in pd2)
											p.ApplyPlatformDependentVisibility ();
										break;
								default:
										mapType = LeaderBoardScript.MAP_VIEW_ID.FULL_GAME;
										ValueEnvMap.AssignText (string.Empty);
										SelectEnvironmentIcon(DataManager.ENVIRONMENT.NONEMAX);
										buttonBarTrigger.gameObject.SetActiveRecursively (false);
										break;
						}
						

						// Set only by RecoverUserRank after a MyScores switch; it places the
						// player's row on the page. With 12 rows and 100 entries, rank 50 gives
						// offset 44 and cursor 6, rank 3 gives offset 0 and cursor 2, and rank 98
						// gives offset 89 and cursor 9. It is reset to 0 so the placement happens
						// once.
						if (playerRank > 0) { 
								currentTableEntries = m_leaderBoards.GetNumEntries ();
								int maxTable = (int)(((long)currentTableEntries) - numRows + 1);
								currentTableId = (int)playerRank - 6;
								if (currentTableId <= 0 || currentTableEntries <= numRows) {
										currentTableId = 0;
										idLCursor = (int)playerRank - 1;
								} else if (currentTableId < maxTable) {
										idLCursor = 6;
								} else {
										currentTableId = maxTable;
										idLCursor = (int)(playerRank - currentTableId);
								}

								m_selectedPlayerCursor.position = new Vector3 (m_selectedPlayerCursor.position.x, initialPosSelectedPlayerCursor.y + idLCursor * interlin, m_selectedPlayerCursor.position.z);
								
								playerRank = 0;
						}
		
						if (m_leaderBoards != null)
						{

                                // The dialog opens only on request; the chained read from Execute
                                // passes false because the dialog is already open.
                                if (swShowWindow)
                                {
                                    dManager.GetComponent<SaveDataManager>().OpenMessageDialog(SaveDataManager.ReturnCode.UpdatingLeaderboards);
                                    dManager.GetComponent<SaveDataManager>().lastMessageDialogType = SaveDataManager.ReturnCode.UpdatingLeaderboards;
                                }
								// The read is asynchronous. The flag makes Execute wait for
								// IsReadingLeaderboards to clear before using the result.
								m_leaderBoards.ReadLeaderboard(mapType, viewType, (uint)numRows, currentTableId);
								m_bUpdatingLeaderBoards = true;
						}
				
				}
		
				// Query the name for the player.
				public void QueryPlayerOnly(bool swFirstTime)
				{
						// Requests the single row around the player with the MyScore view. The
						// first time it uses the whole-game board to get the name; later calls use
						// the selected board so RecoverUserRank reads the rank there.
						if (m_leaderBoards != null)
						{
								dManager.GetComponent<SaveDataManager>().OpenMessageDialog(SaveDataManager.ReturnCode.UpdatingLeaderboards);
								dManager.GetComponent<SaveDataManager>().lastMessageDialogType = SaveDataManager.ReturnCode.UpdatingLeaderboards;
								if (swFirstTime)
										m_leaderBoards.ReadLeaderboard (LeaderBoardScript.MAP_VIEW_ID.FULL_GAME, LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.MyScore_View, 1, -1);
								else {
										LeaderBoardScript.MAP_VIEW_ID mapType;
										switch (SelectedView) {
												case EOptionsView.OverallGame:
														mapType = LeaderBoardScript.MAP_VIEW_ID.FULL_GAME;
														break;
												case EOptionsView.Environment:
														switch (SelectedEnvironment) {
														case DataManager.ENVIRONMENT.FOREST:
																mapType = LeaderBoardScript.MAP_VIEW_ID.ENV_FOREST;
																break;
														case DataManager.ENVIRONMENT.POND:
																mapType = LeaderBoardScript.MAP_VIEW_ID.ENV_PONDS;
																break;
														case DataManager.ENVIRONMENT.CAVES:
																mapType = LeaderBoardScript.MAP_VIEW_ID.ENV_CAVES;
																break;
														default:
																mapType = LeaderBoardScript.MAP_VIEW_ID.ENV_FOREST;
																break;
														}
														break;
												case EOptionsView.Level:
														mapType = SelectedMap;
														break;
												default:
														mapType = LeaderBoardScript.MAP_VIEW_ID.FULL_GAME;
														break;
										}
										m_leaderBoards.ReadLeaderboard (mapType, LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.MyScore_View, 1, -1);
								}
								m_bUpdatingLeaderBoards = true;

						}
				}
        
				/// <summary>
				/// Stores the first returned row's gamer tag in playerName; with no rows the name
				/// is left unchanged. It returns the number of rows read.
				/// </summary>
				private uint RecoverUserName()
				{
						LeaderBoardScript.LeaderBoardData[] leaderboardEntries = m_leaderBoards.GetLeaderboardData ();
						uint numEntriesFromBuff = m_leaderBoards.GetNumEntriesReturned ();
        
						if (numEntriesFromBuff > 0)
								playerName = leaderboardEntries [0].gamerTag;
						return numEntriesFromBuff;
				}
        
				/// <summary>
				/// Takes the player's rank from the first returned row; with no rows playerRank
				/// keeps its value, so no placement happens. It always clears swRecoverUserRank so
				/// that Execute moves on to the table read.
				/// </summary>
				private void RecoverUserRank()
				{
						LeaderBoardScript.LeaderBoardData[] leaderboardEntries = m_leaderBoards.GetLeaderboardData ();
						uint numEntriesFromBuff = m_leaderBoards.GetNumEntriesReturned ();
        
						if (numEntriesFromBuff > 0)
								playerRank = leaderboardEntries [0].rank;
						swRecoverUserRank = false;
				}
    
				/// <summary>
				/// Hides every environment icon, then shows the one matching env. NONEMAX leaves
				/// all icons hidden.
				/// </summary>
				void SelectEnvironmentIcon(DataManager.ENVIRONMENT env)
				{
						envIcons.gameObject.SetActiveRecursively(false);
						switch(env)
						{
						case DataManager.ENVIRONMENT.NONEMAX: break;
						case DataManager.ENVIRONMENT.FOREST:
								envIcons.transform.Find("Forest").gameObject.SetActiveRecursively(true);break;
						case DataManager.ENVIRONMENT.POND:
								envIcons.transform.Find("Pond").gameObject.SetActiveRecursively(true);break;
						case DataManager.ENVIRONMENT.CAVES:
								envIcons.transform.Find("Caves").gameObject.SetActiveRecursively(true);break;
						}
				}

				/// <summary>
				/// Asks DataManager for the next level index and recurses past 24, 49 and 74. Below
				/// 5 it jumps to 5, returning it when IsMapAvailable accepts the derived index and
				/// otherwise continuing the search from 5.
				/// </summary>
				private int GetNextLevelLeaderboardAvailiable(int idCurrentLevel)
				{
						int auxNextLevel = dManager.GetNextLevelIndex(idCurrentLevel, false);

						// The world boss levels is not used in the menus.
						if (auxNextLevel == 24 || auxNextLevel == 49 || auxNextLevel == 74)
								return GetNextLevelLeaderboardAvailiable (auxNextLevel);

						if (auxNextLevel < 5) {
								auxNextLevel = 5;
								if (dManager.IsMapAvailable (auxNextLevel + auxNextLevel + 14, false)) {
										return auxNextLevel;
								} else {
										return GetNextLevelLeaderboardAvailiable (auxNextLevel);
								}
						} else {
								return auxNextLevel;
						}
				}
		
				/// <summary>
				/// Asks DataManager for the previous level index and recurses past 24, 49 and 74.
				/// Below 5 it wraps to 73, returning it when IsMapAvailable(87) is true and
				/// otherwise continuing the search back from 73.
				/// </summary>
				private int GetPrevLevelLeaderboardAvailiable(int idCurrentLevel)
				{
						int auxPrevLevel = dManager.GetPrevLevelIndex(idCurrentLevel, false);

						// The world boss levels is not used in the menus.
						if (auxPrevLevel == 24 || auxPrevLevel == 49 || auxPrevLevel == 74)
								return GetPrevLevelLeaderboardAvailiable (auxPrevLevel);

						if (auxPrevLevel < 5) {
								auxPrevLevel = 73;
								if (dManager.IsMapAvailable (auxPrevLevel + 14, false)) {
										return auxPrevLevel;
								} else {
										return GetPrevLevelLeaderboardAvailiable (auxPrevLevel);
								}
						} else {
								return auxPrevLevel;
						}
				}
		}
}
