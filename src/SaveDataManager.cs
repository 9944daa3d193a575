/*
 * Saves and loads the game's progress and settings as one hex-text record passed to native Steam
 * savegame functions, and shows localized message windows for result codes. A save runs from
 * SaveGameData, which picks a saving mode, into the SaveData coroutine: PrepareDataToSave builds
 * and encrypts the record, and DoAutoSave writes it. A load runs the mirror path through LoadData,
 * DoAutoLoad and ParseLoadedData, which decrypts the record, checks its header and writes each
 * value back into DataManager. The Write overloads and To* helpers fix the field format, so the
 * write order in PrepareDataToSave and the read order in ParseLoadedData must stay in step.
 * Results pass through the shared _returnCode field and end in OpenMessageDialog, which picks text
 * and buttons and drives the WindowManager.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System;
using System.Runtime.InteropServices;
using System.Text;

[AddComponentMenu("- Kestrel -/System/SaveDataManager ( Gestor generico de carga y descarga de datos ) ")]
public class SaveDataManager : MonoBehaviour
{
	/// <summary>
	/// Result and message-window codes shared by the save/load calls and by ShowMessageDialog;
	/// ReturnCode_COUNTER is last and stands for "no window" in lastMessageDialogType and the other
	/// last-window fields.
	/// </summary>
	public enum ReturnCode
	{
		Success,
		NoSpace,
		Pending,
		NoData,
		BindError,
		AccessDenied,
		InvalidName,
		InvalidUserBuffer,
		NotEnoughMemory,
		Corrupted,
		Other,
		Invalid,
		DeviceNotSelected,
		Enumerating,
		Ready,
		ExitConfirmation,
		SignInChange,
		GameSuccessfullUnlocked,
		YouHaveNoSignedIn,
		YouHaveNoSignedInLeaderboards,
		StorageRemoval,
		NoStorageSelected,
		NoDataWillBeSaved,
		NotEnoughSpaceInSelectedStorage,
		ReloadingCorruptedFile,
		YouNeedSignInXboxLIVE,
		ConnectionToXboxLIVEHasBeenLost,
        DownloadableContent1Corrupted,
        DownloadableContent2Corrupted,
		YouAreYetNotRankedOnThisLeaderboard,
		UpdatingLeaderboards,
		RestrictedAccessAgeRating,
		CreateCampaign,
		ExitGameConfirmation,
		ExitLevelConfirmation,
		RestartLevelConfirmation,
		RestartLevelConfirmation2,
		BackFromGameStatistics,
		ReturnCode_COUNTER,
	}

	/// <summary>
	/// Result of the latest DoAutoLoad or DoAutoSave, read back through GetResult; ParseLoadedData
	/// may later overwrite it with Corrupted or NoData.
	/// </summary>
	private ReturnCode _returnCode;

	/// <summary>
	/// Cleared when a save finishes; bLoadX360Data below is set by LoadGameData and cleared when
	/// the load ends or parsing starts.
	/// </summary>
	private bool bSaveX360Data;
	private bool bLoadX360Data;

	/// <summary>
	/// Bundles a window type, the loading flag and the three callbacks so a dialog can be held on
	/// messageDialogStack.
	/// </summary>
	private class MessageDialogST
	{
		public SaveDataManager.ReturnCode windowType;
		public bool isLoadingData;
		public WindowManager.OnAcceptCB onOkCallback;
		public WindowManager.OnCancelCB onCancelCallback;
		public WindowManager.OnUpdateCB onUpdateCallback;

		/// <summary>
		/// Default entry: Success with no callbacks; isLoadingData keeps its default of false.
		/// </summary>
		public MessageDialogST() 
		{
			windowType = ReturnCode.Success;
			onOkCallback = null;
			onCancelCallback = null;
			onUpdateCallback = null;
		}
			
		public MessageDialogST(ReturnCode _windowType, bool _isLoadingData, 
		                        WindowManager.OnAcceptCB onOkCallback, 
		                        WindowManager.OnCancelCB onCancelCallback,
		                        WindowManager.OnUpdateCB onUpdateCallback)
		{
			windowType = _windowType;
			isLoadingData = _isLoadingData;

			this.onOkCallback = onOkCallback;
			this.onCancelCallback = onCancelCallback;
			this.onUpdateCallback = onUpdateCallback;
		}
	}

	// Save-GameData enumeration type.
	public enum SavingMode
	{
		SM_SAVEGAME_DATA = 0,
		SM_PLAYER_PREFS = 1
	}
		
	/////////////////////////////
	public class SaveParams	// Applied to SaveData
	{
		public string	saveDirName;		// [in]  Name for the save data directory.
		public string	iconFilename;		// [in]  Icon name to be displayed when selecting save data.
		public string	titleName;			// [in]  Name to be displayed when selecting save data.
		public string	subtitleName;		// [in]  Sub-name to be displayed when selecting save data.
		public string	detail;				// [in]  Detailed information to be displayed when selecting save data.
	};

	/// <summary>
	/// SetSaveParams replaces this with a fresh object on every call, so a reference taken earlier
	/// does not see later values.
	/// </summary>
	private SaveParams saveParams = new SaveParams();

	/// <summary>
	/// DoAutoLoad treats a positive return as a successful read into the buffer.
	/// </summary>
	[DllImport("ASimplePlugin")] public static extern int SteamReadSavegame(StringBuilder pvData, int cubDataToRead);
	/// <summary>
	/// DoAutoSave treats true as success and false as NoSpace.
	/// </summary>
	[DllImport("ASimplePlugin")] public static extern bool SteamWriteSavegame(string pvData, int cubDataToRead);

	private string saveResult = "";		// Resultado del salvado.
	private string loadResult = "";		// Resultado de la carga.
	private string savedData = "";		// Datos Salvados.
	/// <summary>
	/// Holds the encrypted text after DoAutoLoad and, once ParseLoadedData has run, the decrypted
	/// text it parsed.
	/// </summary>
	private string loadedData = "";		// Datos Cargados

	// Parámetros para la carga FULL.
	private SaveParams loadSaveParams = new SaveParams();

	// Tamaño de salvado total (Incluido imagenes) para la versión de control completo.
	private ulong sizeOfSave = 1024UL * 128UL;	// 128KB

	/// <summary>
	/// Sentinel for "no user"; userIndex starts at this value and GetCurrentUserIndex returns
	/// whatever userIndex holds.
	/// </summary>
	const uint invalidUserIndex = 999U;

	private uint userIndex = invalidUserIndex;	// 999U;

	/// <summary>
	/// Set by EvaluateSavingMode to match savingMode.
	/// </summary>
	string savingModeTargetFileName = "save.file";		// "player.prefs"  "save.file"
	/// <summary>
	/// Ends every field the Write overloads emit and splits the record on load; hex digits and
	/// "True"/"False" never contain it, so fields cannot collide with it.
	/// </summary>
	private char separatorChar = '_';

	private DataManager dataMgr;
	private WindowManager windowManager;

	/// <summary>
	/// Written as the first body field and compared exactly on load; any other version, older or
	/// newer, is rejected as Corrupted, so a change to the field layout should come with a new
	/// number here.
	/// </summary>
	private uint file_Version = 19U;
	/// <summary>
	/// Set by EvaluateSavingMode before every save or load, written into the record and compared by
	/// ParseLoadedData to decide whether the progress fields apply.
	/// </summary>
	private SavingMode savingMode;
	public bool isCurrentUserSignedIn = false;
	public bool isCurrentUserSignedInValid = false;

	/// <summary>
	/// Writer for the record being built; PrepareDataToSave and PreparePlayerPrefsDataToSave each
	/// create a new one, and the Write overloads append to it.
	/// </summary>
	private StringWriter strWrt;

	private Pad pad;
    private RichPresence presence;

	/// <summary>
	/// Created in Start; PushDialog or PopDialog before Start runs would hit a null stack.
	/// </summary>
	private Stack messageDialogStack;

	/// <summary>
	/// Track whether the window opened last was one of the high-priority types picked in
	/// ShowMessageDialog, and which type it was.
	/// </summary>
	private bool bLastOpenedWindowIsAHighPriority = false;
	private ReturnCode LastOpenedWindowIsAHighPriorityType = ReturnCode.ReturnCode_COUNTER;
	/// <summary>
	/// Type of the latest window ShowMessageDialog handled; reset to ReturnCode_COUNTER when no
	/// window is enabled, and prevMessageDialogType keeps the one before it.
	/// </summary>
	public ReturnCode lastMessageDialogType = ReturnCode.ReturnCode_COUNTER;
	public ReturnCode prevMessageDialogType = ReturnCode.ReturnCode_COUNTER;

	/// <summary>
	/// Set once a DLC-corruption window is acknowledged; from then on ShowMessageDialog drops both
	/// DLC-corruption codes.
	/// </summary>
	public bool bHasDLCCorruptedMessageWasShowed = false;

	private bool continueGameWithoutSaving = false;

	/////////////////////////////////////////////
	void Awake ()
	{
        Debug.Log("SaveDataManager.Awake\n");
		// Needs a DataManager on the same GameObject; GetComponent returns null otherwise and this
		// line throws.
		pad = GetComponent<DataManager>().GetPad();
		windowManager = GetComponent<WindowManager>();
		// Builds a full record once through PrepareDataToSave to measure it; dataMgr is not set
		// yet, so PrepareDataToSave looks it up itself.
		sizeOfSave = ComputeSizeOfSaveData();
        Debug.Log("sizeOfSaveData:" + sizeOfSave + "\n");

        // The fixed 262144 bytes (256 KB) replaces the computed size, which is only logged above.
        sizeOfSave = 262144;

        presence = GetComponent<RichPresence>();
		
		loadSaveParams.saveDirName = "THEGAMEDIR";
        // The second assignment wins, so the directory is the platform's persistent data path.
        loadSaveParams.saveDirName = Application.persistentDataPath;

        loadSaveParams.iconFilename = "../ICON0.PNG";
		
		loadSaveParams.titleName = "AlienSpidy";
		loadSaveParams.subtitleName = "YOU";
		loadSaveParams.detail = string.Empty;

		// Init copies these values into saveParams through SetSaveParams and SetLoadParams.
		Init( loadSaveParams );
	}
	
	/////////////////
	public void Start()
	{
        Debug.Log("SaveDataManager.Start \n");

        dataMgr = GetComponent<DataManager>();

        // Replaces the WindowManager found in Awake with the one DataManager hands out, which is
        // the one dialogs use from here on.
        windowManager = dataMgr.GetWindowManager();

        messageDialogStack = new Stack();
    }

	public uint GetCurrentUserIndex()
	{
		return userIndex;
	}

	public void OnTitleScreen()
	{
	}

	public void Update()
	{
	}

	// Inicializar Sistema de Save-Data
	public void Init(SaveParams saveParams)
	{
		Init();
		SetSaveParams(saveParams);
		SetLoadParams(saveParams);
	}

	/// <summary>
	/// Full and the three DLC states save the complete record; every other state falls back to
	/// player-prefs mode, and the file name follows the mode.
	/// </summary>
	public SavingMode EvaluateSavingMode()
	{
		// Defaults to the complete record so only the states below switch it.
		savingMode = SavingMode.SM_SAVEGAME_DATA;

		if( dataMgr.gameState != DataManager.GameState.Full &&
		    dataMgr.gameState != DataManager.GameState.Dlc1 &&
		    dataMgr.gameState != DataManager.GameState.Dlc2 &&
		    dataMgr.gameState != DataManager.GameState.DlcAll )
		{
			savingMode = SavingMode.SM_PLAYER_PREFS;
		}

		savingModeTargetFileName = "save.file";
		if( savingMode == SavingMode.SM_PLAYER_PREFS)
		{
			savingModeTargetFileName = "player.prefs";
		}
		
		AddLog("EvaluateSavingMode:savingMode:'" + savingMode.ToString() +"'\n");

		return savingMode;
	}
	
	// Salvar los Datos de Juego en un DataFile
	public void SaveGameData( bool bWaitUntilSavingEnds )
	{
		// If Game isn't full version don't save game data.
		if( dataMgr.gameState == DataManager.GameState.Undefined )
		{
			return;
		}

		if( dataMgr.gameState == DataManager.GameState.Trial )
		{
			return;
		}

		EvaluateSavingMode();

        // The save runs as a coroutine, so this returns before the data is written.
        StartCoroutine(SaveData() );
	}

	// Cargar los datos del Juego de un Gamedata.
	public void LoadGameData() 
	{
		// If Game isn't full version don't load game data.
		if( dataMgr.gameState == DataManager.GameState.Undefined )
		{
			return;
		}

		// If Game isn't full version don't save game data.
		if( dataMgr.gameState == DataManager.GameState.Trial )
		{
			return;
		}
		
		EvaluateSavingMode();

		// Raised here and lowered in LoadData or ParseLoadedData once the load ends.
		bLoadX360Data = true;
        StartCoroutine(LoadData());
	}

	public bool IsLoadingData() 
	{
		return false;
	}

	public bool IsSavingData() 
	{
		return !HasCompleted();
	}

	public bool IsReadyForLoadingData()
	{
		return true;
	}

    /// <summary>
    /// Measures a full encrypted record in bytes, counting two per char as .NET strings are UTF-16:
    /// a 1000-char record gives 2000. savedData is emptied afterwards so the measurement is not
    /// taken for real save data.
    /// </summary>
    ulong ComputeSizeOfSaveData()
    {
        PrepareDataToSave();

        ulong valor = (ulong)savedData.Length * 2UL;
        savedData = string.Empty;

        return valor;
    }

    /// <summary>
    /// Waits until no operation is pending, builds the record, writes it, waits again, then reports
    /// the result through a message window.
    /// </summary>
    IEnumerator SaveData()
    {
        saveResult = "";

        // HasCompleted returns true at once, so this loop and the one below pass without yielding.
        while (!HasCompleted())
        {
            // Another "yield return" required for appropriate behavior
            yield return 0;
        }

        AddLog("\nSaving game data...");

        PrepareDataToSave();
        // Quitting is blocked only between this call and AllowQuit(true) below.
        AllowQuit(false);
        // savedData already holds the encrypted text, so that is what is written and logged.
        DoAutoSave("APPDATA.DAT", savedData);

        while (!HasCompleted())
        {
            // Another "yield return" required for appropriate behavior
            yield return 0;

        }

        // DoAutoSave left its outcome in _returnCode.
        ReturnCode retCode = GetResult();

        AllowQuit(true);

        saveResult = retCode.ToString() ;
        bSaveX360Data = false;

        AddLog("\nsave result = " + saveResult + "\n Saved data='" + savedData + "'");

        // Success opens no window, because ShowMessageDialog returns at once for it.
        OpenMessageDialog(retCode, false);

    }

    /// <summary>
    /// Clears the buffers, reads through DoAutoLoad, parses on success and reports the read result.
    /// </summary>
    IEnumerator LoadData()
    {
        loadResult = "";
        // Cleared so a failed read leaves loadedData empty: DoAutoLoad only assigns it on success.
        loadedData = "";

        while (!HasCompleted())
        {
            // Another "yield return" required for appropriate behavior
            yield return 0;
        }

        AddLog("\nLoading game data...");

        AllowQuit(false);
        DoAutoLoad("APPDATA.DAT");

        while (!HasCompleted())
        {
            // Another "yield return" required for appropriate behavior
            yield return 0;
        }

        ReturnCode retCode = GetResult();
        AddLog("\nReturn code:" + retCode.ToString());

        loadResult = retCode.ToString();
        AllowQuit(true);

        // GetData returns loadedData, so this keeps the text DoAutoLoad stored.
        loadedData = GetData();

        bLoadX360Data = false;

        // Parsing is attempted only on a successful read; a malformed record makes the Convert
        // calls throw FormatException or OverflowException, or the index run past the end of
        // values, and any such exception is reported as Corrupted.
        if ( retCode == ReturnCode.Success )
        {
            try
            {
                ParseLoadedData();
            }
            catch (System.Exception)
            {
                _returnCode = ReturnCode.Corrupted;
                OpenMessageDialog(ReturnCode.Corrupted);
            }
        }

        // After a successful parse this logs the decrypted text, since ParseLoadedData stores it
        // back into loadedData.
        AddLog("\nLoad result = " + loadResult + "\n Loaded data='" + loadedData + "'");

        // retCode was captured before parsing, so a parse failure does not change it; a successful
        // read opens no window here.
        OpenMessageDialog(retCode, true);
    }

	/// <summary>
	/// Synchronous form of SaveData: when HasCompleted is false it returns 0 at once and abandons
	/// the save, and it always returns 0.
	/// </summary>
	int SaveData_MAC() 
	{
		AddLog("\nSaving game data...");

		saveResult = "";

		while( !HasCompleted() )
		{
			return 0;
		}

		PrepareDataToSave();

		DoAutoSave("APPDATA.DAT",savedData);

		while( !HasCompleted() )
		{
			return 0;

		}

		ReturnCode retCode = GetResult();
		AddLog("\nReturn code:" + retCode.ToString());

		// On failure savedData is emptied, so the failed record is not kept.
		if( retCode == ReturnCode.Success )
		{
			saveResult = "Sucessful";
		}
		else
		{
			saveResult = "Error";
			saveResult = retCode.ToString();
			savedData = "";
		}

		bSaveX360Data = false;
		AddLog(saveResult);

		return 0;
	}

	/// <summary>
	/// Synchronous form of LoadData: like SaveData_MAC it returns 0 at once when an operation is
	/// pending, and it opens no window for the read result itself.
	/// </summary>
	int LoadData_MAC()
	{
		AddLog("\nLoading game data...");

		loadResult = "";
		loadedData = "";

		while( !HasCompleted() )
		{
			return 0;
		}

		DoAutoLoad("APPDATA.DAT");

		while( !HasCompleted() )
		{
			return 0;

		}

		ReturnCode retCode = GetResult();
		AddLog("\nReturn code:" + retCode.ToString());

		if( retCode == ReturnCode.Success )
		{
			loadedData = GetData();
			loadResult = "Sucessful";
			try
			{
				ParseLoadedData();
			}
			catch (System.Exception)
			{
				_returnCode = ReturnCode.Corrupted;
				OpenMessageDialog(ReturnCode.Corrupted);
			}
		}
		else
		{
			// The text is still fetched on failure so it appears in the log below.
			loadedData = GetData();
			loadResult = "Error";
			loadResult = retCode.ToString();
		}

		bLoadX360Data = false;
		AddLog("\nLoad result = " + loadResult + " Loaded data='" + loadedData + "'");

		return 0;
	}

	//////////
	private string AddZeros(string val, int numberMaxSize)
	{
		// Left-pads val with '0' to numberMaxSize chars: ("13", 8) gives "00000013". A longer val
		// comes back unchanged, never cut.
		string retValue = string.Empty;
		int currLength = val.Length;
		int maxLength = numberMaxSize;
		
		for( int i = 0; i < (maxLength - currLength); i++)
		{
			retValue += "0";
		}
		
		retValue += val;
		return retValue;
	}

	// STRING CONVERSIONS ////////////////
	private void Write(uint val)
	{  strWrt.Write( AddZeros( System.Convert.ToString((long)val,16), 8) );
	   // Writes the value as 8 lowercase hex digits plus the separator: 19 gives "00000013_". The
	   // cast picks the Int64 overload so values above int.MaxValue stay positive.
	   strWrt.Write( separatorChar );
	}

	//////////
	private void Write(int val)
	{  strWrt.Write( AddZeros( System.Convert.ToString(val,16), 8) );
	   // Negative values come out in two's complement: -1 gives "ffffffff_"; ToInt32 reads that
	   // back as -1, while ToUInt32 reads it as 4294967295.
	   strWrt.Write( separatorChar );
	}

	//////////
	private void Write(long val)
	{  strWrt.Write( AddZeros( System.Convert.ToString(val,16), 16) );
	   // 16 hex digits, so -1 gives sixteen 'f's.
	   strWrt.Write( separatorChar );
	}
	
	//////////
	private void Write(bool val)
	{  strWrt.Write( val );
	   // Writes "True" or "False", the forms ToBoolean reads back.
	   strWrt.Write( separatorChar );
	}
	
	//////////
	private ushort ToUInt16 (string val)
	{   ushort numValue;
		// Convert throws OverflowException above ffff and FormatException on non-hex text;
		// ParseLoadedData relies on LoadData to catch these.
		numValue = System.Convert.ToUInt16(val, 16);
		return numValue;
	}

	private uint ToUInt32 (string val)
	{   uint numValue;
		numValue = System.Convert.ToUInt32(val, 16);
		return numValue;
	}

	private int ToInt32 (string val)
	{   int numValue;
		// An 8-digit value with the top bit set comes back negative, matching Write(int).
		numValue = System.Convert.ToInt32(val, 16);
		return numValue;
	}

	private long ToInt64 (string val)
	{   long numValue;
		numValue = System.Convert.ToInt64(val, 16);
		return numValue;
	}

	private bool ToBoolean (string val)
	{   bool swValue;
		// Convert.ToBoolean accepts "True" or "False" in any case and throws FormatException for
		// anything else.
		swValue = System.Convert.ToBoolean(val);
		return swValue;
	}
	
	public void AddLog(string data)
	{	Debug.Log (data);

		if( guiText != null)
		{	
			guiText.text += data;
			
			string[] lines = guiText.text.Split('\n');
			int length = lines.Length;
			int maxLength = 40;
			if( length > maxLength)
			{
				guiText.text = "";
				for(int i = length - maxLength; i < length; i++)
				{
					guiText.text += ("\n" + lines[i]);
				}
			}
		}
	}

	public void SetLog(string data)
	{	Debug.Log (data);

		// Replaces the on-screen text instead of appending to it.
		if( guiText != null)
		{	guiText.text = data;
		}
	}	
	
	/// <summary>
	/// Builds the complete savegame record into savedData: a display subtitle and detail, the hex
	/// field body, then a count and size header, then Blowfish CBC encryption.
	/// </summary>
	private void PrepareDataToSave()
	{ 

		// Looked up here because Awake calls this through ComputeSizeOfSaveData before Start
		// assigns dataMgr.
		if( dataMgr == null )
		{	dataMgr = GetComponent<DataManager>();
		}
		
		if( dataMgr != null )
		{	// Set the loading/saving text.

			loadSaveParams.subtitleName = "";
			
			// NONEMAX has no name of its own, so the forest name is shown.
			if( dataMgr.GetCurrentEnv()==DataManager.ENVIRONMENT.NONEMAX )
			{
				loadSaveParams.subtitleName =  Language.Get("MENU_ENV_AMBIENTNAME" + (int)(DataManager.ENVIRONMENT.FOREST)) ;
			}
			else
			{
				loadSaveParams.subtitleName = Language.Get("MENU_ENV_AMBIENTNAME" + (int)(dataMgr.GetCurrentEnv()) ); 
			}
			                            
			// The level name is added only when a MapInfoData is in the scene; the key uses the
			// raw level index plus one.
			MapInfoData info = FindObjectOfType(typeof(MapInfoData)) as MapInfoData;
			if (info != null)
			{
				loadSaveParams.subtitleName += ( ": " + Language.Get("LEVELNAME" + ( dataMgr.GetCurrentRawLevel() +1) ) );
			}

			// With no high score the detail keeps whatever an earlier save set, because
			// loadSaveParams is reused between saves.
			if (dataMgr.GetInGameHighScore() > 0)
			{
				loadSaveParams.detail = "  " + Language.Get("LEADERBOARDS_SCORE") + ": " + dataMgr.GetInGameHighScore() + " ";
				loadSaveParams.detail += "  " + Language.Get("LEADERBOARDS_STARS") + ": " + dataMgr.GetInGameStarsNumber()+"\n";
			}

			SetSaveParams( loadSaveParams );

			AddLog("\n subtitleName:" + loadSaveParams.subtitleName);

			savedData = "";
            strWrt = new StringWriter();	// New StringBuilder

			DataManager.VariableDataClass vData = dataMgr.variableData;

			/////////////////////////////
			// HEADER  Save in hexa text.       
			Write( file_Version );		// File version.

			// The saving mode comes right after the version; ParseLoadedData compares it to decide
			// whether the progress fields below apply.
			Write( (int) savingMode );	// Grabar el tipo de savegame

			// Scaled by 100 and truncated: 0.755 gives 75, and loading divides by 100 to give
			// 0.75.
			Write( (int)(dataMgr.variableData.GetConfigBrightness() * 100.0f) );	
			Write( (int)(dataMgr.variableData.GetConfigMusicVol() * 100.0f) );
			Write( (int)(dataMgr.variableData.GetConfigSFXVol() * 100.0f) );
			
			// These four flags and the next two fields complete the settings block, which both
			// save modes and both parsers read in this order.
			Write( dataMgr.variableData.GetConfigVibration() );	
			Write( dataMgr.variableData.GetConfigAntialiasing() );	
			Write( dataMgr.variableData.GetConfigVSync() );	
			Write( dataMgr.variableData.GetConfigFullScreen() );
			
			Write( dataMgr.variableData.GetConfigResolution() );	
		
			Write( dataMgr.GetPad().bIsUsingCheats );

			// Progress fields start here; ParseLoadedData skips everything from this point when
			// the stored saving mode differs.
			Write( dataMgr.GetAccumulatedGameScore() );
			Write( dataMgr.GetCollectedItemsToAccumulatedCollectedItems() );
			Write( dataMgr.GetGlobalAccumulatedRespawns() );

			// Five entries, indices 1 to 5.
			for(int l=1;l<5+1;l++)
			{
				Write( dataMgr.GetGlobalAccumulatedLevelStars(l) );
			}

			Write( vData.GetCampHighScore() );
			Write( vData.GetCampStarsNumber() );
			Write( vData.GetCampAverageStars() );	
			Write( vData.GetCampStarsToUnlock() );	
			Write( vData.GetCampPlayedLevels() );			

			DataManager.ENVIRONMENT env = DataManager.ENVIRONMENT.FOREST;

			// Each environment writes five fields in the same order ParseLoadedData reads them.
			env = DataManager.ENVIRONMENT.FOREST;
			Write( vData.GetHighScore(env) );	
			Write( vData.GetStarsNumber(env) );	
			Write( vData.GetAverageStars(env) );	
			Write( vData.IsEnvUnlocked(env) );	
			Write( vData.GetPlayedLevels(env) );	
				
			env = DataManager.ENVIRONMENT.POND;
			Write( vData.GetHighScore(env) );	
			Write( vData.GetStarsNumber(env) );	
			Write( vData.GetAverageStars(env) );	
			Write( vData.IsEnvUnlocked(env) );	
			Write( vData.GetPlayedLevels(env) );

			env = DataManager.ENVIRONMENT.CAVES;
			Write( vData.GetHighScore(env) );	
			Write( vData.GetStarsNumber(env) );	
			Write( vData.GetAverageStars(env) );	
			Write( vData.IsEnvUnlocked(env) );	
			Write( vData.GetPlayedLevels(env) );
			
			// Three fields per level, then two more per level in the next loop, so the body grows
			// by 5 × MAX_LEVELS fields.
			for(int rl=0;rl<DataManager.MAX_LEVELS;rl++)
			{
				Write( vData.GetHighScore(rl) );
				Write( vData.GetStarsNumber(rl) );
				Write( vData.GetIsAllHighValueItemsCollected(rl)  );
			}

			for(int rl=0;rl<DataManager.MAX_LEVELS;rl++)
			{
				Write( dataMgr.GetGlobalHighScore(rl) );
				Write( dataMgr.GetGlobalLevelTimesPlayed(rl));
			}
			
			// Last body field; ParseLoadedData stops before it and sets the flag itself.
			Write( vData. GetDataInitializedSw() );	

			strWrt.Close();

			string strVal = strWrt.ToString();
			// Total size: num elements (4) + '_' + size (8) + '_' + data
			int totalSize = strVal.Length + 5 + 9;
			
			// Every field ends with the separator, so Split yields one empty token after the last
			// field and tokens.Length is fields + 1; adding the count and size tokens gives the
			// number of tokens the final string will split into.
			string[] tokens = strVal.Split(separatorChar);

			int num = tokens.Length;
			num += 2;	// 2 Elements mas: "num" y tamaño
			
            savedData = "";
			// Add correct numElements to the string
			savedData += AddZeros(System.Convert.ToString(num, 16), 4);
			savedData += separatorChar;

			// Add correct size text.
			savedData += AddZeros(System.Convert.ToString(totalSize, 16), 8);
			savedData += separatorChar;
			
			savedData += strVal;

			// ParseLoadedData builds its cipher from a constant of its own; both constants must
			// match or a saved record cannot be read back.
			const string key 
			= "<SAVE_ENCRYPTION_KEY>";

			BlowFishCS.BlowFish bf = new BlowFishCS.BlowFish(key);
			string encrypted = bf.Encrypt_CBC(savedData);
			// The stored record is the ciphertext, so DoAutoSave writes it and
			// ComputeSizeOfSaveData measures it.
			savedData = encrypted;
		}
		else
		{	AddLog( "\nError Loading Data. DataManager pointer not initialized.");
		}
		

	}

	// Preparar/Cargar el playerPrefsData y establecer los datos en las variables.
	// playerData No guarda nada del estado del juego. 
	// 
	void PreparePlayerPrefsDataToSave() 
	{ 

		// Same lazy lookup as PrepareDataToSave, for calls before Start.
		if( dataMgr == null )
		{	dataMgr = GetComponent<DataManager>();
		}
		
		if( dataMgr != null )
		{	
			savedData = "";
			strWrt = new StringWriter();	// New StringBuilder
			DataManager.VariableDataClass vData = dataMgr.variableData;

			/////////////////////////////
			// HEADER  Save in hexa text.       
			Write( file_Version );	

			// These lines only log the values written below.
			Debug.Log ("PreparePlayerPrefsDataToSave \n");
			Debug.Log ("GetConfigBrightness " + (int)(dataMgr.variableData.GetConfigBrightness() * 100.0f) +"\n");
			Debug.Log ("GetConfigMusicVol " + (int)(dataMgr.variableData.GetConfigMusicVol() * 100.0f) +"\n");
			Debug.Log ("GetConfigSFXVol " + (int)(dataMgr.variableData.GetConfigSFXVol() * 100.0f) +"\n");
			
			Debug.Log ("GetConfigVibration " + dataMgr.variableData.GetConfigVibration() +"\n");	
			Debug.Log ("GetConfigAntialiasing " + dataMgr.variableData.GetConfigAntialiasing() +"\n");	
			Debug.Log ("GetConfigVSync " + dataMgr.variableData.GetConfigVSync() +"\n");	
			Debug.Log ("GetConfigFullScreen " + dataMgr.variableData.GetConfigFullScreen() +"\n");
			
			Debug.Log ("GetConfigResolution " + dataMgr.variableData.GetConfigResolution() +"\n");	
			
			Debug.Log ("bIsUsingCheats " + dataMgr.GetPad().bIsUsingCheats +"\n");

			// Same scaling and order as the settings block of PrepareDataToSave, minus the saving
			// mode field.
			Write( (int)(dataMgr.variableData.GetConfigBrightness() * 100.0f) );	
			Write( (int)(dataMgr.variableData.GetConfigMusicVol() * 100.0f) );
			Write( (int)(dataMgr.variableData.GetConfigSFXVol() * 100.0f) );
			
			Write( dataMgr.variableData.GetConfigVibration() );	
			Write( dataMgr.variableData.GetConfigAntialiasing() );	
			Write( dataMgr.variableData.GetConfigVSync() );	
			Write( dataMgr.variableData.GetConfigFullScreen() );
			
			Write( dataMgr.variableData.GetConfigResolution() );	
			
			Write( dataMgr.GetPad().bIsUsingCheats );
				
			strWrt.Close();
			// Unlike PrepareDataToSave there is no count or size header and no encryption;
			// ParsePlayerPrefsLoadedData expects the version first and then these fields.
			savedData = strWrt.ToString();
		}
		else
		{	AddLog( "\nError Loading Data. DataManager pointer not initialized.");
		}
	}

	// Parsear los datos ya cargados y establecerlos en el DataManager.
	private void ParseLoadedData()
	{
		AddLog("\n ParseLoadedData()");

		if( dataMgr == null )
		{	dataMgr = GetComponent<DataManager>();
		}
		
		if( dataMgr != null )
		{

			bLoadX360Data = false;
			// An empty read sets NoData only when no earlier error is recorded, so an existing
			// failure code is kept.
			if( loadedData.Length == 0 )
			{
				if( _returnCode == ReturnCode.Success )
					_returnCode = ReturnCode.NoData;

				AddLog("\n Warning: loadedData.length == 0");
				return;
			}

			////////////////////////
			// DECRYPTING lOADED DATA.
			const string key
			= "<SAVE_ENCRYPTION_KEY>";
			
			// Decrypts with the same constant key PrepareDataToSave used; the plaintext replaces
			// loadedData before splitting.
			BlowFishCS.BlowFish bf = new BlowFishCS.BlowFish(key);
			string decrypted = bf.Decrypt_CBC(loadedData);
			
			loadedData = decrypted;

			DataManager.VariableDataClass vData = dataMgr.variableData;

			// Token order follows PrepareDataToSave: [0] count, [1] size, [2] version, [3] saving
			// mode, then the settings and progress fields.
			string[] values = loadedData.Split(separatorChar);
			int count = 0;

			uint tmp_int=0;
			bool tmp_bool;

			// Header
			uint fileNumElements = ToUInt32( values[count++] );
			// The count includes the empty token after the final separator, as computed in
			// PrepareDataToSave.
			if( fileNumElements != values.Length )
			{	string error;
				error = "\nWarning : reading a corrupted data file. \nInvalid num elements ( file num elements:" + values.Length + "/ num elements in data:" + fileNumElements + ")";
				AddLog(error);

				_returnCode = ReturnCode.Corrupted;

				OpenMessageDialog(ReturnCode.Corrupted);

				return;
			}

			uint dataSizeInBytes = ToUInt32( values[count++] );
			// Compared with the decrypted text's length, which the writer's totalSize recorded.
			if( dataSizeInBytes != loadedData.Length )
			{	string error;
				error = "\nWarning : reading a corrupted data file. \nInvalid file size ( file size:" + loadedData.Length + "/ File size in data:" + dataSizeInBytes + ")";
				AddLog(error);

				_returnCode = ReturnCode.Corrupted;

				OpenMessageDialog (ReturnCode.Corrupted);
				return;
			}

			// Exact match required; any record written under another file_Version is treated as
			// corrupted.
			uint versionOfFile = ToUInt32( values[count++] );		// File version.
			// Si es una version más vieja del fichero entonces abortamos la carga.
			
			if( versionOfFile != file_Version )
			{	string error;
				error = "\nWarning : reading an oldest data file version ( Ver." + versionOfFile + ") :" + "Current Ver." + file_Version;
				AddLog(error);

				_returnCode = ReturnCode.Corrupted;

				OpenMessageDialog (ReturnCode.Corrupted);
				return;
			}

			//
			tmp_int = 0;

			// SaveType
			tmp_int = ToUInt32( values[count] ); count++;
			// Kept for the mode check after the settings are applied.
			uint saveType = tmp_int;

			// Configuration
			tmp_int = ToUInt32( values[count] ); count++;
			// Reverses the ×100 scaling: 75 becomes 0.75.
			dataMgr.variableData.SetConfigBrightness( (float) tmp_int / 100.0f);

			tmp_int = ToUInt32( values[count] ); count++;
			dataMgr.variableData.SetConfigMusicVol( (float) tmp_int / 100.0f);		
				
			tmp_int = ToUInt32( values[count] ); count++;
			dataMgr.variableData.SetConfigSFXVol( (float) tmp_int / 100.0f);	

			tmp_bool = ToBoolean( values[count] ); count++;
			dataMgr.variableData.SetConfigVibration( tmp_bool );	

			tmp_bool = ToBoolean( values[count] ); count++;
			dataMgr.variableData.SetConfigAntialiasing( tmp_bool );
			// The stored flag is applied right away: 4× antialiasing when on, none when off.
			if (dataMgr.GetConfigAntialiasing() == true)
			{
				QualitySettings.antiAliasing = 4;
			}
			else
			{
				QualitySettings.antiAliasing = 0;
			}

			tmp_bool = ToBoolean( values[count] ); count++;
			dataMgr.variableData.SetConfigVSync( tmp_bool );	
			// Vsync on means one sync per frame, off means none.
			if (dataMgr.GetConfigVSync() == true)
			{
				QualitySettings.vSyncCount = 1;
			}
			else
			{
				QualitySettings.vSyncCount = 0;
			}

			tmp_bool = ToBoolean( values[count] ); count++;
			dataMgr.variableData.SetConfigFullScreen( tmp_bool );
			if (dataMgr.GetConfigFullScreen() == true)
			{
				Screen.fullScreen = true;
			}
			else
			{
				Screen.fullScreen = false;
			}

			Debug.Log("Resolution " + values[count] + "\n");

			// A negative index was written as "ffffffff", which reads as 4294967295 and casts to
			// -1 in the default unchecked context, so the range check below skips it.
			tmp_int = ToUInt32( values[count] ); count++;
			dataMgr.SetConfigResolution((int) tmp_int);
			// The index is stored either way but applied only when it falls inside
			// Screen.resolutions for this display.
			if( dataMgr.GetConfigResolution() >= 0 && dataMgr.GetConfigResolution() < Screen.resolutions.Length )
			{
				Resolution selectedResolution = Screen.resolutions[dataMgr.GetConfigResolution()];
				Screen.SetResolution(	selectedResolution.width, 
				                     selectedResolution.height, 
				                     dataMgr.GetConfigFullScreen(), 
				                     selectedResolution.refreshRate);
			}

			tmp_bool = ToBoolean( values[count] ); count++;		
			dataMgr.GetPad().bIsUsingCheats = tmp_bool;

			// A record from the other saving mode still supplies its settings, but its progress is
			// skipped and the data is marked initialized without an error.
			if( saveType != (uint) savingMode )
			{
				AddLog( "\n savegame saving mode diferent .Ignoring this savegame without error."); 
				vData.SetDataInitializedSw(true);
				return;
			}

			// Progress is read in exactly the order PrepareDataToSave wrote it; adding, removing
			// or moving a field on one side breaks every later field on the other.
			dataMgr.SetAccumulatedGameScore (ToUInt32( values[count] )); count++;
			dataMgr.SetCollectedItemsToAccumulatedCollectedItems (ToUInt32( values[count] )); count++;
			dataMgr.SetGlobalAccumulatedRespawns (ToUInt32( values[count] )); count++;

			for(int l=1;l<5+1;l++)
			{
				// ToUInt16 throws OverflowException for a stored value above 0xffff, which
				// LoadData reports as Corrupted.
				dataMgr.SetGlobalAccumulatedLevelStars( l, ToUInt16( values[count] ) ); count++;
			}
			
			vData.SetCampHighScore( ToUInt32( values[count] ) ); count++;
			vData.SetCampStarsNumber( ToUInt16( values[count] ) ); count++;
			vData.SetCampAverageStars( ToUInt16( values[count] ) ); count++;
			vData.SetCampStarsToUnlock( ToUInt16( values[count] ) ); count++;
			vData.SetCampPlayedLevels( ToUInt16( values[count] ) ); count++;


			DataManager.ENVIRONMENT env = DataManager.ENVIRONMENT.FOREST;
			env = DataManager.ENVIRONMENT.FOREST;

			vData.SetHighScore (env, ToUInt32( values[count] )); count++;
			vData.SetStarsNumber(env, (int) ToUInt16( values[count] )); count++;
			vData.SetAverageStars(env, ToUInt16( values[count] )); count++;
			vData.SetEnvUnlocked(env, ToBoolean( values[count] )); count++;
			vData.SetPlayedLevels(env, ToUInt16( values[count] )); count++;
			
			env = DataManager.ENVIRONMENT.POND;
			vData.SetHighScore (env, ToUInt32( values[count] )); count++;
			vData.SetStarsNumber(env, (int) ToUInt16( values[count] )); count++;
			vData.SetAverageStars(env, ToUInt16( values[count] )); count++;
			vData.SetEnvUnlocked(env, ToBoolean( values[count] )); count++;
			vData.SetPlayedLevels(env, ToUInt16( values[count] )); count++;
				
			env = DataManager.ENVIRONMENT.CAVES;
			vData.SetHighScore (env, ToUInt32( values[count] )); count++;
			vData.SetStarsNumber(env, (int) ToUInt16( values[count] )); count++;
			vData.SetAverageStars(env, ToUInt16( values[count] )); count++;
			vData.SetEnvUnlocked(env, ToBoolean( values[count] )); count++;
			vData.SetPlayedLevels(env, ToUInt16( values[count] )); count++;

			// Matches the two per-level write loops: three fields per level, then two.
			for(int rl=0;rl<DataManager.MAX_LEVELS;rl++)
			{
				vData.SetHighScore (rl, ToUInt32( values[count] )); count++;
				vData.SetStarsNumber(rl, (int) ToUInt16( values[count] )); count++;

				vData.SetIsAllHighValueItemsCollected(rl, ToBoolean( values[count] )  ); count++;
			}

			for(int rl=0;rl<DataManager.MAX_LEVELS;rl++)
			{
				dataMgr.SetGlobalHighScore( rl, ToUInt32( values[count] ) ); count++;
				dataMgr.SetGlobalLevelTimesPlayed( rl, ToUInt16( values[count] ) ); count++;
			}

			vData. SetDataInitializedSw(true);

			// Si estamso en limited tenemos q asegurarnos que este save lo conciderama inválido.
			if( dataMgr.gameState == DataManager.GameState.Undefined || 
			    dataMgr.gameState == DataManager.GameState.Trial )
			{
				// In Undefined or Trial state the loaded data is marked not initialized even
				// though it was applied.
				vData. SetDataInitializedSw(false);
			}

			AddLog("\n Parsing data finished succesfully");
		}
		else
		{	AddLog( "\nError Loading Data. DataManager pointer not initialized.");
		}
		
	}

	// Preparar/Cargar el playerPrefsData y establecer los datos en las variables.
	// playerData No guarda nada del estado del juego. 
	// 
	private void ParsePlayerPrefsLoadedData()
	{
		// Reads the player-prefs layout: version, then the settings fields, with no header checks
		// and no decryption.
		AddLog("\n ParsePlayerPrefsLoadedData()");

		if( dataMgr == null )
		{	dataMgr = GetComponent<DataManager>();
		}
		
		if( dataMgr != null )
		{
			bLoadX360Data = false;
			// Same empty-data rule as ParseLoadedData: NoData is set only over a Success code.
			if( loadedData.Length == 0 )
			{
				if( _returnCode == ReturnCode.Success )
					_returnCode = ReturnCode.NoData;

				AddLog("\n Warning: loadedPlayerPrefsData.length == 0");
				return;
			}
			
			DataManager.VariableDataClass vData = dataMgr.variableData;
			string[] values = loadedData.Split(separatorChar);
			
			int count = 0;
			
			uint   tmp_int;
			bool   tmp_bool;

			/////////////////////
			// Header
			uint versionOfFile = ToUInt32( values[count++] ); 	// version / file_Version

			// Si es una version más vieja del fichero entonces abortamos la carga.			
			if( versionOfFile != file_Version )
			{	string error;
				// Only the version is checked, since this layout has no count or size fields.
				error = "\nWarning : reading an oldest data file version ( Ver." + versionOfFile + ") :" + "Current Ver." + file_Version;
				AddLog(error);

				_returnCode = ReturnCode.Corrupted;

				OpenMessageDialog (ReturnCode.Corrupted, false);
				return;
			}

			AddLog ("PreparePlayerPrefsDataToSave \n");
			
			// Configuration
			tmp_int = ToUInt32( values[count] ); count++;
			// Settings go through DataManager's own setters here, not through variableData.
			dataMgr.SetConfigBrightness ( (float) tmp_int / 100.0f);
			AddLog ("GetConfigBrightness " + tmp_int +"\n");
			
			tmp_int = ToUInt32( values[count] ); count++;
			dataMgr.SetConfigMusicVol ( (float) tmp_int / 100.0f);	// Music
			AddLog ("GetConfigBrightness " + tmp_int +"\n");
				
			tmp_int = ToUInt32( values[count] ); count++;
			dataMgr.SetConfigSFXVol( (float) tmp_int / 100.0f);	// SFXs
			AddLog ("GetConfigSFXVol " + tmp_int +"\n");
			
			tmp_bool = ToBoolean( values[count] ); count++;
			dataMgr.SetConfigVibration( tmp_bool );	
			AddLog ("GetConfigVibration " + tmp_bool +"\n");

			tmp_bool = ToBoolean( values[count] ); count++;
			dataMgr.SetConfigAntialiasing( tmp_bool );	
			AddLog ("GetConfigAntialiasing " + tmp_bool +"\n");
			if (dataMgr.GetConfigAntialiasing() == true)
			{
				QualitySettings.antiAliasing = 4;
			}
			else
			{
				QualitySettings.antiAliasing = 0;
			}

			tmp_bool = ToBoolean( values[count] ); count++;
			dataMgr.SetConfigVSync( tmp_bool );	
			AddLog ("GetConfigVSync " + tmp_bool +"\n");
			if (dataMgr.GetConfigVSync() == true)
			{
				QualitySettings.vSyncCount = 1;
			}
			else
			{
				QualitySettings.vSyncCount = 0;
			}

			tmp_bool = ToBoolean( values[count] ); count++;
			dataMgr.SetConfigFullScreen( tmp_bool );
			AddLog ("GetConfigFullScreen " + tmp_bool +"\n");
			if (dataMgr.GetConfigFullScreen() == true)
			{
				Screen.fullScreen = true;
			}
			else
			{
				Screen.fullScreen = false;
			}
			
			tmp_int = ToUInt32( values[count] ); count++;
			dataMgr.SetConfigResolution((int) tmp_int);
			AddLog ("GetConfigResolution " + tmp_int +"\n");
			// Same rule as ParseLoadedData: only an index inside Screen.resolutions is applied.
			if( dataMgr.GetConfigResolution() >= 0 && dataMgr.GetConfigResolution() < Screen.resolutions.Length )
			{
				Resolution selectedResolution = Screen.resolutions[dataMgr.GetConfigResolution()];
				Screen.SetResolution(	selectedResolution.width, 
				                     selectedResolution.height, 
				                     dataMgr.GetConfigFullScreen(), 
				                     selectedResolution.refreshRate);
			}

			tmp_bool = ToBoolean( values[count] ); count++;
			Debug.Log ("bIsUsingCheats " + tmp_bool +"\n");
			dataMgr.GetPad().bIsUsingCheats = tmp_bool;

			vData. SetDataInitializedSw(true);
			AddLog("\n Parsing data finished succesfully");
		}
		else
		{	AddLog( "\nError Loading Data. DataManager pointer not initialized.");
		}
	}
	
	// "bAllowQuit": Permite salir del juego en cualquier momento.
	// Util para durante las cargas de los datos especialmente.
	public void AllowQuit(bool bAllowQuit) 
	{
	}

	//////////////
	public void Init()
	{
	}

	// Establecer los parámetros de Save-Data.
	public void SetSaveParams( SaveParams _saveParams )
	{	saveParams = new SaveParams();
		// The directory is always the persistent data path, whatever the caller passed; the other
		// fields are copied.
		saveParams.saveDirName = Application.persistentDataPath;
		saveParams.iconFilename = _saveParams.iconFilename;
		saveParams.titleName = _saveParams.titleName;
		saveParams.subtitleName = _saveParams.subtitleName;
		saveParams.detail = _saveParams.detail;

	}

	// Establecer los parámetros de Load-Data en caso de que sea necesario alterar el slot-Data.
	public void SetLoadParams( SaveParams _loadParams )
	{
		// Only the directory of saveParams is set here.
		saveParams.saveDirName = Application.persistentDataPath;
	}

	// Obtener los datos de juego del sistema Save-data.
	public string GetData()
	{	return loadedData;
	}

	// Obtener el resultado del proceso Save.
	public ReturnCode GetResult()
	{	return _returnCode;
	}

	// Hasta que no se ha completado la operación de opción no serán accesibles los datos.
	public bool HasCompleted()
	{
		// Returns true at once, so the wait loops in SaveData and LoadData pass without yielding
		// and IsSavingData reports false.
		return true;
	}

	// Cargar el savegame desde Steam.
	public void DoAutoLoad(string dataFilename)
	{
		// Without an initialized Steam connection a load reports NoData, which ShowMessageDialog
		// shows no window for.
		if( !dataMgr.swSteamInitialized )
		{	_returnCode = ReturnCode.NoData;
			return;
		}

		// The buffer capacity and the limit passed to SteamReadSavegame are the same 9392, so the
		// native call is told exactly how much room there is.
		StringBuilder readBuffer = new StringBuilder(9392);
		int readResult = SteamReadSavegame(readBuffer, 9392);
		if( readResult > 0 )
		{
			loadedData = readBuffer.ToString();
			_returnCode = ReturnCode.Success;
		}
		else
		{
			_returnCode = ReturnCode.NoData;
		}
	}

	// Guardar el savegame en Steam.
	public void DoAutoSave(string dataFilename, string dataContent)
	{	
		// Without Steam a save also reports NoData, which produces no window.
		if( !dataMgr.swSteamInitialized )
		{	_returnCode = ReturnCode.NoData;
			return;
		}

		// Passes the char count of the encrypted text; any false return is reported as NoSpace.
		if( SteamWriteSavegame(dataContent, dataContent.Length) )
		{
			_returnCode = ReturnCode.Success;
		}
		else
		{
			_returnCode = ReturnCode.NoSpace;
		}
	}
	
	public void OnSignInChange_OK()
	{
		// Renames and deactivates the current DataManager's GameObject, keeps a persistent
		// "OBJ_TO_DELETE" object, resumes the game and reloads scene 0.
		DataManager objDataMgr = gameObject.GetComponent<DataManager>();

		objDataMgr.gameObject.name = "DataManager_OLD";
		objDataMgr.gameObject.SetActiveRecursively(false);

		// Created only when missing, and DontDestroyOnLoad keeps it through the scene reload
		// below.
		GameObject objToDelete = GameObject.Find("OBJ_TO_DELETE");
		if( objToDelete == null )
		{
			objToDelete = new GameObject("OBJ_TO_DELETE");
			GameObject.DontDestroyOnLoad(objToDelete);
		}

		// Cleared so the sign-in lock in ShowMessageDialog does not carry over.
		lastMessageDialogType = ReturnCode.ReturnCode_COUNTER;

		if(Globals.game)
		{
			Globals.game.ResumeGame();
		}
		Application.LoadLevel(0);
	}
	
	#region Os Methods...
	
	private void OnStorageRemoval_OK()
	{
	}
	
	private void OnNoStorageSelected_OK()
	{
	}
	
	private void OnNotEnoughSpaceInSelectedStorage_OK()
	{
	}

	private void OnSaveDataCorrupted_OK()
	{
		AddLog ("\nOnSaveDataCorrupted_OK");
	}

	private void OnSaveDataReloadCorrupted_OK()
	{
	}

    private void DownloadableContentCorrupted_OK()
    {
		// Stops both DLC-corruption codes from opening a window again.
		bHasDLCCorruptedMessageWasShowed = true;
    }

	private void OnDefaultOkCallback()
	{
	}

	private void OnYouHaveNoSignedIn_OK()
	{
	}
	
	private void OnYouHaveNoSignedIn_Update()
	{
		
	}
	
	private void OnYouHaveNoSignedIn_Cancel()
	{
	}
	
	private void OnContinueWithoutSaving()
	{
	}

	private void OnRestrictedAccessAgeRating()
	{

	}

	#endregion
		
	#region Windows Messages functions
	
	private void PushDialog(MessageDialogST dlg)
	{
		Debug.Log("PushDialog" + dlg.windowType.ToString());
		messageDialogStack.Push(dlg);
	}
	
	private MessageDialogST PopDialog()
	{
		// GetCurrentDialog returns null, so this always logs the null branch.
		MessageDialogST retVal = GetCurrentDialog();

		if( retVal != null )
		{
			Debug.Log("PopDialog" + retVal.windowType.ToString());
		}
		else
		{
			Debug.Log("PopDialog : null value");
		}

		// Stack.Pop throws InvalidOperationException on an empty stack; the as cast yields null
		// for an entry of another type.
		return messageDialogStack.Pop() as MessageDialogST;
	}
	
	private MessageDialogST GetCurrentDialog()
	{
		return null;
	}

	/// <summary>
	/// These overloads fill the missing arguments with false or null, which ShowMessageDialog reads
	/// as "keep the default callbacks".
	/// </summary>
	public void OpenMessageDialog(ReturnCode retCode)
	{
		OpenMessageDialog (retCode, false);
	}

	public void OpenMessageDialog(ReturnCode retCode, bool _isLoadingData)
	{
		OpenMessageDialog(retCode, _isLoadingData, null, null);
	}

	public void OpenMessageDialog(ReturnCode retCode, bool _isLoadingData, WindowManager.OnAcceptCB onOkCallback)
	{
		OpenMessageDialog(retCode, _isLoadingData, onOkCallback, null);
	}

	public void OpenMessageDialog(ReturnCode retCode, bool _isLoadingData, WindowManager.OnAcceptCB onOkCallback, WindowManager.OnCancelCB onCancelCallback)
	{
		OpenMessageDialog(retCode, _isLoadingData, onOkCallback, onCancelCallback, null);
	}

	public void OpenMessageDialog(ReturnCode retCode, bool _isLoadingData, WindowManager.OnAcceptCB onOkCallback, WindowManager.OnCancelCB onCancelCallback, WindowManager.OnUpdateCB onUpdateCallback)
	{
		
		ShowMessageDialog(retCode, _isLoadingData, onOkCallback, onCancelCallback, onUpdateCallback);
	}
	
	public bool CloseMessageDialog(ReturnCode msgType)
	{
		// Closes only when msgType matches the latest window; the result tells whether one was
		// hidden.
		bool result = HideWindow(msgType);
		Debug.Log("CloseMessageDialog" + msgType.ToString() + " Result:" + result);
		return result;
	}
	
	public void CloseCurrentMessageDialog()
	{
		HideCurrentWindow();
	}
	
	private bool HideWindow(ReturnCode retCode)
	{
		// Only the most recent type can be closed by type.
		if(lastMessageDialogType == retCode)
		{
			return HideCurrentWindow();
		}

		return false;
	}

	private bool HideCurrentWindow()
	{
		// Hides only when a WindowManager exists and one of its windows is enabled;
		// lastMessageDialogType is left as it was.
		if( windowManager && windowManager.IsWindowEnabled() )
		{
			Debug.Log("HideCurrentWindow" + lastMessageDialogType.ToString());
			windowManager.HideWindow();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Turns a code into localized text, buttons and callbacks, applies the duplicate, DLC and
	/// sign-in rules, then shows the window through windowManager.
	/// </summary>
	private void ShowMessageDialog(ReturnCode retCode, 
	                               bool _isLoadingData, 
	                               WindowManager.OnAcceptCB onOkCallback, 
	                               WindowManager.OnCancelCB onCancelCallback,
	                               WindowManager.OnUpdateCB onUpdateCallback)
	{
		Debug.Log("Calling ShowMessageDialog() retCode" + retCode.ToString() + "\n");

		string sMessage = string.Empty;

		string sOnOkText = string.Empty;
		string sOnCancelText = string.Empty;
		
		WindowManager.OnAcceptCB _onOkCallback = null;
		WindowManager.OnCancelCB _onCancelCallback = null;
		WindowManager.OnUpdateCB _onUpdateCallback = null;

		// Success never opens a window.
		if( retCode == ReturnCode.Success )
		{
			return;
		}
		
		// This check runs before lastMessageDialogType is reset below, so a lost-connection code
		// is skipped while it is still the recorded type, even if its window has since closed.
		if( retCode == ReturnCode.ConnectionToXboxLIVEHasBeenLost &&
			lastMessageDialogType == retCode )
		{	return ;
		}

		// Both DLC codes share one flag, so acknowledging either blocks both.
		if( ( retCode == ReturnCode.DownloadableContent1Corrupted  || 
		      retCode == ReturnCode.DownloadableContent2Corrupted ) )
		{
			if( bHasDLCCorruptedMessageWasShowed == true)
			{
				Debug.Log("DownloadableContent1Corrupted has already showed previously.");
				return;
			}
		}

		bool bIsHighPriorityType = false;

		// These five types hide any enabled window before opening.
		bIsHighPriorityType = (	retCode == ReturnCode.StorageRemoval ||
		                       retCode == ReturnCode.SignInChange ||
		                       retCode == ReturnCode.NoStorageSelected ||
		                       retCode == ReturnCode.YouHaveNoSignedInLeaderboards ||
		                       retCode == ReturnCode.YouHaveNoSignedIn
		                       );
		                       

		// Replacing one high-priority window with another is only logged, not blocked.
		if( bIsHighPriorityType && bLastOpenedWindowIsAHighPriority )
		{
			Debug.Log("WARNING: trying to hide high priority window to open another high priority window \nLast window type:" + LastOpenedWindowIsAHighPriorityType.ToString() + " New window type:" + retCode.ToString() + "\n");
		}

		// While a sign-in-change window is open, every new code is dropped, a second sign-in
		// change included.
		if( windowManager && windowManager.IsWindowEnabled() )
		{	if( lastMessageDialogType == ReturnCode.SignInChange )
			{	if( retCode != ReturnCode.SignInChange )
				{	
					Debug.Log( "Trying to launch the window type: " + retCode.ToString() +
					           "And 'SignInChange' is already opened.\n Skipping this message.\n");
				}
				return;
			}
		}
		else
		{
			// With no window enabled, the last type is forgotten.
			lastMessageDialogType = ReturnCode.ReturnCode_COUNTER;
		}

		bLastOpenedWindowIsAHighPriority = bIsHighPriorityType;
		LastOpenedWindowIsAHighPriorityType = retCode;

		switch (retCode)
		{
		// No text is set, so after the type is recorded below the method returns without a window;
		// corrupted or missing data is only tracked.
		case ReturnCode.NoData:
		case ReturnCode.Corrupted:
		{
		}break;
		case ReturnCode.ReloadingCorruptedFile:
		{
			sMessage = Language.Get("RETURNCODE_RELOADINGCORRUPTEDFILE_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_RELOADINGCORRUPTEDFILE_ONOKTEXT");
			_onOkCallback = new WindowManager.OnAcceptCB(this.OnSaveDataReloadCorrupted_OK);
		}break;
		// Message only, so it opens as a window with no buttons.
		case ReturnCode.NoSpace:
		{
			sMessage = Language.Get("RETURNCODE_NOENOUGHMEMORY_MESSAGE");
		}break;
		case ReturnCode.NotEnoughMemory:
		case ReturnCode.NotEnoughSpaceInSelectedStorage:
		{
			sMessage = Language.Get("RETURNCODE_NOENOUGHMEMORYINSELECTEDSTORAGE_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_NOENOUGHMEMORYINSELECTEDSTORAGE_ONOKTEXT");
			sOnCancelText = Language.Get("RETURNCODE_NOENOUGHMEMORYINSELECTEDSTORAGE_ONCANCELTEXT");
			_onOkCallback = new WindowManager.OnAcceptCB(this.OnNotEnoughSpaceInSelectedStorage_OK);
			_onCancelCallback = new WindowManager.OnCancelCB(this.OnContinueWithoutSaving);
			
		}break;
		case ReturnCode.BindError:
		{
			sMessage = Language.Get("RETURNCODE_BINDERROR_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_BINDERROR_ONOKTEXT");
			sOnCancelText = string.Empty;
		}break;
		
		// Uses a literal, not a localized string.
		case ReturnCode.AccessDenied:
		{
			sMessage = "ReturnCode.AccessDenied";
		}break;
		
		// Hides the enabled window so the sign-in window can open over it.
		case ReturnCode.SignInChange:
		{	
			sMessage = Language.Get("RETURNCODE_SIGNINCHANGE_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_SIGNINCHANGE_ONOKTEXT");
			_onOkCallback = new WindowManager.OnAcceptCB(this.OnSignInChange_OK);
			
			// it's not possible to open another window over an highest priority window so...
			//  we need to hide any opened window but this window isn't closed in fact , it's deactivated...
			if( windowManager && windowManager.IsWindowEnabled() )
			{
				AddLog("Hiding previously opened window for opening sign in change window\n");
				HideCurrentWindow();
			}
		}break;
		
		case ReturnCode.GameSuccessfullUnlocked:
		{
			sMessage = Language.Get("RETURNCODE_GAMESUCCESFULLUNLOCKED_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_GAMESUCCESFULLUNLOCKED_ONOKTEXT");
			// Accepting reuses the sign-in handler, so it also reloads scene 0.
			_onOkCallback = new WindowManager.OnAcceptCB(this.OnSignInChange_OK);
		}break;
		
		case ReturnCode.StorageRemoval:
		{
			sMessage = Language.Get("RETURNCODE_STORAGEREMOVAL_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_STORAGEREMOVAL_ONOKTEXT");
			sOnCancelText = Language.Get("RETURNCODE_STORAGEREMOVAL_ONCANCELTEXT");
			_onOkCallback = new WindowManager.OnAcceptCB(this.OnStorageRemoval_OK);
			_onCancelCallback = new WindowManager.OnCancelCB(this.OnContinueWithoutSaving);
		}break;
		
		case ReturnCode.NoStorageSelected:
		{
			sMessage = Language.Get("RETURNCODE_NOSTORAGESELECTED_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_NOSTORAGESELECTED_ONOKTEXT");
			sOnCancelText = Language.Get("RETURNCODE_NOSTORAGESELECTED_ONCANCELTEXT");
			_onOkCallback = new WindowManager.OnAcceptCB(this.OnNoStorageSelected_OK);
			_onCancelCallback = new WindowManager.OnCancelCB(this.OnContinueWithoutSaving);
		}break;

		case ReturnCode.NoDataWillBeSaved:
		{
			sMessage = Language.Get("RETURNCODE_NODATAWILLBESAVED_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_NODATAWILLBESAVED_ONOKTEXT");
		}break;
		
		case ReturnCode.YouNeedSignInXboxLIVE:
		{
			sMessage = Language.Get("RETURNCODE_YOUNEEDSIGNINXBOXLIVE_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_YOUNEEDSIGNINXBOXLIVE_ONOKTEXT");
			
		}break;

		case ReturnCode.YouAreYetNotRankedOnThisLeaderboard:
		{
			sMessage = Language.Get("RETURNCODE_YOUAREYETNOTRANKEDONTHISLEADERBOARD_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_YOUAREYETNOTRANKEDONTHISLEADERBOARD_ONOKTEXT");

			_onOkCallback = new WindowManager.OnAcceptCB(this.OnDefaultOkCallback);
		}break;
		
		case ReturnCode.YouHaveNoSignedIn:
		{	
			// Trial and Undefined states get the trial wording; both versions share the same
			// callbacks.
			if( dataMgr.gameState == DataManager.GameState.Trial || 
			    dataMgr.gameState == DataManager.GameState.Undefined)
			{
				sMessage = Language.Get("RETURNCODE_YOUARENOTSIGNED_TRIAL_MESSAGE");
				
				sOnOkText = Language.Get("RETURNCODE_YOUARENOTSIGNED_TRIAL_ONOKTEXT");
				sOnCancelText = Language.Get("RETURNCODE_YOUARENOTSIGNED_TRIAL_ONCANCELTEXT");
			}
			else 
			{
				sMessage = Language.Get("RETURNCODE_YOUARENOTSIGNED_MESSAGE");
				
				sOnOkText = Language.Get("RETURNCODE_YOUARENOTSIGNED_ONOKTEXT");
				sOnCancelText = Language.Get("RETURNCODE_YOUARENOTSIGNED_ONCANCELTEXT");
			}
			
			_onOkCallback = new WindowManager.OnAcceptCB(this.OnYouHaveNoSignedIn_OK);
			_onCancelCallback = new WindowManager.OnCancelCB(this.OnYouHaveNoSignedIn_Cancel);
			
		}break;
		
		case ReturnCode.YouHaveNoSignedInLeaderboards:
		{	
			sMessage = Language.Get("RETURNCODE_YOUARENOTSIGNED_LEADERBOARDS_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_YOUARENOTSIGNED_LEADERBOARDS_ONOKTEXT");
			sOnCancelText = Language.Get("RETURNCODE_YOUARENOTSIGNED_LEADERBOARDS_ONCANCELTEXT");
			
			_onOkCallback = new WindowManager.OnAcceptCB(this.OnYouHaveNoSignedIn_OK);
			_onCancelCallback = new WindowManager.OnCancelCB(this.OnContinueWithoutSaving);
			
			// The only case that sets an update callback by default.
			_onUpdateCallback = new WindowManager.OnUpdateCB(this.OnYouHaveNoSignedIn_Update);
		
		}break;
		
		case ReturnCode.ConnectionToXboxLIVEHasBeenLost:
		{
			sMessage = Language.Get("RETURNCODE_XBOXLIVEHASBEENLOST_LEADERBOARDS_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_XBOXLIVEHASBEENLOST_LEADERBOARDS_ONOKTEXT");
			
			_onOkCallback = new WindowManager.OnAcceptCB(this.OnDefaultOkCallback);
		}break;

		case ReturnCode.DownloadableContent1Corrupted:
		{
			sMessage = Language.Get("RETURNCODE_DOWNLOADABLECONTENTCORRUPTED1_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_DOWNLOADABLECONTENTCORRUPTED_ONOKTEXT");
            _onOkCallback = new WindowManager.OnAcceptCB(this.DownloadableContentCorrupted_OK);
		}break;

		case ReturnCode.DownloadableContent2Corrupted:
		{
			sMessage = Language.Get("RETURNCODE_DOWNLOADABLECONTENTCORRUPTED2_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_DOWNLOADABLECONTENTCORRUPTED_ONOKTEXT");
			_onOkCallback = new WindowManager.OnAcceptCB(this.DownloadableContentCorrupted_OK);
		}break;

		case ReturnCode.RestrictedAccessAgeRating:
		{
			sMessage = Language.Get("RETURNCODE_RESTRICTEDACCESSAGERATING_MESSAGE");
			
			sOnOkText = Language.Get("RETURNCODE_RESTRICTEDACCESSAGERATING_ONOKTEXT");
			_onOkCallback = new WindowManager.OnAcceptCB(this.OnRestrictedAccessAgeRating);
		}break;
		case ReturnCode.UpdatingLeaderboards:
		{
			sMessage = Language.Get("LEADERBOARDS_UPDATING");
		}break;

		// This and the confirmation cases below set button texts but no callbacks, so their
		// buttons run only the callbacks the caller passed.
		case ReturnCode.CreateCampaign:
		{
			sMessage = Language.Get("CONFIRMATION_ONCREATECAMPAIGN_MESSAGE");

			sOnOkText = Language.Get("CONFIRMATION_ONCREATECAMPAIGN_ONOKTEXT");
			sOnCancelText = Language.Get("CONFIRMATION_ONCREATECAMPAIGN_ONCANCELTEXT");
			
		}break;
		case ReturnCode.ExitGameConfirmation:
		{
			sMessage = Language.Get("CONFIRMATION_ONEXITGAME_MESSAGE");
			
			sOnOkText = Language.Get("CONFIRMATION_ONEXITGAME_ONOKTEXT");
			sOnCancelText = Language.Get("CONFIRMATION_ONEXITGAME_ONCANCELTEXT");
		}break;
		case ReturnCode.ExitLevelConfirmation:
		{
			sMessage = Language.Get("CONFIRMATION_ONEXITLEVEL_MESSAGE");
			
			sOnOkText = Language.Get("CONFIRMATION_ONEXITLEVEL_ONOKTEXT");
			sOnCancelText = Language.Get("CONFIRMATION_ONEXITLEVEL_ONCANCELTEXT");
		}break;

		
		case ReturnCode.RestartLevelConfirmation:
		{
			sMessage = Language.Get("CONFIRMATION_ONRESTARTLEVEL_MESSAGE");
			
			sOnOkText = Language.Get("CONFIRMATION_ONRESTARTLEVEL_ONOKTEXT");
			sOnCancelText = Language.Get("CONFIRMATION_ONRESTARTLEVEL_ONCANCELTEXT");
		}break;

		case ReturnCode.RestartLevelConfirmation2:
		{
			sMessage = Language.Get("CONFIRMATION_ONRESTARTLEVEL2_MESSAGE");
			
			sOnOkText = Language.Get("CONFIRMATION_ONRESTARTLEVEL2_ONOKTEXT");
			sOnCancelText = Language.Get("CONFIRMATION_ONRESTARTLEVEL2_ONCANCELTEXT");
		}break;

		case ReturnCode.BackFromGameStatistics:
		{
			sMessage = Language.Get("CONFIRMATION_ONBACKFROM_GAMESTATISTICS_MESSAGE");
			
			sOnOkText = Language.Get("CONFIRMATION_ONBACKFROM_GAMESTATISTICS_ACCEPT");
			sOnCancelText = Language.Get("CONFIRMATION_ONBACKFROM_GAMESTATISTICS_CANCEL");
		}break;


		// Unlisted codes show the localized default prefix followed by the enum name, such as
		// "InvalidName", with no buttons.
		default:
		{
			sMessage = Language.Get("RETURNCODE_DEFAULT") + retCode.ToString();
		}break;
		}
		
		// Callbacks passed by the caller replace the defaults from the switch; null keeps the
		// default.
		if( onOkCallback != null )
		{
			_onOkCallback = onOkCallback;
		}
		
		if( onCancelCallback != null )
		{
			_onCancelCallback = onCancelCallback;
		}

		if( onUpdateCallback != null )
		{
			_onUpdateCallback = onUpdateCallback;
		}

		if( windowManager )
		{

			// High-priority types close the enabled window first.
			if( bIsHighPriorityType && windowManager.IsWindowEnabled() )
			{
				HideCurrentWindow();
			}
	
			// The type is recorded even when the message is empty, so NoData and Corrupted still
			// update lastMessageDialogType.
			prevMessageDialogType = lastMessageDialogType;
			lastMessageDialogType = retCode;
			
			if( sMessage.Length == 0 )
			{
				return;
			}
			
			// With no button text a no-button window opens; cancel text gives two buttons;
			// otherwise only OK shows and the cancel callback is dropped.
			if( sOnOkText.Length == 0 && sOnCancelText.Length == 0 )
			{
				windowManager.ShowNoButtonsWindow(sMessage);
			}
			else if( sOnCancelText.Length > 0 )
			{
				windowManager.ShowWindow(sMessage, WindowManager.windowBackground.small, _onOkCallback, sOnOkText, _onCancelCallback, sOnCancelText,_onUpdateCallback);
			}
			else
			{
				windowManager.ShowWindow(sMessage, WindowManager.windowBackground.small, _onOkCallback, sOnOkText, null, string.Empty,_onUpdateCallback);
			}
		}
	}

	#endregion

}
