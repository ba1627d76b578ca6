/*
 * Shows the local player's photo, name and score from an EndlessRunnerModel, writing each text
 * into both a label and its shadow copy. Other model types are ignored.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan.UI;

using Debug = UnityEngine.Debug;


namespace BloomixQuest.UI.Game.Endless
{
	public class EndlessPlayerScoresView : UIView
	{
		[SerializeField] tk2dSpriteFromTexture _playerIcon;
		[SerializeField] TextMesh _lblName;
		[SerializeField] TextMesh _lblShadowName;
		[SerializeField] TextMesh _lblScore;
		[SerializeField] TextMesh _lblShadowScore;

		protected override void OnApplyModel (object model)
		{
			base.OnApplyModel (model);

			if (model is EndlessRunnerModel) {
				EndlessRunnerModel endlessModel = model as EndlessRunnerModel;

				// LoadPhoto is called first, and the icon is replaced and rebuilt only if
				// ProfilePhoto is non-null right after.
				endlessModel.Me.LoadPhoto ();
				
				if (endlessModel.Me.ProfilePhoto != null)
				{
					_playerIcon.texture = endlessModel.Me.ProfilePhoto;
					_playerIcon.ForceBuild();
				}

				string playerDisplayName = endlessModel.Me.DisplayName;
				_lblShadowName.text = _lblName.text = playerDisplayName;
				
				// The f0 format shows a whole number, so 1234.6 shows 1235.
				string playerDisplayScore = endlessModel.Me.Score.Value.ToString("f0");
				_lblShadowScore.text = _lblScore.text = playerDisplayScore;
			}
		}
	}
}
