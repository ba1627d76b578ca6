/*
 * Controls the in-game HUD panel. It registers as an observer of the player model when created, so
 * player changes reach the view through OnObjectChanged. Game model updates arrive through
 * UpdateUI instead. Flight goes to the campaign HUD, pause goes to the boss controller on boss
 * levels and to the HUD otherwise, and attack always goes to the boss controller.
 */
using System;
using UnityEngine;
using CytaVan.Core;
using CytaVan.UI;
using CytaVan.Domain.Observer;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.Game.BossBattle;
using BloomixQuest.Game;
using BloomixQuest.Domain.Game.UI;

public class PanelInGameController : UIController<PanelInGameView> ,IObserver
{
	private CampaignHUDController _hudController;

	#region implemented abstract members of UIController
	protected override void OnCreate ()
	{
		base.OnCreate ();
		// Registration happens once in OnCreate, not on enable, and is not removed in _OnDisable.
		GameObject.FindObjectOfType<PlayerController>().Model.AddObserver(this);
		gameObject.SetActive(false);
	}

	protected override void _OnEnable ()
	{
		if (_hudController == null) {
			_hudController = GameObject.FindObjectOfType<GameController>().View.CampaignHUDController; 
		} 
		View.OnBtnBossAttackEvent += OnBossBattlePlayerAttack;
		View.OnBtnFlightEvent += OnBtnFlight;
		View.OnBtnPauseEvent += OnBtnPauseGame;
	}

	protected override void _OnDisable ()
	{
		View.OnBtnBossAttackEvent -= OnBossBattlePlayerAttack;
		View.OnBtnFlightEvent -= OnBtnFlight;
		View.OnBtnPauseEvent -= OnBtnPauseGame;
	}
	#endregion

	public void UpdateUI (IGameModel model)
	{
		View.ApplyModel (model);
	}

	public void OnPause (bool pause)
	{
		View.OnPause (pause);
	}

	private void OnBtnFlight ()
	{
		_hudController.OnBtnFlyClick ();
	}

	private void OnBtnPauseGame ()
	{
		// Boss battles pause through their own controller; every other level type pauses through
		// the campaign HUD.
		if (AppController.Instance.GetCurrentGameLevel ().Type != LevelType.BossBattle) {
			_hudController.OnBtnGamePauseClick ();
		} else {	
			BossBattleFacade.Instance.Controller.OnBtnGamePauseClick ();
		}
	}

	private void OnBossBattlePlayerAttack ()
	{
		BossBattleFacade.Instance.Controller.OnPlayerAttackClick ();
	}

	public void OnObjectChanged (object observable)
	{
		// The view decides by type: a PlayerModel only refreshes the inventory icon.
		View.ApplyModel (observable);
	}
}
