/*
 * Handles the end of each dialog's tween by comparing GameController's current state with that
 * dialog's state. If the state has moved on, the dialog is disabled. If not, most dialogs get
 * dragging enabled, while the daily bonus dialog runs the bonus check instead. The pause, stats,
 * game-over, title, not-enough-coins and ask-for-continue dialogs have only the disable branch.
 */
using UnityEngine;

public class DialogEventController : MonoBehaviour {
	
	public GameController gameController;
	
	public void iapTweeningFinish(){
		if(gameController.currentGameState != GameController.gameState.IAP)
			gameController.disableIAPDialog();
		else
			gameController.enableIAPDragging();
	}
	
	public void missionsReportTweeningFinish(){
		if(gameController.currentGameState != GameController.gameState.missionReport)
			gameController.disableMissionReportDialog();
		else
			gameController.enableMissionReportDragging();
	}
	
	public void missionTweeningFinish(){
		if(gameController.currentGameState != GameController.gameState.missions)
			gameController.disableMissionDialog();
		else
			gameController.enableMissionDragging();
	}
	
	public void optionsTweeningFinish(){
		if(gameController.currentGameState != GameController.gameState.options)
			gameController.disableOptions();
		else
			gameController.enableOptionsDragging();
	}
	
	public void pauseTweeningFinish(){
		if(gameController.currentGameState != GameController.gameState.pauseMenu)
			gameController.disablePause();
	}

	public void statsTweeningFinish(){
		if(gameController.currentGameState != GameController.gameState.stats)
			gameController.disableStats();
	}
	
	public void storeTweeningFinish(){
		if(gameController.currentGameState != GameController.gameState.store)
			gameController.disableStore();
		else
			gameController.enableStoreDragging();
	}

	public void gameOverTweeningFinish(){
		if(gameController.currentGameState != GameController.gameState.gameOver)
			gameController.disableGameOver();
	}
	
	public void titleScreenTweeningFinish(){
		if(gameController.currentGameState != GameController.gameState.titleScreen)
			gameController.disableTitleScreen();
	}
	
	public void facebookTweeningFinish(){
		if(gameController.currentGameState != GameController.gameState.facebookList)
			gameController.disableFacebookDialog();
		else
			gameController.enableFacebookDragging();
	}
	
	public void dailyBonusTweeningFinish(){
		if(gameController.currentGameState != GameController.gameState.dailyBonus)
			gameController.disableDailyBonusDialog();
		else
			gameController.checkingBonus();
	}
	
	public void notEnoughCoinsTweeningFinish() {
		if(gameController.currentGameState != GameController.gameState.notEnoughCoins)
			gameController.disableNotEnoughCoinsDialog();
	}
	
	public void mapTweeningFinish(){
		// The map toggles only while playing: each finish flips isShowingMap, one setting the map
		// label and the next disabling the map animation. In any other state nothing happens.
		if(gameController.currentGameState == GameController.gameState.playing){
			if(!gameController.isShowingMap){
				gameController.isShowingMap = true;
				gameController.setMapUILabel();
			}else{
				gameController.isShowingMap = false;
				gameController.disableMapAnimation();
			}
		}
	}
	
	public void askForContinueTweeningFinish() {
		if(gameController.currentGameState != GameController.gameState.askForContinue)
			gameController.disableAskForContinueDialog();
	}
}
