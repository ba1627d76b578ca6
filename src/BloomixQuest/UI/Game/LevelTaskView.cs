/*
 * Renders a level's three goals (crystals, quest objects and time) as colored achieved/required
 * text, with a sprite per goal shown only when it is met. Progress comes from an IGameModel during
 * play or from a LevelItem's best results. Required values come from the level properties
 * configured for the scene name. Subclasses reach the crystal and time widgets through protected
 * fields.
 */
using UnityEngine;


using CytaVan.UI;
using CytaVan.Core;


namespace BloomixQuest.UI.Game
{
	public class LevelTaskView : UIView
    {
		[SerializeField] TextMesh _chapterName;
		[SerializeField] TextMesh _levelNumber;

		[SerializeField] protected tk2dSprite _crystal;
		[SerializeField] tk2dSprite _questObject;
		[SerializeField] protected tk2dSprite _time;

		[SerializeField] protected TextMesh _crystalsNeed;
		[SerializeField] protected TextMesh _questObjectsNeed;
		[SerializeField] protected TextMesh _timeNeed;

		protected override void OnApplyModel (object model)
		{
			base.OnApplyModel (model);
			int crystalsCollected = 0;
			int objectsCollected = 0;
			int levelTime = 0;
			
			// Defaults to the current game level and is replaced only when the model is itself a
			// LevelItem. A model of neither type shows zero progress for the current level.
			Domain.Game.UI.LevelItem levelItem = App.AppController.Instance.GetCurrentGameLevel ();
			
			if(model is IGameModel)
			{
				crystalsCollected = (model as IGameModel).HonestlyCrystalsCollected;
				objectsCollected = (model as IGameModel).QuestObjectsCollected;
				levelTime = (model as IGameModel).LevelTime;
			}

			if(model is Domain.Game.UI.LevelItem)
			{
				levelItem = model as Domain.Game.UI.LevelItem;
				crystalsCollected = levelItem.BestCrystals;			
				objectsCollected = levelItem.BestArtifacts;
				levelTime = levelItem.BestTime;
			}

			Configuration.LevelProperties properties =
				Configuration.GameConfiguration.Instance.LevelsConfigurationManager.GetLevelProperties(levelItem.Scene.Name);

			bool crystalsResult =  crystalsCollected >= properties.crystalNeeded;
			bool artifactResult = objectsCollected >= properties.questObjectsNeeded;
			// A time of 0 never counts as met. A time of 95 against a limit of 120 passes.
			bool timeResult = (levelTime <= properties.timeNeeded) && (levelTime != 0);

			_crystalsNeed.text = string.Format("<color="
				+ (crystalsResult ? "#21E043FF" : "#A15D78FF")
				+ ">{0}</color>/{1}", crystalsCollected, properties.crystalNeeded);

			_crystal.gameObject.SetActive(crystalsResult);

			_questObjectsNeed.text = string.Format("<color="
				+ (artifactResult ? "#21E043FF" : "#A15D78FF")
				+ ">{0}</color>/{1}", objectsCollected, properties.questObjectsNeeded);

			_questObject.gameObject.SetActive(artifactResult);
			
			// Seconds are split into minutes and zero-padded seconds: 95 of 120 reads 1:35/2:00.
			_timeNeed.text = string.Format("<color="
				+ (timeResult ? "#21E043FF" : "#A15D78FF")
				+ ">{0}:{1:00}</color>/{2}:{3:00}",
				levelTime / 60,
				levelTime % 60,
				properties.timeNeeded / 60,
				properties.timeNeeded % 60);

			_time.gameObject.SetActive(timeResult);
		}
	}
}
