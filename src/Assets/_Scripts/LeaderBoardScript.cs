using UnityEngine;
using System.Runtime.InteropServices;

using System;
using System.Collections.Generic; // For Dictionary and List

[AddComponentMenu("- Enigma -/System/LeaderBoardScript")]
public class LeaderBoardScript : MonoBehaviour{

	private enum ELeaderboardDataRequest
	{
		k_ELeaderboardDataRequestGlobal = 0,
		k_ELeaderboardDataRequestGlobalAroundUser = 1,
		k_ELeaderboardDataRequestFriends = 2,
		k_ELeaderboardDataRequestUsers = 3
	} ;

	public enum MAP_VIEW_ID {
		MAP_FOREST_01 = 0,

		MAP_FOREST_25 = 24,
		
		MAP_POND_01 = 25,
		
		MAP_POND_25 = 49,
		
		MAP_CAVES_01 = 50,
		
		MAP_CAVES_25 = 74,

		ENV_FOREST = 75,
		ENV_PONDS = 76,
		ENV_CAVES = 77,

		FULL_GAME = 78,
		
		MAX_LEVELS = 79,
	}

	public enum LEADERBOARDS_VIEW_TYPE { 
		Friends_View = 0,
		Overall_View = 1,
		MyScore_View  = 2
	}

	// DLL STUFF
	[DllImport ("ASimplePlugin")]
	public static extern void SteamLBRequest(int idLeaderboard, int idRequest, int maxrows, long offset); 
	[DllImport ("ASimplePlugin")]
	public static extern void SteamLBRequestCurrentUser(int idLeaderboard); 
	
	[DllImport ("ASimplePlugin")]
	public static extern bool SteamLBIsWaitingForReadedData(); 
	
	[DllImport ("ASimplePlugin")]
	public static extern long SteamLBGet_Readed_Num_Rows(); 
	
	[DllImport ("ASimplePlugin")]
	public static extern long SteamLBGet_Total_Num_Rows(); 
	
	
	
	
	[DllImport ("ASimplePlugin")]
	public static extern int SteamLBGet_Readed_Row_Rank(int row); 
	[DllImport ("ASimplePlugin")]
	public static extern int SteamLBGet_Readed_Row_Score(int row); 

	[DllImport ("ASimplePlugin")]
	public static extern int SteamLBGet_Readed_Row_NumStars(int row); 

	[DllImport ("ASimplePlugin")]
	public static extern char SteamLBGet_Readed_Row_GamerTagNameChar(int row, int index); 
	[DllImport ("ASimplePlugin")]
	public static extern char SteamLBGet_User_GamerTagChar(int index); 
	
	[DllImport ("ASimplePlugin")]
	public static extern void SteamLBUpdate(int idLeaderboard, int score, int stars);

	[DllImport ("ASimplePlugin")]
	public static extern bool SteamAreRowDataFromPlayer(int row);

	// Fin de DLL stuff 

	LB_State m_state = LB_State.ES_Done;

	private enum LB_State
	{
		ES_Startup = 0,
		ES_SigningIn,
		ES_SessionInit,
		ES_SessionJoin,
		ES_SessionStart,
		ES_WriteStats,
		ES_FlushStatsToServer,
		ES_ReadStats,
		ES_SessionLeave,
		ES_SessionEnd,
		ES_SessionDestroy,
		ES_End,
		ES_Done,
	}

	public class LeaderBoardData
	{
		public int mapID;
		public uint rank;
		public string gamerTag;
		public long highScore;
		public int numStars;
		public int region;
		public ulong Xuid;

		public LeaderBoardData()
		{
			mapID = 0;
			rank=0;
			gamerTag="void";
			highScore=0;
			numStars=0;
			region=0;
			Xuid=0;
		}
	};
    
	LeaderBoardData LB_MapToWrite = new LeaderBoardData();
	LeaderBoardData LB_EnvToWrite = new LeaderBoardData();
	LeaderBoardData LB_GameToWrite = new LeaderBoardData();

	private int activeMapID;
	private uint LB_ToReadMaxRows; 
	
	private uint numEntries;
	private uint numTotalEntries;
	public  LeaderBoardData[] LB_OutputData;

	LeaderBoardData LB_ToRead = new LeaderBoardData();
	private string m_info = string.Empty;

	private bool bWritingLB = false;
	private bool bReadingLB = false;

	private bool bWriteRequest = false;
	private bool bReadRequest = false;
	
	private LEADERBOARDS_VIEW_TYPE LB_ViewType;
	private long LB_ToReadIndex;

	
	uint VIEW_ID = 197;
	public LeaderBoardData[] LB_Map;
	private DataManager dataMgr;
	private LeaderBoardData[] FakeData;
	
	public void WriteLeaderboard(MAP_VIEW_ID mapID, long highScore, int numStars)
	{
		if ( dataMgr != null && 
		    dataMgr.gameState != DataManager.GameState.Full &&
		    dataMgr.gameState != DataManager.GameState.Dlc1 &&
		    dataMgr.gameState != DataManager.GameState.Dlc2 &&
		    dataMgr.gameState != DataManager.GameState.DlcAll )
		{
			return; // no online f
		}
		if ( dataMgr != null && dataMgr.GetPad().bIsUsingCheats == true)
		{
			Debug.Log("Using cheats .Skipping WriteLeaderboard \n");
			return;
		}
		activeMapID = (int)mapID;
		
		Write_LB(activeMapID, highScore, numStars);
	}
	
	public void ReadLeaderboard(MAP_VIEW_ID mapID, LEADERBOARDS_VIEW_TYPE viewType, uint maxRows, long index)
	{
		if ( dataMgr != null && 
		    dataMgr.gameState != DataManager.GameState.Full &&
		    dataMgr.gameState != DataManager.GameState.Dlc1 &&
		    dataMgr.gameState != DataManager.GameState.Dlc2 &&
		    dataMgr.gameState != DataManager.GameState.DlcAll)
		{
			return; // no online f
		}
		Read_LB((int)mapID, viewType, maxRows, index);
	}

	public bool LastOperationHasFinished()
	{
		return !(m_state == LB_State.ES_Done);
	}

	public bool IsReadingLeaderboards()
	{	
		if( GetComponent<DRM_Manager>().IsCurrentUserOnline() == false)
		{	
			return false;
		}
		return !(m_state == LB_State.ES_Done);
	}

	public bool IsWritingLeaderboards()
	{	
		return !(m_state == LB_State.ES_Done);
	}

	public LeaderBoardData[] GetLeaderboardData()
	{
		return LB_OutputData;
	}

	public uint GetNumEntries()
	{
		return numTotalEntries;
	}

	public uint GetNumEntriesReturned()
	{
		return numEntries;
	}

	private void Write_LB(int mapID, long highScore, int numStars)
	{
		bWriteRequest = true;
		LB_MapToWrite.mapID = mapID;
		LB_MapToWrite.highScore = highScore;
		LB_MapToWrite.numStars = numStars;
		
		BuildInfoString("\n mapID = "+mapID.ToString() + " highScore:"  + highScore.ToString() + " numStars:" + numStars.ToString());
		// Local Copy
		LB_Map[mapID].mapID = mapID;
		LB_Map[mapID].highScore = Math.Max(LB_Map[mapID].highScore,highScore);
		LB_Map[mapID].numStars = numStars;

		// Writing how many stars in this world !
		// forest 75
		// ponds  76
		// caves  77
		int envid = 0;
		DataManager.ENVIRONMENT env = DataManager.ENVIRONMENT.CAVES;
		if( mapID >= 0 && mapID <= 24)
		{
			envid = (int)MAP_VIEW_ID.ENV_FOREST;
			env = DataManager.ENVIRONMENT.FOREST;
		}
		if( mapID >= 25 && mapID <= 49)
		{
			envid = (int)MAP_VIEW_ID.ENV_PONDS;
			env = DataManager.ENVIRONMENT.POND;
		}
		if( mapID >= 50 && mapID <= 74)
		{
			envid = (int)MAP_VIEW_ID.ENV_CAVES;
			env = DataManager.ENVIRONMENT.CAVES;
		}
		// Until we have other systems to pass information we find the gameMgr to get this data.
		if ( !dataMgr )
		{
			dataMgr = (DataManager)gameObject.GetComponent(typeof(DataManager));
		}
		long envHS = 0;
		long gameHS = 0;
		int envAvgStars = 0;
		int gameAvgStars = 0;
		if( dataMgr != null )
		{
			envHS = dataMgr.GetHighScore( env );
			gameHS = dataMgr.GetCampHighScore();
			envAvgStars = dataMgr.GetAverageStars(env);
			gameAvgStars= dataMgr.GetCampAverageStars();
		}
		LB_EnvToWrite.mapID = envid;
		LB_EnvToWrite.highScore = envHS;
		LB_EnvToWrite.numStars = envAvgStars;
		LB_GameToWrite.mapID = (int)MAP_VIEW_ID.FULL_GAME;
		LB_GameToWrite.highScore = gameHS;
		LB_GameToWrite.numStars = gameAvgStars;
	}

	private void Read_LB(int mapID, LEADERBOARDS_VIEW_TYPE viewType, uint maxRows, long index)
	{
		bReadRequest = true;
		LB_ToRead.mapID = mapID;
		LB_ToRead.highScore = 0;
		LB_ToRead.numStars = 0;
		LB_ToReadMaxRows = maxRows;
		LB_ViewType = viewType;
		LB_ToReadIndex = index;
		
		BuildInfoString("-----------------Read_LB :::: mapID:"+mapID.ToString() + "viewType:" + viewType.ToString() + "maxRows:" + maxRows.ToString() + "index:" + index.ToString());
		
		BuildInfoString("ReadLeaderboards request sent:" + viewType.ToString() );	
		
	}
	
	public void UpdateWriteLeaderboard()
	{
		if (bWritingLB || bReadingLB)
			return;

		if (bWriteRequest == true && (m_state == LB_State.ES_Done))
		{
			// Last operation has to finish
			m_info = string.Empty;
			bWriteRequest = false;
			bWritingLB = true;
			m_state = LB_State.ES_Startup;
			return;
		}
	}

	public void UpdateReadLeaderboard()
	{
		if (bWritingLB || bReadingLB)
			return;
	
		if (bReadRequest == true && (m_state == LB_State.ES_Done))
		{
			m_info = string.Empty;
			bReadRequest = false;
			bReadingLB = true;
			m_state = LB_State.ES_Startup;
			return;
		}

	}

	void Start()
	{
		this.dataMgr = (DataManager)gameObject.GetComponent( typeof( DataManager ) );
		m_info = string.Empty;
		// Instancio mi array con mis leaderboards de cada mapa 
		uint maxEntries = (uint)MAP_VIEW_ID.MAX_LEVELS;
		LB_Map = new LeaderBoardData[(int)maxEntries];
		for (int i=0;i<(int)maxEntries;i++)
		{
			LB_Map[i] = new LeaderBoardData();
		}
		
		InitializeLeaderboards();
	}

	public bool InitializeLeaderboards()
	{
		return true;
	}

	void OnDestroy()
	{
	}

	/// <summary>
	/// Changes the state.
	/// </summary>
	/// <param name="message">Message.</param>
	private void ChangeState( string message)
	{	
		m_state = m_state + 1;
		BuildInfoString("State change: " + (m_state-1) + " --> " + m_state + "\nAction > : " + message);
	}
	
	private void ChangeState( string message, LB_State newState)
	{
		BuildInfoString("State change: " + m_state + " --> " + newState + "\nAction > : " + message);
		m_state = newState;
	}


	private string FormatStringToSize( string val , char charToAdd , int newSize )
	{
		string result = string.Empty;
		int sVal = val.Length;
		for ( int i = 0 ; i < ( newSize - sVal ) ; i++ )
			result += charToAdd;
		result += val;
		return result;
	}

	private void BuildInfoString(string msg)
	{
		Debug.Log(msg);
		m_info += msg + "\n";
	}

	public void Update()
	{
		UpdateWriteLeaderboard();
		UpdateReadLeaderboard();
		switch(m_state)
		{
		case LB_State.ES_Startup:
			if(bWritingLB)
			{
				m_state = LB_State.ES_SessionStart;
			}
			else
			{
				m_state = LB_State.ES_SessionStart;
			}
			break;
			
		case LB_State.ES_SessionStart:
			if(bWritingLB)
			{
				m_state = LB_State.ES_WriteStats;
			}
			else
			{
				m_state = LB_State.ES_WriteStats;	
			}
			break;
	
	case LB_State.ES_WriteStats:
		if ( !bWritingLB || bReadingLB)
		{
			ChangeState("Not writing stats" , LB_State.ES_ReadStats);
			return;
		}

		BuildInfoString("mapIDs: " + LB_MapToWrite.mapID.ToString() + " " + LB_EnvToWrite.mapID.ToString() + " " + LB_GameToWrite.mapID.ToString());
		SteamLBUpdate(LB_MapToWrite.mapID , (int)LB_MapToWrite.highScore , LB_MapToWrite.numStars );
		SteamLBUpdate(LB_EnvToWrite.mapID , (int)LB_EnvToWrite.highScore , LB_EnvToWrite.numStars );
		SteamLBUpdate(LB_GameToWrite.mapID , (int)LB_GameToWrite.highScore , LB_GameToWrite.numStars );
		
		ChangeState("Stats written");
		return;
		
	case LB_State.ES_FlushStatsToServer:
		ChangeState("Is reading...");
		break;
		
	case LB_State.ES_ReadStats:
		if ( bWritingLB)
		{
			ChangeState("Not reading stats" , LB_State.ES_SessionLeave);
			return;
		}
		if( LB_ToReadIndex < 0 )
		{
		SteamLBRequestCurrentUser( LB_ToRead.mapID );
		}else{
			switch(LB_ViewType)
			{
			case LEADERBOARDS_VIEW_TYPE.Friends_View:
				SteamLBRequest(LB_ToRead.mapID , (int)ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends , (int)LB_ToReadMaxRows , (int)LB_ToReadIndex);
				break;
			case LEADERBOARDS_VIEW_TYPE.Overall_View:
				SteamLBRequest(LB_ToRead.mapID , (int)ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, (int)LB_ToReadMaxRows , (int)LB_ToReadIndex);
				break;
			case LEADERBOARDS_VIEW_TYPE.MyScore_View:
				SteamLBRequest(LB_ToRead.mapID , (int)ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, (int)LB_ToReadMaxRows , (int)LB_ToReadIndex);
				break;
			}
		}

		ChangeState("Reading stats");
		return;
	case LB_State.ES_SessionLeave:
		if ( bWritingLB)
		{
			ChangeState("Not reading stats" , LB_State.ES_SessionEnd);
			return;
		}
		if( bReadingLB && !SteamLBIsWaitingForReadedData() )
		{

			numEntries = (uint)SteamLBGet_Readed_Num_Rows();
			numTotalEntries = (uint)SteamLBGet_Total_Num_Rows();
			LB_OutputData = new LeaderBoardData[numEntries];
			for( int i = 0 ; i < numEntries ; i++ )
			{
				string str = string.Empty;
				int mapID = this.LB_ToRead.mapID;
				int rank = SteamLBGet_Readed_Row_Rank( i );
				long highScore = (long)SteamLBGet_Readed_Row_Score( i );

				LB_OutputData[i] = new LeaderBoardData();
				LB_OutputData[i].mapID = mapID;
				LB_OutputData[i].rank = (uint)rank;
				LB_OutputData[i].gamerTag = GetGamerTagRow( i );
				LB_OutputData[i].highScore = SteamLBGet_Readed_Row_Score(i);
				LB_OutputData[i].numStars = SteamLBGet_Readed_Row_NumStars(i);
				str += "Rank:" + FormatStringToSize( LB_OutputData[i].rank.ToString() , ' ' , 4 ) + " ";
				str += "gamerTag:" + FormatStringToSize( LB_OutputData[i].gamerTag , ' ' , 18  ) + " ";
				str += "mapID:" + FormatStringToSize( LB_OutputData[i].mapID.ToString() , ' ' , 3 ) + " ";
				str += "highScore:" + FormatStringToSize( LB_OutputData[i].highScore.ToString() , ' ' , 15 ) + " ";
				str += "numStars:" + FormatStringToSize( LB_OutputData[i].numStars.ToString() , ' ' , 15 ) + " ";
				BuildInfoString(str);
			}
			
			ChangeState("Session Leave called");
			return;
		}
		break;
	
	case LB_State.ES_SessionEnd:
		if(bWritingLB)
		{
			m_state = LB_State.ES_SessionDestroy;
		}
		else
		{
			m_state = LB_State.ES_SessionDestroy;	
		}
		break;
	
	
	case LB_State.ES_SessionDestroy:
			
		if(bWritingLB)
		{
			bWritingLB = false;
		}
		
		if(bReadingLB)
		{
			bReadingLB = false;
		}
			
		m_state = LB_State.ES_Done;
		break;
		
	case LB_State.ES_Done:
		{
			break;
		}
		}
	}

	private	string GetGamerTagRow(int numRow)
	{
		string result = string.Empty;
		int i=0;
		for( i = 0 ; i < 1024 ; i++ )
		{
			char rst = SteamLBGet_Readed_Row_GamerTagNameChar( numRow , i );
			if(rst == '\0')
				break;

			result += rst;
		}

		return result;
	}


	public void ShowGamerCard( ulong Xuid )
	{
	}

	public void TestPS3_RankingsPlugin()
	{
	}

	public bool AreRowDataFromPlayer( int idRow )
	{
		return SteamAreRowDataFromPlayer( idRow );
	}
}
