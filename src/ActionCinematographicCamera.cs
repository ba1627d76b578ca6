/*
 * Action hook whose ActionLogic is empty, so firing it does nothing.
 */
using BloomixQuest.UI.Game;
using UnityEngine;

public class ActionCinematographicCamera : MonoBehaviour, IAction {
	public void ActionLogic()
	{
	}
}
