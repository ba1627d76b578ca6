/*
 * When collected outside boss-battle levels, runs each IAction found in actionObjects and logs an
 * error for each null slot, then deactivates its own GameObject. In boss battles it returns at
 * once, so no action runs and the object stays active.
 */
using UnityEngine;
using CytaVan.Core;
using BloomixQuest.App;

	public class ActionCollectPowerUp : MonoBehaviour, IAction
	{
		public Component[] actionObjects;

       
        public void ActionLogic()
        {
            if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == BloomixQuest.Domain.Game.UI.LevelType.BossBattle)
                return;

			if (actionObjects.Length > 0)
			{
				for (int i = 0; i < actionObjects.Length; i++)
				{
					if (actionObjects[i] != null)
					{
						// Components that do not implement IAction are skipped without a log.
						IAction action = actionObjects[i] as IAction;
						if (action != null)
						{
							action.ActionLogic();
						}
					}
					else
					{
						MonoLog.LogError(MonoLog.Channel.Core, "ActionCollectPowerUp::ActionLogic Error actionObjects with index " + i + "is NULL. GameObject " + gameObject.name + " " + gameObject.GetInstanceID());
					}
				}
			}
            gameObject.SetActive(false);
        }
        
	}
