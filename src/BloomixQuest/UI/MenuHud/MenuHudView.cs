/*
 * Holds the menu HUD widgets: a title with a shadow copy, and a container that is shown or hidden.
 * The back button either loads the main scene or steps back through the window manager.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Scene;
using BloomixQuest.UI.MapMenu;

namespace BloomixQuest.UI.MenuHud
{
	public class MenuHudView : UIView
	{
        [SerializeField]
        private TextMesh _hudTitle;
		[SerializeField]
		private TextMesh _shadowHudTitle;
        [SerializeField]
        private GameObject _hudContainer;

		public MenuHudView ()
		{
		}

		public void SetTitle(string locKey)
		{
			// Both text meshes get the same localized string, so the shadow always matches the
			// title.
			_shadowHudTitle.text =
				_hudTitle.text = Localization.Instance.GetValueByKey(locKey);
		}

		public void EnableContainer(bool show)
		{
            // Without an assigned container the call does nothing.
            if (_hudContainer != null)
            {
				_hudContainer.SetActive(show);
            }

		}

		private void OnBtnBack()
		{
            var currentSceneType = FindObjectOfType<BloomixQuestSceneController>().GetType();
            // From the map menu window or the endless equip scene, back leaves for the main scene;
            // anywhere else the window manager's back action runs.
            if (WindowManager.Instance.CurrentWindow is MapMenuView || currentSceneType == typeof(EndlessEquipSceneController))
            {
                SceneLoader.LoadScene<MainSceneController>();
            }
            else
            {
			   WindowManager.Instance.BackAction();
            }
		}
	}
}
