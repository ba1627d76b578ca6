/*
 * Finishes the current level through the game controller when triggered.
 */
using UnityEngine;
using CytaVan;

public class ActionEndGame : MonoBehaviour, IAction
{
    public void ActionLogic()
    {
        GameFacade.Instance.Controller.OnFinishLevel();
    }
}
