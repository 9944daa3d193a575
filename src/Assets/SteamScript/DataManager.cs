/*
 * Central component that survives every scene load and holds the game's shared state: fixed
 * per-level tuning, the player's progress and settings, global play statistics, scene availability
 * and the current and previous level. Awake builds the Pad, starts Steam, picks the language and
 * applies per-edition map availability; Start adds a SaveDataManager that loads saved data; the
 * first Update after that load finishes loads startUpLevel. Levels use three numberings: scene ids
 * (MAP), raw ids 0..74 that index the per-level arrays, and per-environment indices 0..24.
 * CLevelInfo, GetRawLevelId and IsMapLocked convert between them. LoadLevel sends gameplay scenes
 * and the main menu through the loading-screen scene, which then runs Loading_Screen_Load to load
 * the real target. Every frame Update also drives the pad, the Steam callbacks, the press-demo
 * idle timeout and the refresh of platform-dependent objects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Runtime.InteropServices;

[AddComponentMenu("- Enigma -/System/DataManager ( Gestor de datos comunes y de carga y descarga de assets de niveles ) ")]
public class DataManager : MonoBehaviour 
{
	///////////////////////////////////////////////////////////
	// === ENIGMA - INTEGRACIÓN STEAMWORKS ===
	// Funciones del DLL para inicializar STEAM.
	[DllImport ("ASimplePlugin")]
	public static extern int SteamInit();
	/// <summary>
	/// The plugin imports are called directly with no managed wrapper. Only SteamInit's return code
	/// decides whether the other Steam calls are used, through swSteamInitialized.
	/// </summary>
	[DllImport ("ASimplePlugin")]
	public static extern void SteamLBInit();
	[DllImport ("ASimplePlugin")]
	public static extern void SteamSAAInit();
	[DllImport ("ASimplePlugin")]
	public static extern int SteamClose();
	[DllImport ("ASimplePlugin")]
	public static extern int SteamRunCallbacks();
	[DllImport ("ASimplePlugin")]
	public static extern int SteamLBWaitUntilAllFound();
	[DllImport ("ASimplePlugin")]
	public static extern int SteamGetLanguage();
	[DllImport ("ASimplePlugin")]
	public static extern bool SteamIsOverlayActivated();
	[DllImport ("ASimplePlugin")]
	public static extern bool SteamMustExitGame();

	/// <summary>
	/// Set to true only inside SteamInicialization, and only when SteamInit's return matches the
	/// value expected for the current gameState. Callbacks, overlay polling, the language query and
	/// SteamClose are all gated on it.
	/// </summary>
	[NonSerialized] public bool swSteamInitialized = false;
	public bool swUseSteam = false;
	/// <summary>
	/// Steam start-up log built by SteamInicialization; OnGUI draws it only when running in the
	/// editor.
	/// </summary>
	[NonSerialized] public string status = "Starting Up\n";
	/// <summary>
	/// Stays -1 until SteamInicialization runs, becomes 0 when swUseSteam is off, and otherwise
	/// holds SteamInit's return value, which SteamInicializationErrorProcessing inspects.
	/// </summary>
	public int SteamIdErrorCode = -1;
	// === ENIGMA - INTEGRACIÓN STEAMWORKS ===
	///////////////////////////////////////////////////////////
	
	public const int MAX_LEVELS = 75;
	
	/// <summary>
	/// The three per-environment sizes add up to MAX_LEVELS (75), so raw ids run forest 0..24, pond
	/// 25..49 and caves 50..74. GetRawLevelId and the LEVEL_* values of MAP depend on this layout.
	/// </summary>
	public const int MAX_FOREST_LEVELS = 25;
	public const int MAX_POND_LEVELS = 25;
	public const int MAX_CAVES_LEVELS = 25;
	
	public const float MUSIC_MULTIPLIER = 0.3f;	// 30% de musica, 100% SFX.
	
	// === ENIGMA: ECP08 - LANGUAGE ===
	public LanguageCode editorLanguageLaunch = LanguageCode.EN;
	// === ENIGMA: ECP08 - LANGUAGE ===
	
	public ARatio SpidyAspectRatio;
	
	// === ENIGMA: ECP06 ===
	[NonSerialized] public bool bWriteCurrentMapLeaderBoards = false;
	
	/// <summary>
	/// Seconds of pad idle time that Update allows in PressDemo state, on the main menu or a
	/// gameplay scene, before it jumps to the press demo video.
	/// </summary>
	public float Max_Demo_Idle_Time = 15.0f;	// Tiempo maximo en las escenas SensorDemo y CheckPointDemo antes de abortar y volver a mapa por defecto.
	
	/// <summary>
	/// The edition selected here decides which levels SetGameState makes available. Trial also
	/// changes which SteamInit code is accepted and how LoadLevel remaps the loading-screen target.
	/// </summary>
	public enum GameState
	{	// SALES CONFIG
		PressDemo=0,
		Trial,
		Full,
		Dlc1,
		Dlc2,
		DlcAll,
		Max,
		Unknown,
		None,
		Undefined
	}
	
	/// <summary>
	/// A snapshot of one loaded scene in all three numberings. Every id is -1 and the environment
	/// is NONEMAX when the scene is not a gameplay level.
	/// </summary>
	[System.Serializable]	// Información del nivel actualmente cargado en el datamanager.
	public class CLevelInfo
	{
		public int	idRawLevel;
		public int 	idEnvLevel;
		public ENVIRONMENT currentEnv;
		public int 	idScnLevel;
		public bool	swAccomplished;
		
		public CLevelInfo()
		{
			idRawLevel = -1;
			idEnvLevel = -1;
			currentEnv = ENVIRONMENT.NONEMAX;
			idScnLevel = -1;
			swAccomplished = false;
		}
		
		/// <summary>
		/// Derives all ids from a scene id. For example, 45 gives raw 31, POND and env index 6, and
		/// 70 gives raw 56, CAVES and env index 6. An idScn of 0 or at least MAP.MAX changes
		/// nothing, so the previous values stay.
		/// </summary>
		public void SetLevel(int idScn)
		{
			if((idScn>0) && (idScn<(int)MAP.MAX))
			{
				this.idScnLevel = idScn;
				
				// Scenes below 14 are menus, videos and trial scenes, which have no raw level.
				// GetCurrentRawLevel then returns -1, and callers such as OnGUI and
				// SetInGameHighScore treat that as "not in a gameplay level".
				if(idScn<14)
				{
					this.idRawLevel = -1;
					this.idEnvLevel = -1;
					this.currentEnv = ENVIRONMENT.NONEMAX;
				}
				else if(idScn<(40-1))
				{
					// For forest scenes 14..38 the raw id and the environment index are the same
					// value (scene minus 14).
					this.idEnvLevel = this.idRawLevel = (idScn-14);
					this.currentEnv = ENVIRONMENT.FOREST;
				}
				else if(idScn<(65-1))
				{
					this.idRawLevel = (idScn-14);
					this.currentEnv = ENVIRONMENT.POND;
					// Pond scenes 39..63 subtract 39 for the environment index but still subtract
					// 14 for the raw id: scene 39 gives raw 25 and env index 0.
					this.idEnvLevel = (idScn-39);
				}
				else
				{
					this.idRawLevel = (idScn-14);
					this.currentEnv = ENVIRONMENT.CAVES;
					this.idEnvLevel = (idScn-64);
				}
			}
		}
		
		/// <summary>
		/// Copies field by field instead of sharing the reference, so previousLevel keeps its
		/// snapshot when LoadLevel then overwrites currentLevel.
		/// </summary>
		public void GetDataFrom(CLevelInfo obj)
		{
			idRawLevel = obj.GetRawLevel();
			idEnvLevel = obj.GetEnvLevel();
			currentEnv = obj.GetEnv();
			idScnLevel = obj.GetScnLevel();
			swAccomplished = obj.swAccomplished;
		}
		
		public int GetRawLevel()
		{ return idRawLevel; }
		
		public int GetEnvLevel()
		{ return idEnvLevel; }
		
		public ENVIRONMENT GetEnv()
		{ return currentEnv; }
		
		public int GetScnLevel()
		{ return idScnLevel; }
		
		public bool IsScnAccomplished()
		{ return swAccomplished;}
		
		public void SetScnAccomplished(bool isAcomplished)
		{
			swAccomplished = isAcomplished;	
		}
	}
	
	/// <summary>
	/// One entry per scene id. idUnity is the build index passed to Application.LoadLevel, where -1
	/// means not configured and LoadLevel refuses the request. available is toggled by SetGameState
	/// and read by IsMapAvailable.
	/// </summary>
	[Serializable]
	public class T_MAPPATHS
	{
		public int		idUnity;
		public string	path;
		public bool		available;
		
		public T_MAPPATHS()
		{
			idUnity = -1;
			path = string.Empty;
			available = false;
		}
	}
	
	/// <summary>
	/// LoadLevel always shifts currentLevel into previousLevel before setting the new scene, so the
	/// "Prev" getters describe the scene that was left.
	/// </summary>
	public CLevelInfo currentLevel = new CLevelInfo();
	public CLevelInfo previousLevel = new CLevelInfo();
	
	public GameState gameState = GameState.Full;
	
	public enum ARatio	
	{
		AR169=0,
		AR43
	}	
	
	public enum ENVIRONMENT
	{
		FOREST=0,
		POND,
		CAVES,
		NONEMAX,
		PROLOGUE
	}
				
	/// <summary>
	/// The derived values are LEVEL_FOREST_25 = 38, LEVEL_POND_25 = 63 and LEVEL_CAVES_25 = 88, so
	/// MAX is 89, which sizes mapPaths. Several range checks in this class rely on the gameplay
	/// scenes being contiguous from 14.
	/// </summary>
	[System.Serializable]
	public enum MAP : int
	{	// Se han distribuido con sparciado pensando en el futuro, si se añaden mapas
		// no es necesario cambiar los valores actuales
		// === ENIGMA: PRECARGA ===
		MENU_DATA_MANAGER=0,
		
		MENU_MAINMENU=1,		
		
		MENU_VIDEO=2,
		MENU_TITLESCREEN=3,		
		MENU_CONTROLS=4,
		MENU_LOADSCREEN=5,
		
		MENU_ENVIRONMENTFORESTVIDEO=6,		// Video principal de nivel de frecuencia baja	
		MENU_ENVIRONMENTPONDVIDEO=7,		// Video principal de nivel de frecuencia media
		MENU_ENVIRONMENTCAVESVIDEO=8,		// Video principal de nivel de frecuencia alta	
		MENU_ENVIRONMENTENDINGVIDEO=9,
		MENU_PUBLICDEMOVIDEO=10,	
				
		// === INICIO NIVELES TRIAL ===
		LEVEL_TRIAL_01=11,
		LEVEL_TRIAL_02=12,			// Facilito pues lo usan con lupa los usuarios de prueba, se hizo pensando en ellos.
		// === FIN NIVELES TRIAL ===
		
		MENU_PRESSDEMOVIDEO=13,	
		///////////////////////////////////////////////
		// [14..38] Requiere reindexado
		LEVEL_FOREST_01 = 14,
		LEVEL_FOREST_25 = LEVEL_FOREST_01 + MAX_FOREST_LEVELS-1,
		///////////////////////////////////////////////
		LEVEL_POND_01 = 39,
		LEVEL_POND_25 = LEVEL_POND_01 + MAX_POND_LEVELS-1,
		///////////////////////////////////////////////
		LEVEL_CAVES_01 = 64,
		LEVEL_CAVES_25 = LEVEL_CAVES_01 + MAX_CAVES_LEVELS-1,
		
		// === ENIGMA: PRECARGA === 
		// Hasta 89 n_mapas.
		MAX
	}
	
	/// <summary>
	/// -1 means unset. LoadLevel consumes customStartUpLevel on the next call and resets it to -1;
	/// customNextStartUpLevel is consumed on a later call, once customStartUpLevel is already -1.
	/// </summary>
	public int customStartUpLevel = -1;
	public int customNextStartUpLevel = -1;
	
	public MAP startUpLevel;	// Universal para cualquier .exe
	/// <summary>
	/// Indexed by scene id. The array holds references, so its entries must come filled from
	/// serialization before LoadLevel, IsMapAvailable or SetGameState read them.
	/// </summary>
	public T_MAPPATHS[] mapPaths = new T_MAPPATHS[(int)MAP.MAX];
	// === ENIGMA: PRECARGA ===
	int LoadingScreen_loadLevelIndex = -1;
	
	
	
	/// <summary>
	/// Per-level design data indexed by raw id, plus star thresholds per environment. It does not
	/// change at run time and is read by the lock, statistics and coupon logic.
	/// </summary>
	[Serializable]
	public class FixedDataClass
	{
		[Serializable]
		public class FixedDataLevel
		{
			public int        	minMapScore = 0;			// Puntos Minimos del nivel
		    public int          maxMapScore = 0;          	// Puntuacion Maxima del nivel
		    public int        	parMapTimeSeconds = 0;	 	// Tiempo par para obtener las estrellas		
			public int			starsSpecialLevel = 0;		// Estrellas necesarias para desbloquear el nivel. Si es O (Cero), no es un nivel especial.
			public int			numHighValueItems = 0;		// Número de items valiosos="cupones" que hay en cada mapa
			public MusicEnum	levelMusic;			//Indica la melodía de cada mapa
			public SFXEnum		levelSFX;			//Indica el ambiente sonoro de cada mapa
	        
			public FixedDataLevel()
			{
			}
		}
		
	    public FixedDataLevel[] Level;
		/// <summary>
		/// Indexed by ENVIRONMENT, with only three entries. IsMapLocked uses each value as the
		/// total-stars threshold for that environment's last level, and UpdateVariableData adds
		/// them into campStarsToUnlock (40+55+70 = 165 by default).
		/// </summary>
		public int[] starsNumberToUnlockEnv = {40,55,70};
		
		/// <summary>
		/// Creates all 75 entries so every raw id has an object even before inspector data replaces
		/// them.
		/// </summary>
		public FixedDataClass() // constructor
		{ 
			Level = new FixedDataLevel[MAX_LEVELS];
			
			for(int i=0;i<MAX_LEVELS;i++)
	        {
	            Level[i] = new FixedDataLevel();
	        }
		}
		
		/// <summary>
		/// Valid only for FOREST, POND and CAVES; any other value indexes past the three-entry
		/// array. DataManager.GetEnvStarsToUnlock filters out the other values first.
		/// </summary>
		public int GetEnvStarsToUnlock(ENVIRONMENT env)
		{
			return starsNumberToUnlockEnv[(int)env];
		}
		
		public int GetMinMapScores(int idRawLevel)
		{
			return Level[idRawLevel].minMapScore;
		}
		
		public int GetMaxMapScores(int idRawLevel)
		{
			return Level[idRawLevel].maxMapScore;
		}
		
		public int GetparMapTimeSeconds(int idRawLevel)
		{
			return Level[idRawLevel].parMapTimeSeconds;
		}
		
		public int GetNumHighValueItems(int idRawLevel)
		{
			return Level[idRawLevel].numHighValueItems;
		}
		
		public bool IsAnSpecialLevel(int idRawLevel)
		{
			return Level[idRawLevel].starsSpecialLevel>0;
		}
		
		public int GetSpecialLevelStars(int idRawLevel)
		{
			return Level[idRawLevel].starsSpecialLevel;
		}
	}
	
	// DATOS PERSISTENTES NO HARDCODED
	[Serializable]
	public class VariableDataClass
	{
		[Serializable]
		public class VariableDataLevel
		{
			public int		highScore = 0;				// Puntos del nivel
			public int	    starsNumber = 0; // Numero de estrellas que tiene este mapa. Por acabarlo se obtiene una. Las demás hay que solicitarlas.
			public bool		isAllHighValueItemsCollected;	// Indica si se han obtenido todos los cupones del nivel.
	        
			public VariableDataLevel()
			{
			}
		}
		
		[Serializable]
		public class Configuration
		{
			public bool unlockMode = false;	  			// Modo desbloquear niveles. Al activarlo desbloquea todos los niveles del juego.
	        public bool antialiasing = false;      		// Antialiasing
	        public float brightness = 0.5f;     		// Brillo del juego
	        public float sfxVol = 1.0f;         		// Volumen de los efectos especiales
	        public float musicVol = 1.0f;      	 		// Volumen de la música del juego
	        public bool musicOn = true;       			// Música ON/OFF
	        public bool vibration = true;       		// Vibración activada en el mando
	        public bool VSync = true;					// Sincro vertical
			public bool fullScreen = true;				// Pantalla completa
	        public int idResolution = 100000;			// 0=800x600, 1=1024x768, 2=1280x960, 3=1280x1024, 4=1920x1080, 100000=default
		}
		
		[Serializable]
		public class DebugMenuData
		{
			public bool godMode  = false;				// Modo dios
			public bool jetPack = false;					// JetPack de menengue
			public bool debugInfo = false;					// Indica si se mostrarán líneas de ayuda orientativas para la fijar las colisiones y los límites de cada mapa
		}
		
		/// <summary>
		/// Flag stored with the save data. Both reset methods clear it, and DataManager exposes it
		/// through GetDataInitalizedSw and SetDataInitalizedSw.
		/// </summary>
		public bool bInitialized;
		// Datos por nivel 
	    public VariableDataLevel[] Level = new VariableDataLevel[MAX_LEVELS];
		// Datos por ambiente.
		public long[]	envHighScore = new long[(int)ENVIRONMENT.NONEMAX];
		/// <summary>
		/// These arrays are sized by NONEMAX (3), so only FOREST, POND and CAVES are valid indices.
		/// The DataManager wrappers reject NONEMAX before reaching them.
		/// </summary>
		public int[]    envStarsNumber = new int[(int)ENVIRONMENT.NONEMAX]; 
		public int[]    envAverageStars = new int[(int)ENVIRONMENT.NONEMAX]; 
	    public bool[]   envUnlocked = new bool[(int)ENVIRONMENT.NONEMAX]; 
		public int[]    envPlayedLevels = new int[(int)ENVIRONMENT.NONEMAX]; 
		// Datos Generales de Campaña
		public long		campHighScore;
		public int		campStarsNumber;
		public int		campAverageStars;
		public int		campStarsToUnlock;
		public int		campPlayedLevels;
		// Datos de Configuración
		public Configuration GameConfig;
		// Datos del Menu Debug
		public DebugMenuData debugConfig;

		public void SetDataInitializedSw(bool swInit)
		{ this.bInitialized = swInit; }
		
		public bool GetDataInitializedSw()
		{ return this.bInitialized; }

		public long GetHighScore(int idRawLevel)
		{
			return Level[idRawLevel].highScore;
		}
		
		/// <summary>
		/// The long is cast into the int field. In C#'s default unchecked context, values beyond
		/// int range wrap instead of throwing.
		/// </summary>
		public void SetHighScore(int idRawLevel, long hs) 
		{
			Level[idRawLevel].highScore = (int)hs;
		} 
		
		public int GetStarsNumber(int idRawLevel) 
		{
			return Level[idRawLevel].starsNumber;
		}
		
		public void SetStarsNumber(int idRawLevel, int nStars) 
		{
			Level[idRawLevel].starsNumber = nStars;
		} 
		
		public bool GetIsAllHighValueItemsCollected(int idRawLevel)
		{
			return Level[idRawLevel].isAllHighValueItemsCollected;
		}
		
		public void SetIsAllHighValueItemsCollected(int idRawLevel, bool bAllHVCollected)
		{
			Level[idRawLevel].isAllHighValueItemsCollected = bAllHVCollected;
		}
		
		public long GetHighScore(ENVIRONMENT env)
		{
			return envHighScore[(int)env];	
		}
		
		public void SetHighScore(ENVIRONMENT env, long hs)
		{
			envHighScore[(int)env]= hs;	
		}
		
		public int GetStarsNumber(ENVIRONMENT env)
		{
			return envStarsNumber[(int)env];	
		}
		
		public void SetStarsNumber(ENVIRONMENT env, int nStars)
		{
			envStarsNumber[(int)env]=nStars;	
		}
		
		public int GetAverageStars(ENVIRONMENT env)
		{
			return envAverageStars[(int)env];	
		}
		
		public void SetAverageStars(ENVIRONMENT env, int nStars)
		{
			envAverageStars[(int)env]=nStars;	
		}
		
		public bool IsEnvUnlocked(ENVIRONMENT env)
		{
			return envUnlocked[(int)env];			
		}
		
		public void SetEnvUnlocked(ENVIRONMENT env, bool swLock)
		{
			envUnlocked[(int)env]=swLock;	
		}
		
		public int GetPlayedLevels(ENVIRONMENT env)
		{
			return envPlayedLevels[(int)env];			
		}
		
		public void SetPlayedLevels(ENVIRONMENT env, int nPlayed)
		{
			envPlayedLevels[(int)env]= nPlayed;	
		}
		
		public long GetCampHighScore()
		{
			return campHighScore;
		}
		
		public void SetCampHighScore(long hs)
		{
			campHighScore = hs;
		}
		
		public int GetCampStarsNumber()
		{
			return campStarsNumber;
		}
		
		public void SetCampStarsNumber(int nStars)
		{
			campStarsNumber = nStars;	
		}
		
		public int GetCampAverageStars()
		{
			return campAverageStars;			
		}
		
		public void SetCampAverageStars(int nStars)
		{
			campAverageStars = nStars;			
		}
		
		public int GetCampStarsToUnlock()
		{
			return campStarsToUnlock;			
		}
		
		public void SetCampStarsToUnlock(int nStars)
		{
			campStarsToUnlock = nStars;			
		}
		
		public int GetCampPlayedLevels()
		{
			return campPlayedLevels;			
		}
		
		public void SetCampPlayedLevels(int nPlayed)
		{
			campPlayedLevels = nPlayed;			
		}
		
		/// <summary>
		/// Clears only progress. GameConfig and debugConfig survive. The coupon flags are cleared
		/// too, which is why DataManager.ResetVariableData re-marks maps that have no coupons.
		/// </summary>
		public void ResetVariableData()
		{
			this.bInitialized = false;
			for (int i=0;i<MAX_LEVELS;i++)
			{
				Level[i].highScore = 0;
				Level[i].starsNumber = 0;
				Level[i].isAllHighValueItemsCollected = false;
			}
			
			for (int i=0;i<(int)ENVIRONMENT.NONEMAX;i++)
			{
				envHighScore[i] = 0;
				envStarsNumber[i] = 0;
				envAverageStars[i] = 0;
				envUnlocked[i] = false;
				envPlayedLevels[i] = 0;			
			}
			campHighScore = 0;
			campStarsNumber = 0;
			campAverageStars = 0;
			campStarsToUnlock = 0;
			campPlayedLevels = 0;
		}
		
		public void ResetVariableDataForTesting(int testingType)
		{
			ResetVariableData();
			
			// Seeds Unity's generator with the elapsed time truncated to whole seconds, so the
			// fake progress below varies between runs.
			UnityEngine.Random.seed = (int)Time.time;			
			if(testingType==1)	// Estado inicial con trial completado 
			{	
				this.bInitialized = false;
				// Type 1 fills raw ids 0..23, leaving forest's last level (raw 24) empty.
				for (int i=0;i<MAX_FOREST_LEVELS-1;i++)	// El nivel 25 es el especial.
				{
					// The int overload of Random.Range excludes its maximum, so stars are 2..4.
					// For example, 3 stars and a draw of 100000 give a score of 3*100000/5 =
					// 60000.
					int nStars = UnityEngine.Random.Range(2,5);
					this.Level[i].starsNumber = nStars;
					this.Level[i].highScore = nStars*UnityEngine.Random.Range(75000,250000)/5;				
				}			
			}
			
			if(testingType==2)	// Estado inicial con trial2 completado 
			{	
				this.bInitialized = false;
				// Type 2 fills raw ids 0..48, which covers all of forest and pond except pond's
				// last level (raw 49).
				for (int i=0;i<(MAX_FOREST_LEVELS+MAX_POND_LEVELS-1);i++)	// El nivel 25 de 1 es el especial y el fórmula, y el 26 del 2 solo es el especial.
				{
					int nStars = UnityEngine.Random.Range(2,5);
					this.Level[i].starsNumber = nStars;
					this.Level[i].highScore = nStars*UnityEngine.Random.Range(75000,250000)/5;				
				}			
			}
			
			if(testingType==3)	// Estado inicial con todo **excepto extras** completado 
			{	
				this.bInitialized = false;
				// Type 3 fills raw ids 0..73, which leaves only raw 74, the last caves level,
				// empty.
				for (int i=0;i<MAX_LEVELS-1;i++)	// El nivel 25 de 1 es el especial y el fórmula, y el 26 del 2 solo es el especial.
				{
					int nStars = UnityEngine.Random.Range(2,5);
					this.Level[i].starsNumber = nStars;
					this.Level[i].highScore = nStars*UnityEngine.Random.Range(75000,250000)/5;				
				}			
			}
			
			// Environment and campaign totals are zeroed again and left for UpdateVariableData to
			// rebuild from the fake per-level values.
			for(int i=0;i<(int)ENVIRONMENT.NONEMAX;i++)
			{
				this.envHighScore[i] = 0;
				this.envStarsNumber[i] = 0;
				this.envAverageStars[i] = 0;
				this.envUnlocked[i] = false;
				this.envPlayedLevels[i] = 0;			
			}
			this.campHighScore = 0;
			this.campStarsNumber = 0;
			this.campAverageStars = 0;
			this.campStarsToUnlock = 0;
			this.campPlayedLevels = 0;
		}
		
		/// <summary>
		/// The configuration accessors dereference GameConfig directly, so it must be populated by
		/// serialization or loading first.
		/// </summary>
		public float GetConfigBrightness()
		{ 
			return GameConfig.brightness; 
		}

		public void SetConfigBrightness(float value)
		{ 
			GameConfig.brightness = value; 
		}

		public bool GetConfigAntialiasing()
		{ 
			return GameConfig.antialiasing; 
		}

		public void SetConfigAntialiasing(bool value)
		{ 
			GameConfig.antialiasing = value; 
		}

		public bool GetConfigVSync()
		{ 
			return GameConfig.VSync; 
		}

		public void SetConfigVSync(bool value)
		{ 
			GameConfig.VSync = value; 
		}

		public float GetConfigSFXVol()
		{ 
			return GameConfig.sfxVol; 
		}

		public void SetConfigSFXVol(float vol)
		{ 
			GameConfig.sfxVol = vol; 
		}
		
		public float GetConfigMusicVol()
		{ 
			return GameConfig.musicVol; 
		}

		public void SetConfigMusicVol(float vol)
		{ 
			GameConfig.musicVol = vol; 
		}
		
		public bool GetConfigMusicFlag()
		{ 
			return GameConfig.musicOn; 
		}

		public void SetConfigMusicFlag(bool swMusic)
		{ 
			GameConfig.musicOn = swMusic; 
		}
		
		public bool GetConfigUnlockMode()
		{ 
			return GameConfig.unlockMode; 
		}

		public void SetConfigUnlockMode(bool swUnlock)
		{ 
			GameConfig.unlockMode = swUnlock; 
		}
		
		public bool GetConfigVibration()
		{ 
			return GameConfig.vibration; 
		}

		public void SetConfigVibration(bool swVib)
		{ 
			GameConfig.vibration = swVib; 
		}
		
		public bool GetConfigFullScreen()
		{ 
			return GameConfig.fullScreen; 
		}

		public void SetConfigFullScreen(bool sw)
		{ 
			GameConfig.fullScreen = sw; 
		}

		public int GetConfigResolution()
		{ 
			return GameConfig.idResolution; 
		}

		public void SetConfigResolution(int idRes)
		{ 
			GameConfig.idResolution = idRes; 
		}		
		
		public bool GetDebugDataGodMode()
		{ 
			return debugConfig.godMode; 
		}

		public void SetDebugDataGodMode(bool swGod)
		{ 
			debugConfig.godMode = swGod; 
		}
		
		public bool GetDebugDataJetPack()
		{ 
			return debugConfig.jetPack; 
		}

		public void SetDebugDataJetPack(bool swJetPack)
		{ 
			debugConfig.jetPack = swJetPack; 
		}	

		public bool GetDebugDataInfo()
		{ 
			return debugConfig.debugInfo; 
		}

		public void SetDebugDataInfo(bool swInfo)
		{ 
			debugConfig.debugInfo = swInfo; 
		}
	}
	
	[Serializable]
	public class GlobalGameDataClass
	{
		[Serializable]
		public class GlobalDataLevel
		{
			/// <summary>
			/// Best score per level across all players. DataManager.SetGlobalHighScore writes it
			/// through an int cast, just like the per-player score.
			/// </summary>
			public long		highScore;	    			// Puntuacion Maxima
			public int		timesPlayed;				// Numero total de veces jugados por todos los jugadores del nivel.
			
			public GlobalDataLevel()
			{
			}
		}
		
		/// <summary>
		/// Assigned only by Init. Every cheat-guarded mutator below dereferences it, so Init must
		/// run before any of them; DataManager.Awake does this first.
		/// </summary>
		private Pad m_pad;
	    public GlobalDataLevel[] Level = new GlobalDataLevel[MAX_LEVELS];
	    // Datos por ambiente.
		public long[] envHighScore = new long[(int)ENVIRONMENT.NONEMAX]; 
		// Caracteristicas del juego completo
		public long globalAccumulatedScore;				// Score acumulado total de todos los mapas. Se actualiza en cada partida.
		public long globalAccumulatedCollectedItems;	// Cristales totales en todos los mapas. Se actualiza en cada partida.
		public long globalAccumulatedRespawns;			// Respawns totales en todos los mapas. Se actualiza en cada partida.
		// Niveles jugados. Para evitar las estadísticas hardcodeadas.
		public int playedTrainingLevels;
		public int playedStandardLevels;
		public int playedSpecialLevels;
		public int playedFinalLevels;
		
		public int playedForestLevels;
		public int playedPondLevels;
		public int playedCavesLevels;
		
		public int playedLevels;
		public int playedStarLevels;

		// SLIDE-10 Mientras se juaga, se van acumulando las estrellas de los niveles 
		// jugados. Son parte de los datos del archivo .dat, pero no de la estructura
		// de los mapas, pues solo afectan a una partida, no se mantienen en ellos.
		public int[] globalAccumulatedLevelStars = new int[5];
		
		private Pad GetPad()
		{
			return m_pad;
		}
		
		public void Init(Pad pad)
		{
			m_pad = pad;
		}
		
		/// <summary>
		/// The Add and Set mutators silently do nothing while the Pad reports cheats in use, which
		/// keeps cheated runs out of the global totals. The getters are not guarded.
		/// </summary>
		public void AddScoreToAccumulatedScore(long score)
		{ 
			if( !GetPad().bIsUsingCheats )
				globalAccumulatedScore += score; 
		}
		
		public long GetAccumulatedGameScore()
		{ 
			return globalAccumulatedScore; 
		}
		
		public void SetAccumulatedGameScore(long accumScore)
		{ 
			if( !GetPad().bIsUsingCheats ) 
				globalAccumulatedScore = accumScore; 
		}
		
		public void AddCollectedItemsToAccumulatedCollectedItems(long collItems)
		{ 
			if( !GetPad().bIsUsingCheats ) 
				globalAccumulatedCollectedItems += collItems; 
		}
		
		public long GetCollectedItemsToAccumulatedCollectedItems()
		{ 
			return globalAccumulatedCollectedItems; 
		}
			
		public void SetCollectedItemsToAccumulatedCollectedItems(long accumCollItems)
		{ 
			if( !GetPad().bIsUsingCheats ) 
				globalAccumulatedCollectedItems = accumCollItems; 
		}			
		
		public void AddRespawnsToAccumulatedRespawns(long respawn)
		{ 
			if( !GetPad().bIsUsingCheats ) 
				globalAccumulatedRespawns += respawn; 
		}
		
		public long GetAccumulatedRespawns()
		{
			return globalAccumulatedRespawns; 
		}
		
		public void SetAccumulatedRespawns (long respawns)
		{ 
			if( !GetPad().bIsUsingCheats ) 
				globalAccumulatedRespawns = respawns; 
		}
		
		// === START SLIDE-10 ==========================================
		// Recuento acumulativo de cuantos mapas con n estrellas hay
		public void AddAccumulatedLevelStars(int numstars)
		{
			// Buckets are indexed by star count minus one, so finishing a level with 3 stars
			// increments element 2. Counts outside 1..5 are ignored, as are all calls while
			// cheating.
			if( !GetPad().bIsUsingCheats )
			{
				if( (numstars>=1) && (numstars<=5) )
					globalAccumulatedLevelStars[numstars-1]++;
			}
		}
		
		/// <summary>
		/// Returns -1 for star counts outside 1..5, so the caller can tell an invalid request apart
		/// from a bucket whose count is zero.
		/// </summary>
		public int GetAccumulatedLevelStars(int numstars)
		{
			if( (numstars>=1) && (numstars<=5) )
				return globalAccumulatedLevelStars[numstars-1];
			else
				return -1;
		}

		public void SetAccumulatedLevelStars(int numstars, int levelsValue)
		{
			if( !GetPad().bIsUsingCheats)
			{
				if( (numstars>=1) && (numstars<=5) )
					globalAccumulatedLevelStars[numstars-1] = levelsValue;
			}
		}
		
		public int GetPlayedTrainingLevels()
		{
			return playedTrainingLevels;
		}
		
		public void SetPlayedTrainingLevels(int played)
		{
			playedTrainingLevels = played;
		}
		
		public int GetPlayedStandardLevels()
		{
			return playedStandardLevels;
		}
		
		public void SetPlayedStandardLevels(int played)
		{
			playedStandardLevels = played;
		}
		
		public int GetPlayedSpecialLevels()
		{
			return playedSpecialLevels;
		}
		
		public void SetPlayedSpecialLevels(int played)
		{
			playedSpecialLevels = played;
		}
		
		public int GetPlayedFinalLevels()
		{
			return playedFinalLevels;
		}
		
		public void SetPlayedFinalLevels(int played)
		{
			playedFinalLevels = played;
		}	
		
		public int GetPlayedForestLevels()
		{
			return playedForestLevels;
		}
		
		public void SetPlayedForestLevels(int played)
		{
			playedForestLevels = played;
		}
		
		public int GetPlayedPondLevels()
		{
			return playedPondLevels;
		}
		
		public void SetPlayedPondLevels(int played)
		{
			playedPondLevels = played;
		}
		
		public int GetPlayedCavesLevels()
		{
			return playedCavesLevels;
		}
		
		public void SetPlayedCavesLevels(int played)
		{
			playedCavesLevels = played;
		}

		public int GetPlayedLevels()
		{
			return playedLevels;
		}
		
		public void SetPlayedLevels(int played)
		{
			playedLevels = played;
		}
		
		public int GetPlayedStarLevels()
		{
			return playedStarLevels;
		}
		
		public void SetPlayedStarLevels(int played)
		{
			playedStarLevels= played;
		}
		// === STOP SLIDE-10 ==========================================
	}
	
	/// <summary>
	/// These three containers come from serialization. Almost every accessor in this class
	/// dereferences them without a null check.
	/// </summary>
	public FixedDataClass fixedData;
	public VariableDataClass variableData;
	public GlobalGameDataClass globalGameData;
	
	/// <summary>
	/// Excluded from serialization and assigned in Start, which also adds the component when it is
	/// missing. Update's start-up wait and LoadLevel's silent save both read it.
	/// </summary>
	[NonSerialized] public SaveDataManager saveDataManager;

	[Serializable]
	public class TextManager
	{
		public string[]          gameTexts = new string[10];
		public string[]          platformTexts = new string[10];
	}
	
	public TextManager 		tManager;
	
	/// <summary>
	/// Looked up in Start among child objects. Every music call, including SetConfigMusicVol, needs
	/// Start to have run first.
	/// </summary>
	private Music musicManager;
	private WindowManager wManager;
	public GameObject PreCaching;

	/// <summary>
	/// Created in Awake and shared with globalGameData, so the gameplay input state and the cheat
	/// guard read the same Pad.
	/// </summary>
	Pad	m_pad;

	// Cursor
	public Texture2D CursorGameSpidy;
	public int CursorGameSizeX; 
	public int CursorGameSizeY;

	/// <summary>
	/// The order of steps matters. The Pad and globalGameData.Init come first because later steps
	/// may touch guarded data. Steam starts before the language is chosen because GetSystemLanguage
	/// asks Steam. The gameState from the inspector is applied last, through SetGameState.
	/// </summary>
	void Awake() 
	{
		m_pad = new Pad();
		globalGameData.Init(m_pad);
		
		// === ENIGMA - INTEGRACIÓN STEAMWORKS ===
		SteamInicialization();
		
		// === ENIGMA: FIX RESOLUCIÓN ===
		QualitySettings.SetQualityLevel(6);
		
		//Borramos el cursor del ratón para
		if (!Application.isEditor)
			Screen.showCursor = false;

		// Marks maps with zero coupons as fully collected. This needs fixedData's per-level data
		// to be present already.
		InitIsAllHighValueItemsCollectedForAllMap();

		wManager = GetComponent<WindowManager>();
	
		// Keeps this object, and the components fetched from it, alive across every
		// Application.LoadLevel call made below.
		DontDestroyOnLoad(this.gameObject);
		// === ENIGMA: ECP08 - LANGUAGE ===
		if(Application.isEditor)
		{
			// In the editor the inspector's language is applied as is, so developers can test any
			// language.
			Language.SwitchLanguage(editorLanguageLaunch);
		}else
		{
			// Press demo builds always start in English, whatever Steam reports.
			if(gameState == GameState.PressDemo)
			{
				Language.SwitchLanguage(LanguageCode.EN);
				editorLanguageLaunch = LanguageCode.EN;				
			}else
			{
				// GetSystemLanguage falls back to English when Steam is not initialized.
				// editorLanguageLaunch is overwritten in every branch, so GetLanguageCode reports
				// the language actually applied.
				SystemLanguage sl = GetSystemLanguage();
				switch( sl )
				{
				case SystemLanguage.English:
					Language.SwitchLanguage(LanguageCode.EN);
					editorLanguageLaunch = LanguageCode.EN;
					break;
				case SystemLanguage.French:
					Language.SwitchLanguage(LanguageCode.FR);	
					editorLanguageLaunch = LanguageCode.FR;
					break;
				case SystemLanguage.Italian:
					Language.SwitchLanguage(LanguageCode.IT);	
					editorLanguageLaunch = LanguageCode.IT;
					break;
				case SystemLanguage.German:		
					Language.SwitchLanguage(LanguageCode.DE);	
					editorLanguageLaunch = LanguageCode.DE;
					break;
				case SystemLanguage.Spanish:
					Language.SwitchLanguage(LanguageCode.ES);	
					editorLanguageLaunch = LanguageCode.ES;
					break;
				default:
					Language.SwitchLanguage(LanguageCode.EN);
					editorLanguageLaunch = LanguageCode.EN;
					break;
				}
			}
		}
		// === ENIGMA: ECP08 - LANGUAGE ===
		
		SetGameState(gameState);
	}
	
	// === ENIGMA: ECP08 - LANGUAGE ===
	public LanguageCode GetLanguageCode()
	{
		// Returns the language chosen in Awake, because Awake overwrites this field with whatever
		// it switched to.
		return editorLanguageLaunch;	
	}
	// === ENIGMA: ECP08 - LANGUAGE ===
	
	public Pad GetPad()
	{
		return m_pad;
	}
	
	/// <summary>
	/// Only the three playable environments have thresholds. Any other value returns -1 instead of
	/// indexing past fixedData's three-entry array.
	/// </summary>
	public int GetEnvStarsToUnlock(ENVIRONMENT env)
	{
		switch(env)
		{
		case ENVIRONMENT.FOREST:
			return fixedData.GetEnvStarsToUnlock(env);
		case ENVIRONMENT.POND:
			return fixedData.GetEnvStarsToUnlock(env);
		case ENVIRONMENT.CAVES:
			return fixedData.GetEnvStarsToUnlock(env);
		default:
			return -1;
		}
	}
	
	/// <summary>
	/// Runs after every Awake, so the music manager and the SaveDataManager are ready before the
	/// first Update starts waiting for saved data.
	/// </summary>
	void Start()
	{
		musicManager = GetComponentInChildren<Music>();		
		wManager = GetComponent<WindowManager>();
		
		// Any screen narrower than 16:9 is treated as 4:3. For example, 1024x768 gives 1.333 and
		// becomes AR43, while 1920x1080 gives exactly 1.777, which is not less, and becomes AR169.
		if( Camera.main.aspect < (16.0f/9.0f) )
			SpidyAspectRatio = ARatio.AR43;
		else
			SpidyAspectRatio = ARatio.AR169;
			
		// Inicialización a los valores actuales de estos parámetros:
		SetConfigFullScreen(Screen.fullScreen);
		// The settings start from what the engine is actually using, so the options menu shows the
		// real state before any saved configuration is applied.
		SetConfigAntialiasing( QualitySettings.antiAliasing == 0 ? false : true );
		SetConfigVSync( QualitySettings.vSyncCount == 0 ? false : true );

		// Adds the component and loads saved data only once. Update polls IsLoadingData on it
		// before loading the start-up scene.
		if( saveDataManager == null )
		{
			gameObject.AddComponent<SaveDataManager>();
			saveDataManager = GetComponent<SaveDataManager>();
			saveDataManager.LoadGameData();
		}
	}	
	
	/// <summary>
	/// In the editor this shows the Steam start-up log. It draws the in-game cursor only in a
	/// gameplay level, in game mode, with the mouse active and the pad not the last control used.
	/// </summary>
	void OnGUI()
	{
		if (Application.isEditor) 
			GUILayout.Label(status);
		
		if( ( GetCurrentRawLevel() >= 0 ) 
			&& Globals.game!=null
			&& Globals.game.GetPad().GetMode() == Pad.GAMEMODE
			&& m_pad.IsMouseInactive()==false
			&& m_pad.IsPadLastUsedControl()==false )
			{ 
				// Input.mousePosition has its origin at the bottom left and GUI rectangles at the
				// top left, so y is flipped and the texture centred on the pointer. A 32x32 cursor
				// at (100,50) on a 768-pixel screen is drawn at (84,702).
				GUI.DrawTexture( new Rect( Input.mousePosition.x-(CursorGameSizeX/2), Screen.height-Input.mousePosition.y -(CursorGameSizeY /2), CursorGameSizeX, CursorGameSizeY ), CursorGameSpidy);
			}
	}
	
	// === ENIGMA - INTEGRACIÓN STEAMWORKS ===	
	public void UpdateSteam()
	{
		// Called every frame by Update. Steam callbacks are pumped only once Steam has started.
		if( swSteamInitialized )
		{
			SteamRunCallbacks();
			// The IsWindowEnabled check stops the shutdown window from being reopened every frame.
			// Setting timeScale to 0 freezes gameplay until the player confirms, which runs
			// SteamExitGame and quits.
			if( SteamMustExitGame() && !GetWindowManager().IsWindowEnabled() )
			{
				Time.timeScale = 0;
				GetWindowManager().ShowWindow( Language.Get("STEAM_SHUTDOWN_REQUEST"), WindowManager.windowBackground.small, SteamExitGame, Language.Get("CONFIRMATION_ONCREATECAMPAIGN_ONOKTEXT"));
			}
		}
	}
	
	void SteamExitGame()
	{
		Application.Quit();
	}
	// === ENIGMA - INTEGRACIÓN STEAMWORKS ===
	
	public float GetConfigBrightness()
	{
		return variableData.GetConfigBrightness();
	}

	public void SetConfigBrightness(float value)
	{
		variableData.SetConfigBrightness(value);
	}

	public bool GetConfigAntialiasing()
	{
		return variableData.GetConfigAntialiasing();
	}

	public void SetConfigAntialiasing(bool value)
	{
		variableData.SetConfigAntialiasing(value);
	}

	public bool GetConfigVSync()
	{
		return variableData.GetConfigVSync();
	}

	public void SetConfigVSync(bool value)
	{
		variableData.SetConfigVSync(value);
	}

	public float GetConfigSFXVol()
	{
		return variableData.GetConfigSFXVol();
	}

	public void SetConfigSFXVol(float vol)
	{
		variableData.SetConfigSFXVol(vol);
	}
	
	public float GetConfigMusicVol()
	{
		return variableData.GetConfigMusicVol();
	}

	public void SetConfigMusicVol(float vol)
	{
		// The old volume is read before it is overwritten, because the restart decision below
		// compares the old value with the new one.
		float previousVol = GetConfigMusicVol();
		variableData.SetConfigMusicVol(vol);
		
		// Si se apaga totalmente la irritante musiquilla y 
		// se vuelven a prender, se resetea.
		musicManager.SetVolume(vol);
		// The current level's music restarts only when the volume crosses the threshold: from
		// below 0.01 to above zero, or from above 0.01 to exactly zero. Moving from 0.5 to 0.3
		// changes the volume only.
		if( vol>0.0f )
		{
			if( previousVol < 0.01f )
				musicManager.PlayCurrentLevelMusic();
		}else
		{
			if( previousVol > 0.01f )
				musicManager.PlayCurrentLevelMusic();
		}
	}
	
	public bool GetConfigMusicFlag()
	{
		return variableData.GetConfigMusicFlag();
	}

	public void SetConfigMusicFlag(bool swMusic)
	{
		variableData.SetConfigMusicFlag(swMusic);
	}
	
	public bool GetConfigUnlockMode()
	{
		return variableData.GetConfigUnlockMode();
	}

	public void SetConfigUnlockMode(bool swUnlock)
	{
		variableData.SetConfigUnlockMode(swUnlock);	
	}
	
	public bool GetConfigVibration()
	{
		return variableData.GetConfigVibration();
	}

	public void SetConfigVibration(bool swVib)
	{
		// Any vibration already running is stopped before vibration is disabled, so a rumble
		// cannot keep going after the option is turned off.
		if( !swVib )
			GetPad().StopVibration();
		GetPad().SetVibration(swVib);
		variableData.SetConfigVibration(swVib);
	}
	
	public bool GetConfigFullScreen()
	{
		return variableData.GetConfigFullScreen();
	}

	public void SetConfigFullScreen(bool sw)
	{
		variableData.SetConfigFullScreen(sw);
	}

	public int GetConfigResolution()
	{
		return variableData.GetConfigResolution();
	}

	public void SetConfigResolution(int idRes)
	{
		variableData.SetConfigResolution(idRes);
	}
	
	public bool IsGameUnlocked()
	{
		return GetConfigUnlockMode();
	}
	
	public bool GetDebugDataGodMode()
	{
		return variableData.GetDebugDataGodMode();
	}

	public void SetDebugDataGodMode(bool swGod)
	{
		variableData.SetDebugDataGodMode(swGod);
	}
	
	public bool GetDebugDataJetPack()
	{
		return variableData.GetDebugDataJetPack();
	}

	public void SetDebugDataJetPack(bool swJetPack)
	{
		variableData.SetDebugDataJetPack(swJetPack);
	}	
	
	public bool GetDebugDataInfo()
	{
		return variableData.GetDebugDataInfo();
	}

	public void SetDebugDataInfo(bool swInfo)
	{
		variableData.SetDebugDataInfo(swInfo);
	}	
	
	/// <summary>
	/// Maps the plugin's language code: 0 is English, 1 French, 2 Italian, 3 German and 4 Spanish.
	/// Any other code, or no Steam at all, gives English.
	/// </summary>
	SystemLanguage GetSystemLanguage() 
	{
        SystemLanguage sl = SystemLanguage.English;
		
		// === ENIGMA - INTEGRACIÓN STEAMWORKS ===
		if( swSteamInitialized )
		{
			switch( SteamGetLanguage() )
			{
			case 0: sl = SystemLanguage.English; break;
			case 1: sl = SystemLanguage.French; break;
			case 2: sl = SystemLanguage.Italian; break;
			case 3: sl = SystemLanguage.German; break;
			case 4: sl = SystemLanguage.Spanish; break;
			default: sl = SystemLanguage.English; break;
			}
		}else
			sl = SystemLanguage.English;            		

        return sl;
    }	
	
	//Actualizacion constante
	void Update() 
	{
		
		// The Pad is updated first each frame, so the idle time and control checks below see this
		// frame's input.
		if(m_pad!=null)
		{
			m_pad.Update();
		}

		//Detección de inactividad del menú
		// === ENIGMA: PRECARGA ===
		// Tiempo límite de inambición del usuario con la pantalla de sensor o checkpoints, volvemos al Main Menu, no necesariamente a 
		// la pantalla de inicio, el cual se supone quedará enterrado entre los ficheros y carpetas hasta su próxima precarga.
		if( (gameState == GameState.PressDemo) && !Application.isLoadingLevel
			&& ( (currentLevel.GetScnLevel()>=(int)MAP.LEVEL_FOREST_01) || (currentLevel.GetScnLevel()==(int)MAP.MENU_MAINMENU) ) )
		{
			// In press demo mode on the main menu or a gameplay scene, idling past
			// Max_Demo_Idle_Time restarts the timer. timeScale is set back to 1 in case a pause
			// froze it, and the press demo video is loaded. Outside those scenes the else branch
			// resets the timer every frame, so idle time never accumulates there.
			if( m_pad.GetIdleTime() > Max_Demo_Idle_Time )
			{				
				m_pad.ResetIdleTime();
				Time.timeScale = 1.0f;
				LoadLevel( (int)MAP.MENU_PRESSDEMOVIDEO );
			}
		}else{
			m_pad.ResetIdleTime();
		}

		// === ENIGMA: PRECARGA ===
		if( checkIsDataLoadFinished )
		{
			// checkIsDataLoadFinished starts as true and is cleared here, so the start-up scene is
			// loaded exactly once, on the first frame when no save load is in progress.
			if( saveDataManager == null || !saveDataManager.IsLoadingData() )
			{
				checkIsDataLoadFinished = false;
				// If an object named OBJ_TO_DELETE exists, it is destroyed, and a MENU_VIDEO
				// start-up is replaced by MENU_MAINMENU before startUpLevel is loaded.
				GameObject objToDelete = GameObject.Find("OBJ_TO_DELETE");
				if( objToDelete != null )
				{
					if( startUpLevel == MAP.MENU_VIDEO )
						startUpLevel = MAP.MENU_MAINMENU;
					Destroy(objToDelete);
				}
				LoadLevel( (int)startUpLevel );
			}
		}
		
		// === ENIGMA - INTEGRACIÓN STEAMWORKS ===
		UpdateSteam();
		// While the Steam overlay is open, game controls are disabled; they are re-enabled on the
		// first frame after it closes.
		if( swSteamInitialized )
		{
			if( SteamIsOverlayActivated() )
			{
				if( m_pad!=null )
					m_pad.SetControlsDisabled(true);
			}else
			{
				if( m_pad!=null )
					m_pad.SetControlsDisabled(false);
			}
		}
		
		// The platform-dependent refresh runs only between InitPCPDLevel and the next
		// ReleasePCPDLevel.
		if( swInitPCPDLevel )
			UpdatePCPDLevel();
	}
	
	// === ENIGMA - INTEGRACIÓN STEAMWORKS ===
	void OnDestroy()
	{
		// Vibration is turned off before shutdown so the controller is not left rumbling. Steam is
		// closed only if it was started.
		if( m_pad!=null )
			m_pad.SetVibration(false);
		
		if( swSteamInitialized )
		{
			SteamClose();
		}
	}
	// === ENIGMA - INTEGRACIÓN STEAMWORKS ===
	
	//Mediante indices establecidos en la nueva estructura del datamanager y el enum que lo referencia
	//Devolvemos una brujula a controlar global al juego.
	//Ayuda a normalizar el indiceado independientemente de la localización 3D por cada ambiente
	public int GetRawLevelId(ENVIRONMENT amb, int idEnvLevel)  
	{
		// Converts an environment and index to a raw id. POND 6 gives 25+6 = 31 and CAVES 24 gives
		// 74. CAVES 25 gives 75, which is not below MAX_LEVELS, so it returns -1, and NONEMAX also
		// gives -1.
		int id = -1;
		switch(amb)
		{
			case ENVIRONMENT.FOREST:
				id = idEnvLevel;
				break;
			case ENVIRONMENT.POND:
				id = MAX_FOREST_LEVELS + idEnvLevel;
				break;
			case ENVIRONMENT.CAVES:
				id = (MAX_FOREST_LEVELS+MAX_POND_LEVELS) + idEnvLevel;
				break;		
		}	
		if( id>=MAX_LEVELS) id=-1;
		return id;
	}
	
	public int GetCurrentRawLevel() 
	{
		return currentLevel.GetRawLevel();
	}
	
	public int GetCurrentEnvLevel() 
	{
		return currentLevel.GetEnvLevel();
	}
	
	public int GetCurrentScnLevel() 
	{
		return currentLevel.GetScnLevel();
	}
	
	public ENVIRONMENT GetCurrentEnv() 
	{
		return currentLevel.GetEnv();
	}
	
	public void SetCurrentLevelAccomplish(bool flag)
	{
		currentLevel.SetScnAccomplished(flag);
	}
	
	public int GetPrevRawLevel() 
	{
		return previousLevel.GetRawLevel();
	}
	
	public int GetPrevEnvLevel() 
	{
		return previousLevel.GetEnvLevel();
	}
	
	public int GetPrevScnLevel() 
	{
		return previousLevel.GetScnLevel();
	}
	
	public ENVIRONMENT GetPrevEnv() 
	{
		return previousLevel.GetEnv();
	}
	
	public bool IsPrevLevelAccomplished()
	{
		return previousLevel.IsScnAccomplished();
	}
	
	/// <summary>
	/// No bounds check: idRaw must be 0..74, or the array access throws.
	/// </summary>
	public MusicEnum GetMusicEnum(int idRaw)
	{
		return fixedData.Level[idRaw].levelMusic;
	}
	
	public void PlayMusic()
	{
		musicManager.PlayCurrentLevelMusic();
	}
	
	public void StopMusic()
	{
		musicManager.StopMusic();
	}
	
	public void PauseMusic()
	{
		musicManager.PauseMusic();
	}
	
	public void ResumeMusic()
	{
		musicManager.ResumeMusic();
	}
	
	public SFXEnum GetSFXEnum(int idRaw)
	{
		return fixedData.Level[idRaw].levelSFX;
	}
	
	public WindowManager GetWindowManager()
	{
		return wManager;
	}
	
	public bool GetDataInitalizedSw()
	{
		return variableData.GetDataInitializedSw();
	}
	
	public void SetDataInitalizedSw(bool swInit)
	{
		variableData.SetDataInitializedSw(swInit);
	}
	
	public void ResetVariableData()
	{
		// The order matters: the reset clears every coupon flag, then maps without coupons are
		// marked complete again.
		variableData.ResetVariableData();
		InitIsAllHighValueItemsCollectedForAllMap();
	}
	
	public void ResetVariableDataForTesting(int testingType)
	{
		variableData.ResetVariableDataForTesting(testingType);
		InitIsAllHighValueItemsCollectedForAllMap();
	}
	
	// === ENIGMA - ECP06 ===
	public void SetInGameHighScore(long hsCandidate)
	{
		// Records only improvements, and only inside a gameplay level (raw id 0..74). With a
		// stored 5000 and a candidate of 7000, the personal score becomes 7000, and the global
		// score rises too if it was below 7000.
		int idRaw = currentLevel.GetRawLevel();
		if( ( (idRaw>=0) && (idRaw<MAX_LEVELS) ) && ( variableData.GetHighScore(idRaw) < hsCandidate ) )
		{
			variableData.SetHighScore(idRaw, hsCandidate);
			// SetGlobalHighScore ignores writes while cheats are active, but the personal record
			// above is still raised.
			if(GetGlobalHighScore(idRaw) < hsCandidate)
			{
				SetGlobalHighScore(idRaw, hsCandidate);
			}
		}
	}
	
	public long GetInGameHighScore()
	{
		int idRaw = currentLevel.GetRawLevel();
		if( ( (idRaw>=0) && (idRaw<MAX_LEVELS) ) )
		{
			return variableData.GetHighScore(idRaw);
		}
		return -1;
	}
	
	public void SetInGameStarsNumber(int nStarsCandidate)
	{
		int idRaw = currentLevel.GetRawLevel();
		// The stars for a level only ever increase through this path; a lower candidate is
		// ignored.
		if( ( (idRaw>=0) && (idRaw<MAX_LEVELS) ) && ( variableData.GetStarsNumber(idRaw) < nStarsCandidate ) )
		{
			variableData.SetStarsNumber(idRaw, nStarsCandidate);
		}

	}
	
	//ENIGMA - SLIDE-11
	public void SetNumHighValueItemsCollected(int numHVItemsColl)
	{
		// The passed count is not what is compared: the check uses Globals.mapInfoData's collected
		// count against the level's fixed total. The flag is only ever set here, never cleared.
		int idRaw = currentLevel.GetRawLevel();
		if( (idRaw>=0) && (idRaw<MAX_LEVELS) )
		{
			bool isAllHVItemsColl = (Globals.mapInfoData.numHighValueCollectedItems == fixedData.GetNumHighValueItems(idRaw));
			if( isAllHVItemsColl && !variableData.GetIsAllHighValueItemsCollected(idRaw))
			{
				variableData.SetIsAllHighValueItemsCollected(idRaw,isAllHVItemsColl);
			}
		}
	}
	
	void InitIsAllHighValueItemsCollectedForAllMap()
	{
		// Maps whose fixed coupon count is zero start as complete, because nothing could ever set
		// their flag through SetNumHighValueItemsCollected.
		for(int idRaw=0;idRaw<MAX_LEVELS;idRaw++)
		{
			if(fixedData.GetNumHighValueItems(idRaw)==0)
			{
				variableData.SetIsAllHighValueItemsCollected(idRaw,true);	
			}
		}
	}
	
	/// <summary>
	/// Returns 0 outside gameplay, whereas GetInGameHighScore returns -1 in the same case.
	/// </summary>
	public int GetInGameStarsNumber()
	{
		int idRaw = currentLevel.GetRawLevel();
		if( ( (idRaw>=0) && (idRaw<MAX_LEVELS) ) )
		{
			return variableData.GetStarsNumber(idRaw);
		}
		return 0;
	}
	
	public long GetHighScore(ENVIRONMENT env, int idEnvLevel)
	{
		int idRaw = GetRawLevelId(env,idEnvLevel); 
		if( ( (idRaw>=0) && (idRaw<MAX_LEVELS) ) )
		{
			return variableData.GetHighScore(idRaw);
		}
		return -1;
	}	
	
	public int GetStarsNumber(ENVIRONMENT env, int idEnvLevel)
	{
		int idRaw = GetRawLevelId(env,idEnvLevel); 
		if( ( (idRaw>=0) && (idRaw<MAX_LEVELS) ) )
		{
			return variableData.GetStarsNumber(idRaw);
		}
		return 0;
	}
	
	/// <summary>
	/// A level is special when fixedData requires more than zero stars to unlock it. An invalid
	/// environment or index gives false.
	/// </summary>
	public bool IsSpecialLevel(ENVIRONMENT env, int idEnvLevel)
	{
		int idRaw = GetRawLevelId(env,idEnvLevel); 
		if( ( (idRaw>=0) && (idRaw<MAX_LEVELS) ) )
		{
			// Si las estrellas necesarias para activarlo son 0, no es especial.
			if(fixedData.Level[idRaw].starsSpecialLevel > 0)
				return true;
			else
				return false;
		}
		return false;
	}

	public void AddScoreToAccumulatedScore(long newScore)
	{
		globalGameData.AddScoreToAccumulatedScore(newScore);
	}
	
	public long GetAccumulatedGameScore()
	{
		return globalGameData.GetAccumulatedGameScore();			
	}
	
	public void SetAccumulatedGameScore(long accumulatedScore)
	{
		globalGameData.SetAccumulatedGameScore(accumulatedScore);			
	}
	
	public void AddCollectedItemsToAccumulatedCollectedItems(long collItems)
	{
		globalGameData.AddCollectedItemsToAccumulatedCollectedItems(collItems);
	}
	
	public long GetCollectedItemsToAccumulatedCollectedItems()
	{
		return globalGameData.GetCollectedItemsToAccumulatedCollectedItems();			
	}
	
	public void SetCollectedItemsToAccumulatedCollectedItems(long accumCollItems)
	{
		globalGameData.SetCollectedItemsToAccumulatedCollectedItems(accumCollItems);			
	}
	
	public void AddRespawnsToAccumulatedRespawns(long respawns)
	{
		globalGameData.AddRespawnsToAccumulatedRespawns(respawns);
	}
	
	public long GetGlobalAccumulatedRespawns()
	{
		return globalGameData.GetAccumulatedRespawns();			
	}
	
	public void SetGlobalAccumulatedRespawns(long accumRespawns)
	{
		globalGameData.SetAccumulatedRespawns(accumRespawns);			
	}
	
	public void AddGlobalAccumulatedLevelStars(int numstars)
	{
		globalGameData.AddAccumulatedLevelStars(numstars);
	}
	
	public int GetGlobalAccumulatedLevelStars(int numstars)
	{
		return globalGameData.GetAccumulatedLevelStars(numstars);
	}
	
	public void SetGlobalAccumulatedLevelStars(int numstars, int levelsValue)
	{
		globalGameData.SetAccumulatedLevelStars(numstars, levelsValue);
	}

	#region GlobalGameData HighScore
	/// <summary>
	/// No bounds check, unlike the overload taking an environment and index, so idRawLevel must be
	/// 0..74.
	/// </summary>
	public long GetGlobalHighScore(int idRawLevel)
	{
		return globalGameData.Level[idRawLevel].highScore;
	}
	
	public void SetGlobalHighScore(int idRawLevel, long hs) 
	{
		// Blocked while cheating, and the long is narrowed to int as it is stored.
		if( !GetPad().bIsUsingCheats )
			globalGameData.Level[idRawLevel].highScore = (int)hs;
	}
	
	public long GetGlobalHighScore(ENVIRONMENT env, int idEnvLevel)
	{
		int idRaw = GetRawLevelId(env, idEnvLevel); 
		if( ( (idRaw>=0) && (idRaw<MAX_LEVELS) ) )
		{
			return GetGlobalHighScore(idRaw);
		}
		return -1;
	}
	
	public long GetGlobalHighScore(ENVIRONMENT env)
	{
		return globalGameData.envHighScore[(int)env];	
	}
	
	public void SetGlobalHighScore(ENVIRONMENT env, long hs)
	{
		globalGameData.envHighScore[(int)env]= hs;	
	}
	#endregion
	
	public void AddGlobalLevelTimesPlayed(int idRawLevel)
	{
		// The per-level play counter is frozen while cheats are active.
		if( !GetPad().bIsUsingCheats )
			globalGameData.Level[idRawLevel]. timesPlayed++ ;
	}
	
	public int GetGlobalLevelTimesPlayed(int idRawLevel)
	{
		return globalGameData.Level[idRawLevel].timesPlayed;
	}
	
	public void SetGlobalLevelTimesPlayed(int idRawLevel, int times)
	{
		if( !GetPad().bIsUsingCheats )
			globalGameData.Level[idRawLevel]. timesPlayed = times;
	}
	
	public int GetGlobalLevelTimesPlayed(ENVIRONMENT env, int idEnvLevel)
	{
		int idRaw = GetRawLevelId(env, idEnvLevel); 
		if( ( (idRaw>=0) && (idRaw<MAX_LEVELS) ) )
		{
			return GetGlobalLevelTimesPlayed(idRaw);
		}
		return -1;
	}

	public int GetGlobalPlayedTrainingLevels()
	{
		return globalGameData.GetPlayedTrainingLevels();			
	}
	
	public void SetGlobalPlayedTrainingLevels(int played)
	{
		globalGameData.SetPlayedTrainingLevels(played);			
	}
	
	public int GetGlobalPlayedStandardLevels()
	{
		return globalGameData.GetPlayedStandardLevels();			
	}
	
	public void SetGlobalPlayedStandardLevels(int played)
	{
		globalGameData.SetPlayedStandardLevels(played);			
	}
	
	public int GetGlobalPlayedSpecialLevels()
	{
		return globalGameData.GetPlayedSpecialLevels();						
	}
	
	public void SetGlobalPlayedSpecialLevels(int played)
	{
		globalGameData.SetPlayedSpecialLevels(played);			
	}
	
	public int GetGlobalPlayedFinalLevels()
	{
		return globalGameData.GetPlayedFinalLevels();			
	}
	
	public void SetGlobalPlayedFinalLevels(int played)
	{
		globalGameData.SetPlayedFinalLevels(played);			
	}	
	
	public int GetGlobalPlayedForestLevels()
	{
		return globalGameData.GetPlayedForestLevels();			
	}
	
	public void SetGlobalPlayedForestLevels(int played)
	{
		globalGameData.SetPlayedForestLevels(played);			
	}
	
	public int GetGlobalPlayedPondLevels()
	{
		return globalGameData.GetPlayedPondLevels();			
	}
	
	public void SetGlobalPlayedPondLevels(int played)
	{
		globalGameData.SetPlayedPondLevels(played);			
	}
	
	public int GetGlobalPlayedCavesLevels()
	{
		return globalGameData.GetPlayedCavesLevels();			
	}
	
	public void SetGlobalPlayedCavesLevels(int played)
	{
		globalGameData.SetPlayedCavesLevels(played);			
	}
	
	public void SetGlobalPlayedEnvLevels(ENVIRONMENT env, int played)
	{
		// Only the three playable environments have a counter; any other value is ignored.
		switch(env)
		{
		case ENVIRONMENT.FOREST:
			SetGlobalPlayedForestLevels(played);
			break;
		case ENVIRONMENT.POND:
			SetGlobalPlayedPondLevels(played);
			break;
		case ENVIRONMENT.CAVES:
			SetGlobalPlayedCavesLevels(played);
			break;
		}
	}
	
	public int GetGlobalPlayedLevels()
	{
		return globalGameData.GetPlayedLevels();			
	}
	
	public void SetGlobalPlayedLevels(int played)
	{
		globalGameData.SetPlayedLevels(played);			
	}
	
	public int GetGlobalPlayedStarLevels()
	{
		return globalGameData.GetPlayedStarLevels();			
	}
	
	public void SetGlobalPlayedStarLevels(int played)
	{
		globalGameData.SetPlayedStarLevels(played);			
	}
	
	public long GetHighScore(ENVIRONMENT env)
	{
		// The environment wrappers reject NONEMAX, which would index past the three-entry arrays,
		// and return 0 or do nothing instead.
		if(env!= ENVIRONMENT.NONEMAX)
		{
			return variableData.GetHighScore(env);
		}
		return 0;	
	}
	
	public void SetHighScore(ENVIRONMENT env, long hs)
	{
		if(env!= ENVIRONMENT.NONEMAX)
		{
			variableData.SetHighScore( env, hs );
		}
	}
	
	public int GetStarsNumber(ENVIRONMENT env)
	{
		if(env != ENVIRONMENT.NONEMAX)
		{
			return variableData.GetStarsNumber(env);
		}
		return 0;	
	}
	
	public void SetStarsNumber(ENVIRONMENT env, int nStars)
	{
		if(env != ENVIRONMENT.NONEMAX)
		{
			variableData.SetStarsNumber(env, nStars);
		}
	}
	
	public int GetAverageStars(ENVIRONMENT env)
	{
		if(env != ENVIRONMENT.NONEMAX)
		{
			return variableData.GetAverageStars(env);
		}
		return 0;				
	}
	
	public void SetAverageStars(ENVIRONMENT env, int nStars)
	{
		if(env != ENVIRONMENT.NONEMAX)
		{
			variableData.SetAverageStars(env, nStars);
		}		
	}
	
	public bool IsEnvUnlocked(ENVIRONMENT env)
	{
		if(env != ENVIRONMENT.NONEMAX)
		{
			return variableData.IsEnvUnlocked(env);			
		}		
		// NONEMAX is reported as unlocked, so non-gameplay scenes never appear locked.
		return true;
	}
	
	public void SetEnvUnlocked(ENVIRONMENT env, bool swLock)
	{
		if(env != ENVIRONMENT.NONEMAX)
		{
			variableData.SetEnvUnlocked(env, swLock);
		}		
	}
	
	public int GetPlayedLevels(ENVIRONMENT env)
	{
		if(env != ENVIRONMENT.NONEMAX)
		{
			return variableData.GetPlayedLevels(env);			
		}
		return 0;			
	}
	
	public void SetPlayedLevels(ENVIRONMENT env, int nPlayed)
	{
		if(env != ENVIRONMENT.NONEMAX)
		{
			variableData.SetPlayedLevels(env, nPlayed);
		}
	}
	
	public long GetCampHighScore()
	{
		return variableData.GetCampHighScore();
	}
	
	public void SetCampHighScore(long hs)
	{
		variableData.SetCampHighScore(hs);
	}
	
	public int GetCampStarsNumber()
	{
		return variableData.GetCampStarsNumber();
	}
	
	public void SetCampStarsNumber(int nStars)
	{
		variableData.SetCampStarsNumber(nStars);		
	}
	
	public int GetCampAverageStars()
	{
		return variableData.GetCampAverageStars();			
	}
	
	public void SetCampAverageStars(int nStars)
	{
		variableData.SetCampAverageStars(nStars);				
	}
	
	public int GetCampStarsToUnlock()
	{
		return variableData.GetCampStarsToUnlock();			
	}
	
	public void SetCampStarsToUnlock(int nStars)
	{
		variableData.SetCampStarsToUnlock(nStars);				
	}
	
	public int GetCampPlayedLevels()
	{
		return variableData.GetCampPlayedLevels();			
	}
	
	public void SetCampPlayedLevels(int nPlayed)
	{
		variableData.SetCampPlayedLevels(nPlayed);				
	}	
	
	/// <summary>
	/// Rebuilds every derived total from the per-level records: per-environment and campaign score,
	/// stars, played levels, averages and star thresholds, environment unlocks, and then the global
	/// play statistics. IsMapLocked reads the environment star totals written here, so they are
	/// stale until this has run.
	/// </summary>
	public void UpdateVariableData()
	{
		int campPlayed = 0;
		// The campaign totals are zeroed first because the loop below adds each environment onto
		// the current value.
		SetCampHighScore(0);
		SetCampStarsNumber(0);
		SetCampAverageStars(0);
		SetCampStarsToUnlock(0);
		SetCampPlayedLevels(0);

		for(ENVIRONMENT env = ENVIRONMENT.FOREST;env<ENVIRONMENT.NONEMAX;env++)
		{
			long envScore = 0;
			int  envStars = 0;
			int  nLevels = 0;
			
			// MAX_FOREST_LEVELS bounds every environment; this works because all three
			// environments have 25 levels.
			for(int idEnvLevel=0;idEnvLevel<MAX_FOREST_LEVELS;idEnvLevel++)
			{
				// Only levels with at least one star count. Forest 0..4 (25/5 = 5) and each
				// environment's last index (24) are left out of the score, stars and played count.
				if(GetStarsNumber(env,idEnvLevel)>0)
				{
					// El nivel de trial (0,1,2,3 y 4) SEA el que sea no se tendrá en cuenta en las estadísticas.
					if(env==ENVIRONMENT.FOREST && idEnvLevel<MAX_FOREST_LEVELS/5)
						continue;
						
					// El nivel 25 o valor 24, es el especial
					if(idEnvLevel==MAX_FOREST_LEVELS-1)
						continue;
					
					envScore += GetHighScore(env, idEnvLevel);
					envStars += GetStarsNumber(env,idEnvLevel);
					nLevels++;
				}
			}
			
			SetHighScore(env, envScore);
			SetStarsNumber(env, envStars);
			SetPlayedLevels(env, nLevels);
			
			// Integer division, so 62 stars over 19 levels gives 3. An environment with no counted
			// levels averages 0 instead of dividing by zero.
			if(nLevels!=0)
				SetAverageStars(env, envStars / nLevels );
			else
				SetAverageStars(env, 0 );
			
			campPlayed += nLevels;
			
			SetCampHighScore( GetCampHighScore()+GetHighScore(env) );
			SetCampStarsNumber( GetCampStarsNumber()+GetStarsNumber(env) );
			SetCampPlayedLevels( GetCampPlayedLevels()+GetPlayedLevels(env) );
			// The per-environment averages are added here only temporarily; the value is
			// overwritten after the loop.
			SetCampAverageStars( GetCampAverageStars()+GetAverageStars(env) );
			SetCampStarsToUnlock( GetCampStarsToUnlock()+GetEnvStarsToUnlock(env) );
			
			// Unlock mode opens every environment. Otherwise forest is always open, pond opens
			// once forest's last level has any star, and caves opens once pond's last level has
			// any star.
			if(IsGameUnlocked())
			{
				SetEnvUnlocked(env, true);				
			}
			else
			{
				switch(env)
				{
				case ENVIRONMENT.FOREST:
					SetEnvUnlocked(env, true);	
					break;
				case ENVIRONMENT.POND:
					if(GetStarsNumber(ENVIRONMENT.FOREST,MAX_FOREST_LEVELS-1)>0)
						SetEnvUnlocked(env, true);	
					else
						SetEnvUnlocked(env, false);
					break;
				case ENVIRONMENT.CAVES:
					if(GetStarsNumber(ENVIRONMENT.POND,MAX_POND_LEVELS-1)>0)
						SetEnvUnlocked(env, true);	
					else
						SetEnvUnlocked(env, false);	
					break;
				}				
			}			
		}
		
		if(campPlayed!=0)
		{
			// The campaign average is recomputed from total stars over total counted levels. For
			// example, 150 stars over 45 levels gives 3.
			SetCampAverageStars(GetCampStarsNumber() / campPlayed);
		}
		else
		{
			SetCampAverageStars(0);
		}

		// Globalstats
		
		int tPlayed = 0;
		int sPlayed = 0;
		int pPlayed = 0;
		int fPlayed = 0;
		int stPlayed = 0;
		// The second pass builds global statistics from every level's play count, including levels
		// that were never played.
		for(ENVIRONMENT env = ENVIRONMENT.FOREST;env<ENVIRONMENT.NONEMAX;env++)
		{
			long envScore = 0;
			int  envPlayed = 0;
			for(int idEnvLevel=0;idEnvLevel<MAX_FOREST_LEVELS;idEnvLevel++)
			{
				// Each level's plays go to exactly one bucket, checked in order: forest 0..4 are
				// training, index 24 is final even when it is also special, levels that need stars
				// are special, and the rest are standard.
				envPlayed += GetGlobalLevelTimesPlayed(env,idEnvLevel);
				if(env==ENVIRONMENT.FOREST && idEnvLevel<MAX_FOREST_LEVELS/5)
				{
					tPlayed += GetGlobalLevelTimesPlayed(env,idEnvLevel);
				}
				else
				if(idEnvLevel==MAX_FOREST_LEVELS-1)
				{
					fPlayed += GetGlobalLevelTimesPlayed(env,idEnvLevel);
				}else
				if(IsSpecialLevel(env,idEnvLevel)==true)
				{
					sPlayed += GetGlobalLevelTimesPlayed(env,idEnvLevel);
				}else
				{
					pPlayed += GetGlobalLevelTimesPlayed(env,idEnvLevel);
				}
				
				// The environment score and stPlayed count only levels played at least once,
				// leaving out training and final levels, just as the first pass does.
				if(GetGlobalLevelTimesPlayed(env,idEnvLevel)>0)
				{
					// El nivel de trial (0,1,2,3 y 4) SEA el que sea no se tendrá en cuenta en las estadísticas.
					if(env==ENVIRONMENT.FOREST && idEnvLevel<MAX_FOREST_LEVELS/5)
						continue;
						
					// El nivel 25 o valor 24, es el especial
					if(idEnvLevel==MAX_FOREST_LEVELS-1)
						continue;
					
					envScore += GetGlobalHighScore(env, idEnvLevel);
					stPlayed += GetGlobalLevelTimesPlayed(env,idEnvLevel);
				}
			}
			SetGlobalHighScore(env, envScore);
			SetGlobalPlayedEnvLevels(env, envPlayed);
		}
		SetGlobalPlayedTrainingLevels( tPlayed );
		SetGlobalPlayedStandardLevels( pPlayed );
		SetGlobalPlayedSpecialLevels( sPlayed );
		SetGlobalPlayedFinalLevels( fPlayed );
		
		// The total is the sum of the four buckets, so every play of every level is counted once.
		SetGlobalPlayedLevels( tPlayed+pPlayed+sPlayed+fPlayed );
		SetGlobalPlayedStarLevels( stPlayed );
	
	}
	
	//////////////////////////////////////////////
	//		METODOS DEL DATA MANAGER	
	//////////////////////////////////////////////	
	//	Solicitud de carga y descarga de niveles
	
	//Cancecion de carga asincrona de niveles
	public bool LoadLevel(int LevelIndex)
	{	
		//La siguiente opción nunca debería pasar, es una medida paliativa para
		//cuando el cargador se indexa con un identificador invalido accedido desde el datamanager,
		//aun así el editor se quejará pues el identificador no se corresponde con ninguna escena creada.
		if(LevelIndex==0) return false;
		
		// === ENIGMA: PRECARGA ===
		if(customStartUpLevel == -1 && customNextStartUpLevel != -1)
		{
			// Only when no one-shot start-up level is pending is the "next" override used. The
			// loading-screen entry is repointed to build index 1 and the target to build index 3.
			LevelIndex = customNextStartUpLevel;
			mapPaths[(int)MAP.MENU_LOADSCREEN].idUnity = 1;
			mapPaths[customNextStartUpLevel].idUnity = 3;
			customNextStartUpLevel = -1;
		}	
		
			// A one-shot start-up override replaces the requested scene, repoints the loading
			// screen to build index 1 and the target to build index 2, and is then cleared.
			if(customStartUpLevel != -1)
			{
				LevelIndex = customStartUpLevel;
				mapPaths[(int)MAP.MENU_LOADSCREEN].idUnity = 1;
				mapPaths[customStartUpLevel].idUnity = 2;
				customStartUpLevel = -1;
			}
			
			
		
		//En caso de no haber sido configurado el mapa para su carga,
		//abortamos tal operación.
		if(mapPaths[LevelIndex].idUnity == -1)
		{
			return false;
		}
		
		// Reached only for scenes with a configured build index. Music is stopped before any scene
		// change.
		StopMusic();
		// === ENIGMA - ECP06 ===
		// Cambio en el RichPresence
		RichPresence.PresenceID id = RichPresence.PresenceID.PRESENCE_MAIN_MENU;
		// Scene ids from the first forest level up report "playing"; everything below reports the
		// main menu presence.
		if(LevelIndex >= (int)MAP.LEVEL_FOREST_01)
		{
			id = RichPresence.PresenceID.PRESENCE_PLAYING_GAME;
		}
		// === ENIGMA - ECP07 === Steam no siempre inicializado
		RichPresence presence = GetComponent<RichPresence>();
		presence.SetPresence((uint)0,id);
		
		// The platform-dependent object list belongs to the scene being left, so it is cleared
		// before the new scene registers its own objects.
		ReleasePCPDLevel();
		
		// Cualquier mapa del juego que no sea MAIN MENU o CAMP SCREEN volvemos a pasar por la pantalla de carga.
		if(LevelIndex >= (int)MAP.LEVEL_FOREST_01 || LevelIndex == (int)MAP.MENU_MAINMENU)
		{	
			//Si el mapa es en el que se está ya no se guarda de nuevo
			if(GetCurrentRawLevel() >= 0 || (GetCurrentScnLevel()>=(int)MAP.MENU_ENVIRONMENTFORESTVIDEO && GetCurrentScnLevel()<=(int)MAP.MENU_ENVIRONMENTENDINGVIDEO) )
			{
				// A silent save runs only when leaving a gameplay level or one of the environment
				// videos (scene ids 6..9).
				if(saveDataManager!=null)
				{	
					// === ENIGMA - ECP06 ===
					// Guardado silencioso.
					saveDataManager.SaveGameData(true);
				}
			}
		
			Application.backgroundLoadingPriority = ThreadPriority.Low;
			// Only the loading-screen scene loads here. The real target is loaded later by
			// Loading_Screen_Load, from LoadingScreen_loadLevelIndex.
			Application.LoadLevel(mapPaths[(int)MAP.MENU_LOADSCREEN].idUnity);
			// previousLevel copies the old currentLevel before it changes, and currentLevel
			// already describes the target while the loading screen is shown.
			previousLevel.GetDataFrom(currentLevel);
			currentLevel.SetLevel(LevelIndex);
			
			// === ENIGMA - TRACKING VERSIONES ===
			if(gameState == GameState.Trial)
			{
				// In Trial, a request for scene 25 makes the loading screen load scene id 11 and
				// 32 loads 12, while currentLevel still records the requested scene.
				if(LevelIndex == 25)
				{
					LoadingScreen_loadLevelIndex = 11;
				}else if(LevelIndex == 32)
				{
					LoadingScreen_loadLevelIndex = 12;
				}else
					LoadingScreen_loadLevelIndex = LevelIndex;
			}else
				LoadingScreen_loadLevelIndex = LevelIndex;
			
			return true;
		}
		else
		{
			// Menus and videos other than the main menu load directly, with no loading screen and
			// no save.
			previousLevel.GetDataFrom(currentLevel);
			currentLevel.SetLevel(LevelIndex);
			Application.LoadLevel(mapPaths[LevelIndex].idUnity);		
		}
			
		return true;//Si el mapa no estaba activo
	}
	
	public void ReloadCurrentLevel()
	{
		// Resumes a paused game before reloading, so the reloaded scene does not start paused.
		if(Globals.game)
		{
			Globals.game.ResumeGame();			
		}
		
		// Reloads through currentLevel's scene id, so the current and previous level records stay
		// unchanged.
		Application.LoadLevel(mapPaths[currentLevel.GetScnLevel()].idUnity);
	}
	
	// === ENIGMA: PRECARGA ===
	public IEnumerator Loading_Screen_Load()
    {
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		// Uses the index left by LoadLevel and clears it at once, so each LoadLevel through the
		// loading screen pairs with exactly one run of this coroutine.
		AsyncOperation async = Application.LoadLevelAsync(mapPaths[LoadingScreen_loadLevelIndex].idUnity);
		LoadingScreen_loadLevelIndex = -1;
		while (!async.isDone)
		{
			// Yields once per frame until the asynchronous load completes, so the loading screen
			// keeps updating meanwhile.
			yield return 0;
		}
    }
	
	public bool IsMapAvailable(int SceneIndex, bool skipLocked)
	{
		// Scene ids outside 0..88 are unavailable. With skipLocked, a level must also be unlocked
		// under IsMapLocked.
		if(SceneIndex>=0 && SceneIndex<(int)MAP.MAX)
		{
			if(skipLocked)
				return mapPaths[SceneIndex].available && !IsMapLocked(SceneIndex);
			else
				return mapPaths[SceneIndex].available;
		}
		return false;
	}
	
	public bool IsMapAvailable(ENVIRONMENT amb, int index, bool skipLocked)
	{
		int scnLevel = -1;
		switch(amb)
		{
			case ENVIRONMENT.FOREST:
				// The scene id is the environment's first scene plus the index. An environment
				// outside the three leaves -1 and returns false.
				scnLevel = (int)(MAP.LEVEL_FOREST_01+index);
				break;
			case ENVIRONMENT.POND:
				scnLevel = (int)(MAP.LEVEL_POND_01+index);
				break;
			case ENVIRONMENT.CAVES:
				scnLevel = (int)(MAP.LEVEL_CAVES_01+index);
				break;		
		}
		
		if(scnLevel<0) return false;
		
		return IsMapAvailable(scnLevel, skipLocked);	
	}
	
	bool IsMapLocked(ENVIRONMENT env, int index)
	{
		// Unlock mode and non-gameplay environments are never locked, and neither are indices that
		// map to no raw id.
		if(this.IsGameUnlocked()) return false;

		if(env == ENVIRONMENT.NONEMAX) return false;
		
		int rawLevel = GetRawLevelId(env, index);
		if(rawLevel<0) return false;
		
		
		// This holds the highest forest index among 0..4 that has stars, plus one; it is not a
		// count. Stars on forest 0, 1 and 3 give 4.
		int nTrialMapsCompleted = 0;
		if(GetStarsNumber(ENVIRONMENT.FOREST,0)>0)
			nTrialMapsCompleted=1;
		
		if(GetStarsNumber(ENVIRONMENT.FOREST,1)>0)
			nTrialMapsCompleted=2;
		
		if(GetStarsNumber(ENVIRONMENT.FOREST,2)>0)
			nTrialMapsCompleted=3;

		if(GetStarsNumber(ENVIRONMENT.FOREST,3)>0)
			nTrialMapsCompleted=4;

		if(GetStarsNumber(ENVIRONMENT.FOREST,4)>0)
			nTrialMapsCompleted=5;
		
		// Until forest 4 has stars, forest stays open only up to that value and every other
		// environment is locked. A value of 2 opens forest 0..2.
		if(nTrialMapsCompleted<5)
		{
			if(env == ENVIRONMENT.FOREST)
			{
				if(index>nTrialMapsCompleted) 
				{
					return true;
				}
			}else
				return true;
		}
		
		
		// A special level stays locked while the previous level in the same environment has fewer
		// stars than it needs. For example, a requirement of 3 with 2 stars on the previous level
		// keeps it locked.
		if(fixedData.Level[rawLevel].starsSpecialLevel > 0 && GetStarsNumber(env,index-1)<fixedData.Level[rawLevel].starsSpecialLevel)
			return true;

		// Each environment's last level also stays locked until the environment's star total, from
		// UpdateVariableData, reaches its fixedData threshold, such as 40 for forest by default.
		switch(env)
		{
		case ENVIRONMENT.FOREST:
			if(index==(MAX_FOREST_LEVELS-1) && GetStarsNumber(env)<fixedData.GetEnvStarsToUnlock(env))
				return true;					
			break;
		case ENVIRONMENT.POND:
			if(index==(MAX_POND_LEVELS-1) && GetStarsNumber(env)<fixedData.GetEnvStarsToUnlock(env))
				return true;					
			break;			
		case ENVIRONMENT.CAVES:
			if(index==(MAX_CAVES_LEVELS-1) && GetStarsNumber(env)<fixedData.GetEnvStarsToUnlock(env))
				return true;					
			break;
		default: break;
		}
		
		return false;
	}
	
	bool IsMapLocked(int ScnId)
	{
		// Menus and videos are never locked. A gameplay scene id is split back into an environment
		// and index, for example 45 gives POND 6, and 89 or more gives false.
		if(ScnId<(int)MAP.LEVEL_FOREST_01) return false;
		
		ENVIRONMENT env;
		int idIndex;
		if(ScnId<(int)MAP.LEVEL_POND_01)	// 14-39
		{
			env = ENVIRONMENT.FOREST;
			idIndex = (ScnId-(int)MAP.LEVEL_FOREST_01);
		}else
		if(ScnId<(int)MAP.LEVEL_CAVES_01)	// 39-64
		{
			env = ENVIRONMENT.POND;
			idIndex = (ScnId-(int)MAP.LEVEL_POND_01);
		}else
		if(ScnId<(int)MAP.MAX)				// 64-88
		{
			env = ENVIRONMENT.CAVES;
			idIndex = (ScnId-(int)MAP.LEVEL_CAVES_01);
		}else
			return false;
		
		return IsMapLocked(env, idIndex);
	}
	
	public bool LoadLevel(ENVIRONMENT amb, int index)
	{
		int scnLevel = -1;
		
		switch(amb)
		{
			case ENVIRONMENT.FOREST:
				scnLevel = (int)MAP.LEVEL_FOREST_01+index;
				break;
			case ENVIRONMENT.POND:
				scnLevel = (int)MAP.LEVEL_POND_01+index;
				break;
			case ENVIRONMENT.CAVES:
				scnLevel = (int)MAP.LEVEL_CAVES_01+index;			
				break;
		}
		
		if(scnLevel<0) 
			return false;
		
		// Loads the level only when it is both available for this edition and unlocked.
		if(IsMapAvailable(scnLevel, true))
			return LoadLevel(scnLevel);
		else
			return false;
	}
	
	public int GetNextLevelIndex(ENVIRONMENT amb, int currentLevelIndex, bool skipLocked)
	{
		int iniRangeAvailable = (int)MAP.LEVEL_FOREST_01;
		int endRangeAvailable = (int)MAP.LEVEL_CAVES_25;
	
		// Sólo por optimizar y que los bucles acaben antes.
		switch(amb)
		{	
		case ENVIRONMENT.FOREST:
			iniRangeAvailable = (int)MAP.LEVEL_FOREST_01;
			endRangeAvailable = (int)MAP.LEVEL_POND_01-1;
			break;
		case ENVIRONMENT.POND:
			iniRangeAvailable = (int)MAP.LEVEL_POND_01;
			endRangeAvailable = (int)MAP.LEVEL_CAVES_01-1;
			break;
		case ENVIRONMENT.CAVES:
			iniRangeAvailable = (int)MAP.LEVEL_CAVES_01;
			endRangeAvailable = (int)MAP.LEVEL_CAVES_25;
			break;
		}
		
		// Converts the index to a scene id and scans forward to the range end for the next
		// available scene. For example, FOREST index 3 is scene 17; if 18 is unavailable and 19 is
		// available, the result is 19-14 = 5.
		int nextidScnLevel = currentLevelIndex+iniRangeAvailable;
		int nextidEnvLevel = -1;
		
		if(nextidScnLevel < endRangeAvailable)
		{
			for(int id=nextidScnLevel+1;id<=endRangeAvailable;id++)
			{
				if(IsMapAvailable(id, skipLocked))
				{
					nextidEnvLevel = id;
					break;
				}
			}
		}
		
		// If nothing is found after the current scene, the scan wraps from the range start to just
		// before it. The current level itself is never returned.
		if(nextidEnvLevel < 0 && nextidScnLevel > iniRangeAvailable)
		{
			for(int id=iniRangeAvailable;id<nextidScnLevel;id++)
			{
				if(IsMapAvailable(id, skipLocked))
				{
					nextidEnvLevel = id;
					break;
				}
			}
		}
		
		// Returns -1 when no other level in the range qualifies; otherwise returns the index
		// relative to the range start.
		if(nextidEnvLevel< 0)
			return nextidEnvLevel;
		
		return (nextidEnvLevel-iniRangeAvailable);
	}
	
	/// <summary>
	/// Searches the whole gameplay range 14..88. Since scene ids are contiguous, the result is a
	/// raw id: from raw 30 (scene 44), finding scene 45 returns 31.
	/// </summary>
	public int GetNextLevelIndex(int currentLevelRawIndex, bool skipLocked)
	{
		int iniRangeAvailable = (int)MAP.LEVEL_FOREST_01;
		int endRangeAvailable = (int)MAP.LEVEL_CAVES_25;
			
		int nextidScnLevel = currentLevelRawIndex+iniRangeAvailable;
		int nextidEnvLevel = -1;
		
		if(nextidScnLevel < endRangeAvailable)
		{
			for(int id=nextidScnLevel+1;id<=endRangeAvailable;id++)
			{
				if(IsMapAvailable(id, skipLocked))
				{
					nextidEnvLevel = id;
					break;
				}
			}
		}
		
		if(nextidEnvLevel < 0 && nextidScnLevel > iniRangeAvailable)
		{
			for(int id=iniRangeAvailable;id<nextidScnLevel;id++)
			{
				if(IsMapAvailable(id, skipLocked))
				{
					nextidEnvLevel = id;
					break;
				}
			}
		}
		
		if(nextidEnvLevel< 0)
			return nextidEnvLevel;
		
		return (nextidEnvLevel-iniRangeAvailable);
	}
	
	public int GetPrevLevelIndex(ENVIRONMENT amb, int currentLevelIndex, bool skipLocked)
	{
		int iniRangeAvailable = (int)MAP.LEVEL_FOREST_01;
		int endRangeAvailable = (int)MAP.LEVEL_CAVES_25;

		// Sólo por optimizar y que los bucles acaben antes.
		switch(amb)
		{	
		case ENVIRONMENT.FOREST:
			iniRangeAvailable = (int)MAP.LEVEL_FOREST_01;
			endRangeAvailable = (int)MAP.LEVEL_POND_01-1;
			break;
		case ENVIRONMENT.POND:
			iniRangeAvailable = (int)MAP.LEVEL_POND_01;
			endRangeAvailable = (int)MAP.LEVEL_CAVES_01-1;
			break;
		case ENVIRONMENT.CAVES:
			iniRangeAvailable = (int)MAP.LEVEL_CAVES_01;
			endRangeAvailable = (int)MAP.LEVEL_CAVES_25;
			break;
		}
		
		int nextidScnLevel = currentLevelIndex+iniRangeAvailable;
		int nextidEnvLevel = -1;
		
		// Mirrors GetNextLevelIndex: it scans backwards to the range start and then wraps from the
		// range end. FOREST index 0 skips the first loop and searches scenes 38 down to 15.
		if(nextidScnLevel > iniRangeAvailable)
		{
			for(int id=nextidScnLevel-1;id>=iniRangeAvailable;id--)
			{
				if(IsMapAvailable(id, skipLocked))
				{
					nextidEnvLevel = id;
					break;
				}
			}
		}
		
		if(nextidEnvLevel < 0 && nextidScnLevel < endRangeAvailable)
		{
			for(int id=endRangeAvailable;id>nextidScnLevel;id--)
			{
				if(IsMapAvailable(id, skipLocked))
				{
					nextidEnvLevel = id;
					break;
				}
			}
		}
		
		if(nextidEnvLevel< 0)
			return nextidEnvLevel;
		
		return (nextidEnvLevel-iniRangeAvailable);
	}
	
	public int GetPrevLevelIndex(int currentRawLevelIndex, bool skipLocked)
	{
		int iniRangeAvailable = (int)MAP.LEVEL_FOREST_01;
		int endRangeAvailable = (int)MAP.LEVEL_CAVES_25;
		
		// The raw version searches all gameplay scenes backwards, wrapping from scene 88, and
		// returns a raw id or -1.
		int nextidScnLevel = currentRawLevelIndex+iniRangeAvailable;
		int nextidEnvLevel = -1;
		
		if(nextidScnLevel > iniRangeAvailable)
		{
			for(int id=nextidScnLevel-1;id>=iniRangeAvailable;id--)
			{
				if(IsMapAvailable(id, skipLocked))
				{
					nextidEnvLevel = id;
					break;
				}
			}
		}
		
		if(nextidEnvLevel < 0 && nextidScnLevel < endRangeAvailable)
		{
			for(int id=endRangeAvailable;id>nextidScnLevel;id--)
			{
				if(IsMapAvailable(id, skipLocked))
				{
					nextidEnvLevel = id;
					break;
				}
			}
		}
		
		if(nextidEnvLevel< 0)
			return nextidEnvLevel;
		
		return (nextidEnvLevel-iniRangeAvailable);
	}
	
	// === ENIGMA: GameState Switch f(x) ===
	// ===== ACTIVAR TODOS LOS ESTADOS DEL JUEGO COMERCIAL ======
	// === SALES CONFIG ===
	public void SetGameState(GameState gs)
	{
		// SetMapAvailable takes raw ids. Restricted editions first switch every level off and then
		// enable a few, while full editions switch every level on and then remove some.
		switch(gs)
		{		
		case GameState.PressDemo:
			SetAllMapsAsNotAvailable();	// Ponerlas todas off
			SetMapAvailable(0,true);
			SetMapAvailable(1,true);
			SetMapAvailable(2,true);
			SetMapAvailable(3,true);
			SetMapAvailable(4,true);
			SetMapAvailable(7,true);
			SetMapAvailable(12,true);
			SetMapAvailable(13,true);
			SetMapAvailable(15,true);
			SetMapAvailable(20,true);
			SetMapAvailable(25,true);
			SetMapAvailable(30,true);
			SetMapAvailable(33,true);
			SetMapAvailable(43,true);
			SetMapAvailable(48,true);
			SetMapAvailable(50,true);
			SetMapAvailable(52,true);
			SetMapAvailable(61,true);
			SetMapAvailable(62,true);
			break;
		
		
		// Suelen ser montajes de media, por ende, al usar la estrategia de 1 mapa = 1 video es más
		// sencillo desactivar un mapa que crear uno adicional para estos casos.
		// ===================================================================
		case GameState.Trial:
			// Trial opens only raw 11, 18 and 22, which are scenes 25, 32 and 36.
			SetAllMapsAsNotAvailable();	// Ponerlas todas a off

			SetMapAvailable(11,true);
			SetMapAvailable(18,true);
			SetMapAvailable(22,true);
			break;

		
		// Full removes six raw ids. Dlc1 and Dlc2 each remove only three of those six, and DlcAll
		// keeps every level.
		case GameState.Full:
			SetAllMapsAsAvailable();	// Ponerlas todas on
			SetMapAvailable(14,false);
			SetMapAvailable(21,false);
			SetMapAvailable(34,false);
			SetMapAvailable(45,false);
			SetMapAvailable(63,false);
			SetMapAvailable(73,false);
			break;		
		
		case GameState.Dlc1:
			SetAllMapsAsAvailable();
			SetMapAvailable(21,false);
			SetMapAvailable(45,false);
			SetMapAvailable(73,false);
			break;
		
		case GameState.Dlc2:
			SetAllMapsAsAvailable();
			SetMapAvailable(14,false);
			SetMapAvailable(34,false);
			SetMapAvailable(63,false);
			break;
		
		case GameState.DlcAll:
			SetAllMapsAsAvailable();
			break;
		}
		// gameState is stored for every value. States without a case (Max, Unknown, None,
		// Undefined) leave availability as it was.
		gameState = gs;
	}
	
	public void SetAllMapsAsAvailable()
	{
		// Touches only gameplay scene ids from 14 up; menu entries keep their own availability
		// flags.
		for(int cont=(int)MAP.LEVEL_FOREST_01;cont<(int)MAP.MAX;cont++)
		{
			mapPaths[cont].available = true;		
		}
	}
	
	public void SetAllMapsAsNotAvailable()
	{
		for(int cont=(int)MAP.LEVEL_FOREST_01;cont<(int)MAP.MAX;cont++)
		{
			mapPaths[cont].available = false;
		}
	}
	
	public void SetMapAvailable(int idRaw, bool swAv)
	{
		// Converts a raw id to a scene id by adding 14, so raw 11 changes scene 25. A raw id above
		// 74 runs past the array.
		int idSc = (int)MAP.LEVEL_FOREST_01+idRaw;
		mapPaths[idSc].available = swAv;
	}
	// ===== FIN - ACTIVAR TODOS LOS ESTADOS DEL JUEGO COMERCIAL ======
	// === ENIGMA: GameState Switch f(x) ===
	
	
	// === ENIGMA - Funcionalidad de Guardado/Carga ===========
	// Interfaz de acceso al controlador que manguea los saves. No posibilita saber todo lo que se esta haciendo
	// en el proceso en si mismo, aporta rigidez al instanciar exclusivamente el controlador vía datamanager.
	
	// Obtiene el controlador padre
	public DRM_Manager GetDRMManager()
	{
		return GetComponent<DRM_Manager>();	
	}
		
	// Esta el usuario actual, online o offline?
	public bool CurrentUserIsOnline()
	{
		// Looks up the DRM_Manager component on every call instead of caching it.
		return GetComponent<DRM_Manager>().IsCurrentUserOnline();
	}
	
	// Indicame el ID del jugador actual por su perfil en numerico, si el usuario no ha cargado un juego
	// entonces devolvemos 999 (El invalido).
	public uint GetCurrentUserID()
	{		
		// Falls back to 999 when there is no SaveDataManager component yet.
		if(GetComponent<SaveDataManager>())
			return GetComponent<SaveDataManager>().GetCurrentUserIndex();
		return 999;
	}	
	// === ENIGMA - Funcionalidad de Guardado/Carga ===========
	
	// === ENIGMA - ECP06 ===
	public void WriteCurrentMapLeaderBoards()
	{
		LeaderBoardScript leaderboardscript = GetComponent<LeaderBoardScript>();
		
		if( (leaderboardscript!=null) && (currentLevel!=null) )
		{
			// The raw id is cast straight to the leaderboard view id. Outside gameplay it passes
			// -1 with a score of -1 and 0 stars.
			leaderboardscript.WriteLeaderboard((LeaderBoardScript.MAP_VIEW_ID)GetCurrentRawLevel(), GetInGameHighScore(), GetInGameStarsNumber() );
		}
	}
	// === FIN ENIGMA - ECP06 ===	
	
	
	// === ENIGMA - CHEATS ======
	
	public void CheatSetAllMapsBut6thToNStars(int numStars)
	{
		// These scores go through globalGameData, which ignores them if the Pad already reports
		// cheats.
		if(numStars==3) globalGameData.SetAccumulatedGameScore( 999000L );
		if(numStars==4) globalGameData.SetAccumulatedGameScore( 24999000L );
		if(numStars==5) globalGameData.SetAccumulatedGameScore( 499999000L );
		
		for(int cont=0;cont<DataManager.MAX_LEVELS;cont++)
		{
			// Ignoramos los de trial y test
			if(cont==5)
				continue;
			// Skips raw 0..5 and the six raw ids that SetGameState withholds in some editions, so
			// only standard levels receive the stars.
			if(cont==0 || cont==1 || cont==2 || cont==3 || cont==4)
				continue;
			// Ignoramos los especiales.
			if(cont==14 || cont==21 || cont==34
				|| cont==45 || cont==63 || cont==73)
				continue;
			
			// Writes stars directly, not through SetInGameStarsNumber, so an existing higher value
			// can be lowered.
			variableData.SetStarsNumber(cont,numStars);
		}		
	}	
	
	// === ENIGMA - CHEATS ======
	
	// === ENIGMA - INTEGRACIÓN STEAMWORKS ===
	//////////////////////////////
	// Métodos paliativos.
	public void SteamInicialization() 
	{
		// Does nothing with Steam unless swUseSteam is set from the inspector.
		if( swUseSteam )
		{
			SteamIdErrorCode = SteamInit();
			status+="SteamInit = "+SteamIdErrorCode.ToString()+" \n";
			
			// Trial?
			if( (SteamIdErrorCode==207950) && (gameState == GameState.Trial) )
			{
				// Trial builds accept one specific SteamInit return value and every other edition
				// accepts another. Any other value, including 1..3 handled in
				// SteamInicializationErrorProcessing, leaves Steam unused.
				swSteamInitialized = true;
			}else if( (SteamIdErrorCode==207000) && (gameState != GameState.Trial) )
			{
				swSteamInitialized = true;
			}
		}else
		{
			// With Steam disabled the code becomes 0, which SteamInicializationErrorProcessing
			// ignores.
			SteamIdErrorCode = 0;
		}
		
		if( swSteamInitialized )
		{
			// Achievements start before leaderboards, and both start only once SteamInit has been
			// accepted.
			SteamSAAInit();
			status += "Steam Achievements Initializated \n";
			SteamLBInit();		
			status += "Steam Leaderboards Initializated \n";	
		}
	}
	
	public void SteamInicializationErrorProcessing()
	{
		// Codes 1, 2 and 3 show a message whose confirmation quits the game; codes 2 and 3 show
		// the same text. 207000 and all other values show nothing.
		switch(SteamIdErrorCode)
		{

		case 1: // No se ha podido conectar con Steam Service.
			GetWindowManager().ShowWindow( Language.Get("STEAM_CONECTION_ERROR1"), WindowManager.windowBackground.small, ExitGame, Language.Get("STEAM_ERROR_CONFIRMATION") );
			break;
		case 2: // No es el propietario del juego.
			GetWindowManager().ShowWindow( Language.Get("STEAM_CONECTION_ERROR2"), WindowManager.windowBackground.small, ExitGame, Language.Get("STEAM_ERROR_CONFIRMATION") );
			break;
		case 3: // No es el propietario del juego.
			GetWindowManager().ShowWindow( Language.Get("STEAM_CONECTION_ERROR2"), WindowManager.windowBackground.small, ExitGame, Language.Get("STEAM_ERROR_CONFIRMATION") );
			break;		
		case 207000:
			// Nada, el caso contemplado como normal.
			break;
		default:
			// Nada
			break;
		}	
	}
	
	void ExitGame()
	{
		Application.Quit();	
	}
	//////////////////////////////
	// === ENIGMA - INTEGRACIÓN STEAMWORKS ===
	
	// === ENIGMA: PRECARGA ===
	bool checkIsDataLoadFinished = true;
	
	// === ENIGMA: ECP11 - FOCUS OUT ===
	void OnApplicationPause()
	{
	    // Stops any vibration when the application is paused or loses focus, so the controller
	    // does not keep rumbling.
	    if(m_pad!=null)
			m_pad.StopVibration();
	}
	
	// === ENIGMA - ECP12 ===
	// === START PCPD SYSTEM ===
	bool isPadUsed = true;
	#region PAD CONTROLLER vs KBMOUSE
	/// <summary>
	/// Objects registered by the current scene through AddPCPDObject; ReleasePCPDLevel clears it on
	/// every LoadLevel.
	/// </summary>
	System.Collections.ArrayList allPCPDObjects = new System.Collections.ArrayList();
	bool swInitPCPDLevel=false;
	
	void InitPCPDSystem()
	{
	}
	
	void ReleasePCPDSystem()
	{
	}
	
	public void InitPCPDLevel()
	{
		// Turns on the per-frame refresh in Update and membership checks in IsInArrayPCPD until
		// the next scene load.
		swInitPCPDLevel=true;
	}
	
	public void ReleasePCPDLevel()
	{
		// libera recursos al cargar otro mapa
		allPCPDObjects.Clear();
		swInitPCPDLevel=false;
	}
	
	void UpdatePCPDLevel()
	{
		// Work happens only on frames where the last-used control switches between pad and
		// keyboard/mouse. isPadUsed records the state applied most recently.
		if(swInitPCPDLevel==true && isPadUsed != m_pad.IsPadLastUsedControl())
		{
			foreach(GameObject obj in allPCPDObjects)
			{
				if(obj!=null)
				{
					PlatformDependent pd = obj.GetComponent(typeof(PlatformDependent)) as PlatformDependent;
					// Destroyed entries are skipped, but every live registered object must carry a
					// PlatformDependent component.
					pd.ApplyPlatformDependentVisibility();
				}
			}
			isPadUsed = m_pad.IsPadLastUsedControl();
		}
	}
	
	public bool IsInArrayPCPD(GameObject pdobj)
	{
		// Reports false while the level is not initialized, whatever the list holds; otherwise it
		// compares each live entry with pdobj.
		if(swInitPCPDLevel==true)
		{
			foreach(GameObject obj in allPCPDObjects)
			{
				if( (obj != null) && object.Equals(obj,pdobj) )
				{
					return true;
				}
			}
			return false;
		}
		return false;
	}
	
	public void AddPCPDObject(GameObject obj)
	{
		// Adds without any duplicate check; callers can use IsInArrayPCPD first to avoid
		// registering an object twice.
		allPCPDObjects.Add(obj);	
	}
	#endregion
	// === STOP PCPD SYSTEM ===
	// === ENIGMA - ECP12 ===
}
