using CytaVan.UI;
using UnityEngine;

/// <summary>
/// Switches groups of menu scene objects on and off. In endless mode the forest race interior is
/// used in place of the regular interior and postaments.
/// </summary>
public class MenuInterriorGUIView : UIView
{
		[SerializeField] 
		private GameObject[] _interriorObjects;
		[SerializeField]
		private GameObject[] _playerModelObjects;
		[SerializeField]
		private GameObject[] _postamentObjects;
		[SerializeField]
		private GameObject[] _forestRaceInterriorObjects;

		/// <summary>
		/// This becomes true on the first call to either show method and is never reset. The
		/// controller applies its default hide only while it is still false.
		/// </summary>
		private bool _isInited;
		public bool IsInited{ get { return _isInited; } }

		//Player only
		public void ShowPlayerPreview(bool isActive = true)
		{
				if(!_isInited)
				{
						_isInited = true;
				}
				foreach (var obj in _playerModelObjects)
				{
						obj.SetActive(isActive);	
				}

		}

		//Cube interrior and player if showPlayer=true
		public void ShowInterrior(bool isActive = true, bool showPlayer = false, bool isEndless = false)
		{
				if(!_isInited)
				{
						_isInited = true;
				}

				// The endless branch hides the regular interior and postaments and lets the forest
				// race objects follow isActive. The other branch does the reverse.
				if(isEndless)
				{
						foreach(var obj in _interriorObjects)
						{
								obj.SetActive(false);
						}
						foreach(var obj in _postamentObjects)
						{
								obj.SetActive(false);
						}
						foreach(var obj in _forestRaceInterriorObjects)
						{
								obj.SetActive(isActive);
						}
				}
				else
				{
						foreach (var obj in _forestRaceInterriorObjects)
						{
								obj.SetActive(false);	
						}
						foreach (var obj in _interriorObjects)
						{
								obj.SetActive(isActive);	
						}
						foreach(var obj in _postamentObjects)
						{
								obj.SetActive(isActive);
						}
				}
				// The player models are always set at the end, so the default showPlayer value of
				// false hides them.
				ShowPlayerPreview(showPlayer);
		}
}
