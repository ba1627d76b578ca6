/*
 * A quest pickup that ignores trigger contacts, is placed on the track like other spline items,
 * and can be sent along a named iTween path.
 */
using System;
using UnityEngine;
using Holoville.HOTween;
using BloomixQuest.App;
using BloomixQuest.Domain.Game.UI;

public sealed class QuestItem : SplineItem {
	public void MoveTo(string pathName, float time, iTween.EaseType easytype)
	{
		iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath(pathName), "time", time, "easetype", easytype));
		// Also turns it around Y by a random 15 to 299 degrees over one second, relative to its
		// current rotation.
		HOTween.To(transform, 1f, new TweenParms().Prop("rotation", new Vector3(0,UnityEngine.Random.Range(15, 300),0), true).Ease(EaseType.Linear));
	}

	private void OnEnable()
	{
		ProceedOnPosition();
	}

	protected override void OnTriggerEnter(Collider other)
	{
		//IEmpty - we do not need pick up this bonus via collider
	}

	protected override void ProceedOnPosition ()
	{
		// Boss battles keep the spawn position; unlike the base version, the fly height also
		// applies in Pursuit levels.
		if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.BossBattle) return; 
		positionGround = transform.position;
		positionFly = new Vector3(transform.position.x, transform.position.y + 1.9f, transform.position.z);
		if (CommonFacade.Instance.View.PlayerController.Model.IsFlight)
		{
			transform.position = positionFly;
		}
	}
}
