using System;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.UI.MapMenu;
using UnityEngine;

namespace BloomixQuest.Scene
{
	/// <summary>
	/// Camera over the level map. MoveTo glides it to a level's tile. Each chapter is a region named
	/// by the chapter's store product id; leaving one raises onExitRegion when the move starts and
	/// reaching the next raises onEnterRegion. Levels outside any chapter (the endless level) belong
	/// to no region.
	/// </summary>
	public class MapCamera : MonoBehaviour
	{
		private const string ChapterIdPrefix = "com.cytavan.draretec.chapter";

		public event Action<string> onEnterRegion;
		public event Action<string> onExitRegion;

		[SerializeField] private float _speed = 20f;

		private string _region = string.Empty;
		private string _targetRegion = string.Empty;
		private Vector3 _target;
		private bool _moving;

		public void MoveTo(LevelItem level)
		{
			if (level == null)
				return;

			// The camera keeps its depth and stops over the level's tile; with no tile it stays put.
			this._target = this.transform.position;
			foreach (var placeHolder in FindObjectsOfType<LevelItemPlaceHolderView>())
			{
				if (placeHolder.LevelName == level.Scene.Name)
				{
					Vector3 tile = placeHolder.transform.position;
					this._target = new Vector3(tile.x, tile.y, this._target.z);
					break;
				}
			}

			this._targetRegion = level.ChapterOrder > 0 ? ChapterIdPrefix + level.ChapterOrder : string.Empty;
			if (this._region != this._targetRegion && this._region.Length > 0)
			{
				string left = this._region;
				this._region = string.Empty;
				if (this.onExitRegion != null)
					this.onExitRegion(left);
			}
			this._moving = true;
		}

		private void Update()
		{
			if (!this._moving)
				return;

			this.transform.position = Vector3.MoveTowards(this.transform.position, this._target, this._speed * Time.deltaTime);
			if (this.transform.position != this._target)
				return;

			this._moving = false;
			if (this._region != this._targetRegion)
			{
				this._region = this._targetRegion;
				if (this.onEnterRegion != null)
					this.onEnterRegion(this._region);
			}
		}
	}
}
