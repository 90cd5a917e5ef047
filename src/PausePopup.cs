/*
 * Pause menu shown during a level. Continue just closes it. Restart and Exit both first report a
 * give-up to the server and check the remaining hearts. Restart registers a callback through
 * SetDelegate and then closes the popup. Exit logs a play event and switches to the lobby scene.
 * Restart() restarts the stage and sends the play-level request that matches the current game
 * mode.
 */
using UnityEngine;
using System;
using System.Collections;

public class PausePopup : LPCommonPopup
{
	// Use this for initialization
	public void InitPopup ()
	{
		// Passes null, so no callback is registered until OnButtonClickedRestart sets one.
		SetDelegate(null);
	}
	
	IEnumerator UpdateHeartTime ()
	{
		yield return null;
	}
	
	public void OnButtonClickedContinue ()
	{
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		OnClosePopupButtonClicked();
	}

	public void OnButtonClickedRestart ()
	{
		// A tap is ignored while an earlier request is still pending, so the give-up is not sent
		// twice.
		if ( NetworkController.isWaitingForResponse == true )
			return;

		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		REQ_V200_GiveUp		reqGiveUp		= new REQ_V200_GiveUp();
		DateTime 			baseTime 		= new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9); // Korean time
		// txId is the number of milliseconds from baseTime to curTimeStamp, truncated to long.
		reqGiveUp.txId						= (long)(LPCommon.instance.curTimeStamp - baseTime).TotalMilliseconds;
		reqGiveUp.reason					= 1;
		reqGiveUp.levelNo					= LPCommon.instance.startGameInfo.mapID;
		reqGiveUp.inGameStat				= StageControl.instance.GetGameStat();
		NetworkController.instance.HttpAsyncCall(reqGiveUp, false, false, false, false);

		LPCommon.instance.CheckRemainHeart();

		// The callback darkens the lobby curtain to black at 0.82 alpha and calls Restart. It is
		// registered before the close call below.
		SetDelegate (
		delegate() {
			LobbyUIControl.instance._bgCurtain.color = new Color(0.0f, 0.0f, 0.0f, 0.82f);
			Restart();
		});

		OnClosePopupButtonClicked();
	}

	public void OnButtonClickedExit ()
	{
		if ( NetworkController.isWaitingForResponse == true )
			return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

		REQ_V200_GiveUp		reqGiveUp		= new REQ_V200_GiveUp();
		DateTime 			baseTime 		= new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9); // Korean time
		reqGiveUp.txId						= (long)(LPCommon.instance.curTimeStamp - baseTime).TotalMilliseconds;
		reqGiveUp.reason					= 1;
		reqGiveUp.levelNo					= LPCommon.instance.startGameInfo.mapID;
		reqGiveUp.inGameStat				= StageControl.instance.GetGameStat();
		NetworkController.instance.HttpAsyncCall(reqGiveUp, false, false, false, false);

		LPCommon.instance.CheckRemainHeart();

		// Unity's bool conversion skips the play event when either singleton is missing or
		// destroyed.
		if ( Scoreboard.instance && StageControl.instance )
			GrowthyController.PlayGameEvent(true, false, Scoreboard.instance.score, StageControl.instance.usedTurn, LPCommon.instance.startGameInfo.mapID);

		// Both lobby fields are set before ChangeScene leaves the level.
		LPCommon.instance._lobbyView			= LOBBY_VIEW.LEVEL_LOBBY;
		LPCommon.instance.hasCameBackLobby		= true;
		LPCommon.ChangeScene("NewLobby", null);
	}

	public void Restart ()
	{
		// Without a stage, nothing is restarted and no request is sent.
		if ( StageControl.instance == null )
			return;

		StageControl.instance.PlayGame(false);

        switch ( StageControl.instance.mode )
        {
        case GameMode.Normal:
			REQ_PlayLevelMain			reqLevelMain		= new REQ_PlayLevelMain();
			reqLevelMain.nUserNo			= LPCommon.instance.user._number; // 유저번호
			reqLevelMain.nPlayLevel			= (ushort)LPCommon.instance.startGameInfo.mapID; // 스테이지 번호
			NetworkController.instance.HttpAsyncCall(reqLevelMain, false, false, false, false);
            break;

        // Bonus and Treasure both send REQ_V120_PlayBonusLevelMain; a mode outside these four
        // cases sends no request.
        case GameMode.Bonus:
			REQ_V120_PlayBonusLevelMain reqBonusLevelMain	= new REQ_V120_PlayBonusLevelMain();
			reqBonusLevelMain.nUserNo						= LPCommon.instance.user._number; // 유저번호
			reqBonusLevelMain.nPlayBonusLevel				= (ushort)LPCommon.instance.startGameInfo.mapID; // 스테이지 번호
			NetworkController.instance.HttpAsyncCall(reqBonusLevelMain, false, false, false, false);
            break;

        case GameMode.Event:
			REQ_V140_EventPlayLevelMain reqEventLevelMain	= new REQ_V140_EventPlayLevelMain();
			reqEventLevelMain.nUserNo						= LPCommon.instance.user._number; // 유저번호
			reqEventLevelMain.nPlayLevel					= (ushort)LPCommon.instance.startGameInfo.mapID; // 스테이지 번호
			// Event is the only mode that passes true as the fourth HttpAsyncCall argument.
			NetworkController.instance.HttpAsyncCall(reqEventLevelMain, false, false, true, false);
            break;

        case GameMode.Treasure:
			REQ_V120_PlayBonusLevelMain reqTreasureLevelMain	= new REQ_V120_PlayBonusLevelMain();
			reqTreasureLevelMain.nUserNo						= LPCommon.instance.user._number; // 유저번호
			reqTreasureLevelMain.nPlayBonusLevel				= (ushort)LPCommon.instance.startGameInfo.mapID; // 스테이지 번호
			NetworkController.instance.HttpAsyncCall(reqTreasureLevelMain, false, false, false, false);
            break;
        }

		if ( Scoreboard.instance && StageControl.instance )
			GrowthyController.PlayGameEvent(true, false, Scoreboard.instance.score, StageControl.instance.usedTurn, LPCommon.instance.startGameInfo.mapID);
	}
}
