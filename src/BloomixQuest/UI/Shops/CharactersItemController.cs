/*
 * Keeps one character shop entry in step with game state. It observes MissionSetting, subscribing
 * on enable, and also the CharacterItem it is given. It re-applies the view when either reports a
 * change and unsubscribes from both on release.
 */
using CytaVan.Core;
using CytaVan.UI;
using CytaVan.Domain.Observer;
using BloomixQuest.App;
using BloomixQuest.Domain.App.Settings;
using BloomixQuest.Domain.Shops;

namespace BloomixQuest.UI.Shops {
	public class CharactersItemController : UIController<CharactersItemView>, IObserver {

		protected override void _OnEnable () {
			base._OnEnable ();
			MonoSingleton<AppController>.Instance.Model.MissionSetting.AddObserver (this);	
		}

		CharacterItem _model;

		#region IObserver implementation

		/// <summary>
		/// A MissionSetting change re-applies the stored item, so the activate marker follows the
		/// current character.
		/// </summary>
		public void OnObjectChanged (object observable) {
			if (observable is MissionSetting) {
				View.ApplyModel (_model);
			}

			if (observable is CharacterItem) {
				View.ApplyModel (observable as CharacterItem);
			}
		}

		#endregion

		/// <summary>
		/// Moves the subscription from the previous item to the new one so that only the current
		/// item notifies; item must not be null.
		/// </summary>
		public void ApplyModel (CharacterItem item) {
			if (_model != null) {
				_model.RemoveObserver (this);
			}

			_model = item;
			_model.AddObserver (this);
			View.ApplyModel (_model);
		}

		protected override void OnReleaseResource () {
			base.OnReleaseResource ();
			if (_model != null) {
				_model.RemoveObserver (this);
			}

			// Checks that the AppController singleton, its model and MissionSetting still exist
			// before unsubscribing, since release can run while these are gone.
			if (MonoSingleton<AppController>.IsAlive && MonoSingleton<AppController>.Instance.Model != null && MonoSingleton<AppController>.Instance.Model.MissionSetting != null) {
				MonoSingleton<AppController>.Instance.Model.MissionSetting.RemoveObserver (this);
			}
		}
	}
}
