/*
 * Unlocks Steam achievements through a native plugin when game milestones are reached.
 * EvaluateTrophiesAwarding reads progress from the DataManager on the same GameObject, such as the
 * current level, total score, stars and collected items, and calls AwardTrophy for each threshold
 * that is met. AwardTrophy only goes ahead for full or DLC game states, with no cheats active and
 * Steam initialized, and then passes the TrophyID integer as the achievement id. Each evaluation
 * asks again for every milestone that is still met.
 */
using UnityEngine;
using System.Runtime.InteropServices;


[AddComponentMenu("- Enigma -/System/Trophies ")]
public class Trophies : MonoBehaviour {

	/// <summary>
	/// Both native calls come from the same plugin library, and the achievement id is the integer
	/// value of a TrophyID.
	/// </summary>
	[DllImport("ASimplePlugin")]
	public static extern void SteamSAAUnlockAchievement(int idAchievement);
	
	[DllImport("ASimplePlugin")]
	public static extern void SteamShowAchievementsOverlay();
	/**
	 * Represents the trophies
	 **/
	enum PS3_RealTrophyID  {
		TROPHY_01 = 0  ,TROPHY_02 = -1 ,TROPHY_03 = -1 ,TROPHY_04 = -1 ,TROPHY_05 = -1 ,
		TROPHY_06 = 1  ,TROPHY_07 = 2  ,TROPHY_08 = 3  ,TROPHY_09 = -1 ,TROPHY_10 = -1 ,
		TROPHY_11 = 4  ,TROPHY_12 = -1 ,TROPHY_13 = -1 ,TROPHY_14 = 5  ,TROPHY_15 = 6  ,
		TROPHY_16 = -1 ,TROPHY_17 = -1 ,TROPHY_18 = -1 ,TROPHY_19 = 7  ,TROPHY_20 = -1 ,
		TROPHY_21 = -1 ,TROPHY_22 = 8  ,TROPHY_23 = 9  ,TROPHY_24 = 10 ,TROPHY_25 = 11};

	
	/// <summary>
	/// Values run from 0 to 24 and are sent directly as Steam achievement ids, so changing a value
	/// changes which achievement unlocks.
	/// </summary>
	public enum TrophyID {
		TROPHY_01 = 0
		,TROPHY_02 = 1
		,TROPHY_03 = 2
		,TROPHY_04 = 3
		,TROPHY_05 = 4
		,TROPHY_06 = 5
		,TROPHY_07 = 6
		,TROPHY_08 = 7
		,TROPHY_09 = 8
		,TROPHY_10 = 9
		,TROPHY_11 = 10
		,TROPHY_12 = 11
		,TROPHY_13 = 12
		,TROPHY_14 = 13
		,TROPHY_15 = 14
		,TROPHY_16 = 15
		,TROPHY_17 = 16
		,TROPHY_18 = 17
		,TROPHY_19 = 18
		,TROPHY_20 = 19
		,TROPHY_21 = 20
		,TROPHY_22 = 21
		,TROPHY_23 = 22
		,TROPHY_24 = 23
		,TROPHY_25 = 24};
	
	
	private static  bool m_alreadyGot = false;
	

	
	/// <summary>
	/// The game-state and cheat checks use the global DataManager and are skipped when it is null,
	/// while the Steam check uses the DataManager component on this GameObject.
	/// </summary>
	public void  AwardTrophy(TrophyID trophyId)  {
		if((Globals.game.dManager != null) && 
		   (Globals.game.dManager.gameState != DataManager.GameState.Full) &&
		   (Globals.game.dManager.gameState != DataManager.GameState.Dlc1) &&
		   (Globals.game.dManager.gameState != DataManager.GameState.Dlc2) &&
		   (Globals.game.dManager.gameState != DataManager.GameState.DlcAll))
			return;

		if((Globals.game.dManager != null) && Globals.game.dManager.GetPad().bIsUsingCheats)
			return;

		DataManager dataManager = GetComponent<DataManager>();
		if (dataManager && dataManager.swSteamInitialized) {			
			int idAchievement = (int)trophyId;			
			SteamSAAUnlockAchievement(idAchievement);
		}
		
	}
	
	/// <summary>
	/// Opens the overlay whenever a DataManager component exists, without checking that Steam is
	/// initialized.
	/// </summary>
	public void ShowAchievementsUI() {
		DataManager dataManager = GetComponent<DataManager>();
		if (dataManager != null) {
			SteamShowAchievementsOverlay();
		}
	}
	
	/**
	 * Evaluates if current state should get trophies
	 **/
	public void EvaluateTrophiesAwarding(bool isFinishingMap) {
		DataManager dataManager = GetComponent<DataManager>();
		if (dataManager != null) {
			
			if(dataManager.gameState == DataManager.GameState.Trial)
				return;

			// Raw levels 0 to 4 count as tutorial levels and are left out of the star-count
			// trophies.
			bool isTutorialLevel = ((dataManager.GetCurrentRawLevel() >= 0) && (dataManager.GetCurrentRawLevel() <= 4));

			//Special levels end games/chapters			
			if(isFinishingMap && (dataManager.GetCurrentRawLevel() == 4)) {
					AwardTrophy(TrophyID.TROPHY_01);
			}
			if(isFinishingMap && (dataManager.GetCurrentRawLevel() == 5)) {
					AwardTrophy(TrophyID.TROPHY_02);
			}
					
			//Score: acumulated from all maps
			long accumulatedGameScore = dataManager.globalGameData.GetAccumulatedGameScore();
			// The score thresholds add up: for example, a score of 600000 meets both 150000 and
			// 500000, so it awards TROPHY_04 and TROPHY_05.
			if(accumulatedGameScore >= 150000) {
				AwardTrophy(TrophyID.TROPHY_04);
			}
			if(accumulatedGameScore >= 500000) {
				AwardTrophy(TrophyID.TROPHY_05);
			}	
			if(accumulatedGameScore >= 1000000) {
				AwardTrophy(TrophyID.TROPHY_06);
			}
			if(accumulatedGameScore >= 25000000) {
				AwardTrophy(TrophyID.TROPHY_07);
			}
			if(accumulatedGameScore >= 500000000) {
				AwardTrophy(TrophyID.TROPHY_08);
			}	


			//Star Amount required in-game (without replay markers)
			if((dataManager.GetInGameStarsNumber() >= 3) && !isTutorialLevel) {
				AwardTrophy(TrophyID.TROPHY_09);
			}	
			if((dataManager.GetInGameStarsNumber() >= 4) && !isTutorialLevel) {
				AwardTrophy(TrophyID.TROPHY_10);
			}
			// Five stars is tested for equality, unlike the three- and four-star checks above.
			if((dataManager.GetInGameStarsNumber() == 5) && !isTutorialLevel) {
				AwardTrophy(TrophyID.TROPHY_11);
			}	
			

			//Items collected: accumulated from all maps
			if(dataManager.GetCollectedItemsToAccumulatedCollectedItems() >= 100) {
				AwardTrophy(TrophyID.TROPHY_12);
			}
			if(dataManager.GetCollectedItemsToAccumulatedCollectedItems() >= 1000) {
				AwardTrophy(TrophyID.TROPHY_13);
			}
			if(dataManager.GetCollectedItemsToAccumulatedCollectedItems() >= 10000) {
				AwardTrophy(TrophyID.TROPHY_14);
			}	

			//All high value items
			
			bool isAllHighValueItemsCollected = true;
			
			// The flag stays true only if every map up to MAX_LEVELS reports all its high-value
			// items collected, and the loop stops at the first map that does not.
			for(int nMap = 0; nMap < DataManager.MAX_LEVELS; nMap++) {
				if(!dataManager.variableData.GetIsAllHighValueItemsCollected(nMap)) {
					isAllHighValueItemsCollected = false;
					break;
				}
			}
			if(isAllHighValueItemsCollected) {
				AwardTrophy(TrophyID.TROPHY_15);
			}
			
			//End of Special Level
				
			if(isFinishingMap && dataManager.fixedData.IsAnSpecialLevel(dataManager.GetCurrentRawLevel())) {
				AwardTrophy(TrophyID.TROPHY_16);
			}
			
			//Ratings
			
			if(isFinishingMap) {
				bool allStar3 = true;
				bool allStar4 = true;
				bool allStar5 = true;
				
				// The listed indices are skipped, and only special levels among the rest are
				// checked. Because every flag starts true, having no such level counted awards all
				// three. If every counted map has 4 stars, allStar3 and allStar4 stay true while
				// allStar5 turns false.
				for(int nMap = 0; nMap < DataManager.MAX_LEVELS; nMap++) {
					//Ignore special levels
					if( 
					   (nMap == 0) || (nMap == 1) || (nMap == 2) || (nMap == 3) || (nMap == 4) 
					   || (nMap == 14) || (nMap == 21) || (nMap == 34) || (nMap == 45) || (nMap == 63) || (nMap == 73)
					   )
						continue;
					
					if(dataManager.fixedData.IsAnSpecialLevel(nMap)) {
						if(dataManager.variableData.GetStarsNumber(nMap) < 3) {
							allStar3 = false;
						}
						if(dataManager.variableData.GetStarsNumber(nMap) < 4) {
							allStar4 = false;
						}
						if(dataManager.variableData.GetStarsNumber(nMap) < 5) {
							allStar5 = false;
						}					
					}
				}
				
				
				if(allStar3) {
					AwardTrophy(TrophyID.TROPHY_17);
				}
				if(allStar4) {
					AwardTrophy(TrophyID.TROPHY_17);
					AwardTrophy(TrophyID.TROPHY_18);
				}
				if(allStar5) {
					AwardTrophy(TrophyID.TROPHY_17);
					AwardTrophy(TrophyID.TROPHY_18);
					AwardTrophy(TrophyID.TROPHY_19);
				}
			}
			
			//Generic index
			int gameLevel = 14;
			
			if(isFinishingMap && (dataManager.GetCurrentRawLevel() == 38 - gameLevel)) {
				AwardTrophy(TrophyID.TROPHY_20);
			}
			if(isFinishingMap && (dataManager.GetCurrentRawLevel() == 63 - gameLevel)) {
				AwardTrophy(TrophyID.TROPHY_21);
			}
			if(isFinishingMap && (dataManager.GetCurrentRawLevel() == 88 - gameLevel)) {
				AwardTrophy(TrophyID.TROPHY_22);
			}

			if(isFinishingMap) {
				// Starts at 6, above any star count, and ends as the lowest star count over the
				// maps that are not skipped. A minimum of 4 awards TROPHY_23 and TROPHY_24, while
				// a minimum of 0 to 2 awards nothing.
				int minRate = 6;
				
				for(int nMap = 0; nMap < DataManager.MAX_LEVELS; nMap++) {
					//Ignore special levels
					if( 
					   (nMap == 0) || (nMap == 1) || (nMap == 2) || (nMap == 3) || (nMap == 4) 
					   || (nMap == 14) || (nMap == 21) || (nMap == 34) || (nMap == 45) || (nMap == 63) || (nMap == 73)
					   )
						continue;

					minRate = Mathf.Min(minRate, dataManager.variableData.GetStarsNumber(nMap));
				}
				
				if(minRate == 3) {
					AwardTrophy(TrophyID.TROPHY_23);
				}
				if(minRate == 4) {
					AwardTrophy(TrophyID.TROPHY_23);
					AwardTrophy(TrophyID.TROPHY_24);
				}
				if(minRate == 5) {
					AwardTrophy(TrophyID.TROPHY_23);
					AwardTrophy(TrophyID.TROPHY_24);
					AwardTrophy(TrophyID.TROPHY_25);
				}
			}
		}
	}
}
